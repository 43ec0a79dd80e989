using Unity.Extension;

namespace Sollavo.IntelliForms.Infrastructure
{
    /// <summary>
    /// A Unity extension that a module exports; the shell adds every one to its container.
    /// </summary>
    public abstract class IntelliFormsContainerExtension : UnityContainerExtension
    {
    }
}
