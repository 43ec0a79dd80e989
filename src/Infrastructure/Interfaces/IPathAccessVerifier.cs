namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IPathAccessVerifier
    {
        bool IsCdRom(string path);

        /// <summary>
        /// Throws when the folder cannot be used as a data location.
        /// </summary>
        void Verify(string path);
    }
}
