/*
 * Adds every imported IntelliFormsContainerExtension to the container on initialization, so
 * Extensions must be filled by imports before this extension is added.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Sollavo.IntelliForms.Infrastructure;
using Unity;

namespace Sollavo.IntelliForms.Shell
{
  class UnityExtensionsExtension : Unity.Extension.UnityContainerExtension
  {
    [ImportMany(typeof(IntelliFormsContainerExtension))]
    IEnumerable<IntelliFormsContainerExtension> Extensions { get; set; }

    protected override void Initialize()
    {
      foreach (var item in Extensions)
        Container.AddExtension(item);
    }
  }
}
