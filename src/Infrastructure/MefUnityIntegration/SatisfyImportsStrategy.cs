/*
 * Runs in Unity's initialization stage, after construction, and asks the MEF container to fill the
 * new object's property and field imports.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;
using Unity.Builder;
using Unity.Strategies;

namespace Sollavo.IntelliForms.Infrastructure.MefUnityIntegration
{
    /// <summary>
    /// Satisfies the MEF property and field imports of an object that Unity created.
    /// </summary>
    public class SatisfyImportsStrategy : BuilderStrategy
    {
        private readonly CompositionContainer _compositionContainer;

        public SatisfyImportsStrategy(CompositionContainer compositionContainer)
        {
            _compositionContainer = compositionContainer;
        }

        public override void PreBuildUp(ref BuilderContext context)
        {
            var existing = context.Existing;
            // When the build produced no object, there is nothing to compose.
            if (existing == null)
                return;

            var part = AttributedModelServices.CreatePart(existing);
            // MEF is called only for imports other than constructor parameters, since Unity
            // already supplied the constructor's arguments.
            if (part.ImportDefinitions.Any(i => !ReflectionModelServices.IsImportingParameter(i)))
                _compositionContainer.SatisfyImportsOnce(part);
        }
    }
}
