using System.ComponentModel.Composition.Primitives;
using Unity;

namespace Sollavo.IntelliForms.Infrastructure.MefUnityIntegration
{
    public static class UnityContainerCatalogExtensions
    {
        /// <summary>
        /// Joins a MEF container over the catalog to the Unity container: Unity serves the catalog's
        /// exports, MEF imports contracts registered in Unity, and MEF imports of objects Unity builds
        /// are satisfied.
        /// </summary>
        public static IUnityContainer RegisterCatalog(this IUnityContainer container, ComposablePartCatalog catalog, bool isThreadSafe)
        {
            return container.AddExtension(new CompositionIntegrationExtension(catalog, isThreadSafe));
        }
    }
}
