namespace Sollavo.IntelliForms.Profiles.Interfaces
{
    public interface IUserProfilesConfiguration
    {
        /// <summary>
        /// The folder that holds the profiles and the forms data.
        /// </summary>
        string Path { get; }
    }
}
