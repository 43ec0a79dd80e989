/*
 * Carries the IntelliConnect login user name, which is empty rather than null until it is set.
 */
namespace Sollavo.IntelliForms.IntelliConnect.Settings
{
    public class IntelliconnectLoginSettings
    {
        public string UserName { get; set; } = string.Empty;
    }
}
