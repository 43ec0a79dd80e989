// Stand-ins for other modules of the product, of which the shell names only these types. They
// hold what they are given and do no work of their own.
using System.IO;
using System.Windows.Input;
using Sollavo.Runtime.Structure.Forms.Client;
using Sollavo.Runtime.Structure.Forms.Common;
using Unity.Extension;

namespace Sollavo.IntelliForms.Printing
{
    public class PrintingExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
        }
    }
}

namespace Sollavo.IntelliForms.Profiles
{
    public interface IProfileFormResolver
    {
    }

    public class ProfileFormResolver : IProfileFormResolver
    {
    }
}

namespace Sollavo.IntelliForms.Forms
{
    public class IfFormsetDataFactory
    {
        private readonly DefaultFormKeyComparer _comparer;

        public IfFormsetDataFactory(DefaultFormKeyComparer comparer)
        {
            _comparer = comparer;
        }
    }

    public class IfFormsetFactory : IMultiYearFormsetFactory, IFormsetPreCalculateInterceptor
    {
        private readonly IMultiYearFormsetFactory _activeFormsetFactory;
        private readonly IfFormsetDataFactory _dataFactory;

        public IfFormsetFactory(IMultiYearFormsetFactory activeFormsetFactory, IfFormsetDataFactory dataFactory)
        {
            _activeFormsetFactory = activeFormsetFactory;
            _dataFactory = dataFactory;
        }
    }
}

namespace Sollavo.IntelliForms.IntelliConnect
{
    /// <summary>
    /// Keeps the publication table stream it is given; nothing in the shell reads it.
    /// </summary>
    public class PubLookup
    {
        private readonly Stream _table;

        public PubLookup(Stream table)
        {
            _table = table;
        }
    }
}

namespace Sollavo.IntelliForms.Update
{
    public static class Updater
    {
        /// <summary>
        /// No update module runs with the shell alone, so no year is marked.
        /// </summary>
        public static bool IgnoreValidations(int year)
        {
            return false;
        }
    }
}

namespace Sollavo.IntelliForms.BlankForms
{
    public class BlankFormsManagerViewModel
    {
        public ICommand OpenInstructionsCommand { get; set; }
    }
}
