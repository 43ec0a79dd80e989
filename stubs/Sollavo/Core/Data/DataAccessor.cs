// Replaces the data accessor of the maker's shared library (Sollavo.Core.Data.Accessor), which no
// registry serves: a file accessor that holds its root folder and the serializers given to it.
using System.Collections.Generic;

namespace Sollavo.Core.Data.Accessor
{
    public interface IDataAccessor
    {
    }

    public interface IDataSerializer
    {
    }

    public class BinaryDataSerializer : IDataSerializer
    {
    }

    public class UnversionedBinaryDataSerializer : IDataSerializer
    {
    }

    public class FileDataAccessor : IDataAccessor
    {
        private readonly string _rootDirectory;
        private readonly List<IDataSerializer> _serializers = new List<IDataSerializer>();

        public FileDataAccessor(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        public void RegisterSerializer(IDataSerializer serializer)
        {
            _serializers.Add(serializer);
        }
    }
}
