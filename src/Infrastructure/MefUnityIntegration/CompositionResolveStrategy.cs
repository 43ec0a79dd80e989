/*
 * A Unity build strategy that falls back to the MEF container. For a type Unity has no
 * registration for, it puts MEF's exports in the build and marks it complete, so Unity's later
 * stages are skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Unity;
using Unity.Builder;
using Unity.Strategies;

namespace Sollavo.IntelliForms.Infrastructure.MefUnityIntegration
{
    /// <summary>
    /// Resolves from MEF what Unity has no registration for: a type with exactly one export, or
    /// IEnumerable&lt;T&gt; with all the exports of T.
    /// </summary>
    public class CompositionResolveStrategy : BuilderStrategy
    {
        private readonly CompositionContainer _compositionContainer;

        public CompositionResolveStrategy(CompositionContainer compositionContainer)
        {
            _compositionContainer = compositionContainer;
        }

        public override void PreBuildUp(ref BuilderContext context)
        {
            var type = context.Type;
            // An object already supplied, or a type registered under this name, is left to Unity.
            if (context.Existing != null || context.Container.IsRegistered(type, context.Name))
                return;

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                var itemType = type.GetGenericArguments()[0];
                var values = GetExportedValues(itemType);
                // With no exports, Unity resolves the enumerable itself.
                if (values.Length == 0)
                    return;

                // A typed array is needed because object[] is not an IEnumerable of the item type;
                // three IPlugin exports become an IPlugin[3].
                var array = Array.CreateInstance(itemType, values.Length);
                values.CopyTo(array, 0);
                context.Existing = array;
                context.BuildComplete = true;
            }
            else if (context.Name == null)
            {
                var values = GetExportedValues(type);
                // Zero or several exports leave the type to Unity.
                if (values.Length != 1)
                    return;

                context.Existing = values[0];
                context.BuildComplete = true;
            }
        }

        private object[] GetExportedValues(Type type)
        {
            return _compositionContainer.GetExports(type, null, null).Select(e => e.Value).ToArray();
        }
    }
}
