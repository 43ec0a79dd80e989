using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using Unity;

namespace Sollavo.IntelliForms.Infrastructure.MefUnityIntegration
{
    /// <summary>
    /// Serves MEF imports of the contracts registered in Unity (default name only) from Unity.
    /// Types that Unity itself takes from MEF are not registered, so they are never served back.
    /// </summary>
    public class UnityExportProvider : ExportProvider
    {
        private readonly IUnityContainer _container;

        public UnityExportProvider(IUnityContainer container)
        {
            _container = container;
        }

        protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
        {
            var types = _container.Registrations
                .Where(r => r.Name == null && AttributedModelServices.GetContractName(r.RegisteredType) == definition.ContractName)
                .Select(r => r.RegisteredType)
                .Distinct();
            foreach (var type in types)
            {
                var metadata = new Dictionary<string, object>
                {
                    { CompositionConstants.ExportTypeIdentityMetadataName, AttributedModelServices.GetTypeIdentity(type) }
                };
                var export = new Export(new ExportDefinition(definition.ContractName, metadata), () => _container.Resolve(type));
                if (definition.IsConstraintSatisfiedBy(export.Definition))
                    yield return export;
            }
        }
    }
}
