// Replaces the metadata keys of the maker's shared library (Sollavo.Metadata), which no registry
// serves: a named key, typed with its default value.
namespace Sollavo.Metadata
{
    public abstract class MetadataKey
    {
        protected MetadataKey(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }

    public class MetadataKey<T> : MetadataKey
    {
        public MetadataKey(string name, T defaultValue = default(T)) : base(name)
        {
            DefaultValue = defaultValue;
        }

        public T DefaultValue { get; }
    }
}
