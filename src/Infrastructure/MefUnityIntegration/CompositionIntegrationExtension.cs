using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using Unity.Builder;
using Unity.Extension;

namespace Sollavo.IntelliForms.Infrastructure.MefUnityIntegration
{
    /// <summary>
    /// Holds the MEF container of a catalog and adds the strategies that let Unity resolve through it.
    /// </summary>
    public class CompositionIntegrationExtension : UnityContainerExtension
    {
        private readonly ComposablePartCatalog _catalog;
        private readonly bool _isThreadSafe;

        public CompositionIntegrationExtension(ComposablePartCatalog catalog, bool isThreadSafe)
        {
            _catalog = catalog;
            _isThreadSafe = isThreadSafe;
        }

        public CompositionContainer CompositionContainer { get; private set; }

        protected override void Initialize()
        {
            // The export provider asks Unity at import time, so registrations made later are seen.
            CompositionContainer = new CompositionContainer(_catalog, _isThreadSafe, new UnityExportProvider(Container));
            // Setup runs before Unity's own enumerable and mapping stages; Initialization runs only on
            // objects that Unity itself created.
            Context.Strategies.Add(new CompositionResolveStrategy(CompositionContainer), UnityBuildStage.Setup);
            Context.Strategies.Add(new SatisfyImportsStrategy(CompositionContainer), UnityBuildStage.Initialization);
        }
    }
}
