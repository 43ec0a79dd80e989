// Stand-in for Prism's Prism.Unity.UnityBootstrapper (Prism is not served here): only the run
// order that the shell's Bootstrapper overrides.
using System.Windows;
using Unity;

namespace Prism.Unity
{
    public abstract class UnityBootstrapper
    {
        public IUnityContainer Container { get; protected set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            Container = new UnityContainer();
            ConfigureContainer();
            Shell = CreateShell();
            if (Shell != null)
                InitializeShell();
        }

        protected virtual void ConfigureContainer()
        {
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }
    }
}
