// Replaces the form-structure library of the maker (Sollavo.Runtime.Structure.*), which no
// registry serves: only the types MefUnityExtension names, each holding what it is given.
using System;
using System.Collections.Generic;
using Sollavo.Core.Data.Accessor;
using Sollavo.Runtime.Structure.Forms.Masters;
using Sollavo.Runtime.Structure.Forms.Masters.Storage.Csv;
using Sollavo.Runtime.Structure.Manifests;

namespace Sollavo.Runtime.Structure.Forms.Common
{
    public static class FormKey
    {
        public static bool UseTaxformRules { get; set; }
    }

    public class DefaultFormKeyComparer
    {
        public static DefaultFormKeyComparer Instance { get; } = new DefaultFormKeyComparer();
    }
}

namespace Sollavo.Runtime.Structure.Forms.Masters
{
    public interface IFormMasterRepository
    {
    }

    public interface IMultiYearFormMasterRepository
    {
    }

    public interface IMultiYearCustomizedMasterRepository
    {
    }
}

namespace Sollavo.Runtime.Structure.Forms.Masters.Storage
{
    public class FileBasedFormMasterRepository : IFormMasterRepository
    {
        private readonly string _directory;
        private readonly bool _readOnly;

        public FileBasedFormMasterRepository(string directory, bool readOnly)
        {
            _directory = directory;
            _readOnly = readOnly;
        }

        public IManifestServer ManifestServer { get; set; }
    }

    public interface IFileBasedMultiYearFormMasterRepository : IMultiYearFormMasterRepository
    {
        string RootDirectory { get; }
    }

    public class FileBasedMultiYearFormMasterRepository : IFileBasedMultiYearFormMasterRepository
    {
        private readonly Dictionary<int, Tuple<IFormMasterRepository, IManifestServer>> _years =
            new Dictionary<int, Tuple<IFormMasterRepository, IManifestServer>>();

        public FileBasedMultiYearFormMasterRepository(string rootDirectory, IEnumerable<int> years,
            Func<int, Tuple<IFormMasterRepository, IManifestServer>> yearFactory)
        {
            RootDirectory = rootDirectory;
            foreach (var year in years)
                _years[year] = yearFactory(year);
        }

        public string RootDirectory { get; }
    }

    public class FileBasedMultiYearCustomizedMasterRepository : IMultiYearCustomizedMasterRepository
    {
        private readonly string _rootDirectory;

        public FileBasedMultiYearCustomizedMasterRepository(string rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }
    }
}

namespace Sollavo.Runtime.Structure.Forms.Masters.Storage.Csv
{
    public static class DevModeCsvFormMasterMetadataRepository
    {
        public delegate bool AllowFormsNotInManifest();
    }
}

namespace Sollavo.Runtime.Structure.Forms.Client
{
    public interface IMultiYearFormsetFactory
    {
    }

    public interface IFormsetPreCalculateInterceptor
    {
    }

    public class MultiYearActiveFormsetFactory : IMultiYearFormsetFactory
    {
        private readonly IMultiYearFormMasterRepository _masterRepository;
        private readonly bool _precalculate;

        public MultiYearActiveFormsetFactory(IMultiYearFormMasterRepository masterRepository, bool precalculate)
        {
            _masterRepository = masterRepository;
            _precalculate = precalculate;
        }
    }
}

namespace Sollavo.Runtime.Structure.Manifests
{
    public interface IManifestServer
    {
    }

    public interface IFormsManifestValidator
    {
    }

    public class AlwaysValidManifestValidator : IFormsManifestValidator
    {
    }

    public class ManifestChangeMonitor
    {
        private readonly int _year;

        public ManifestChangeMonitor(int year)
        {
            _year = year;
        }
    }

    public interface IManifestChangeMonitorFactory
    {
    }

    public class ManifestChangeMonitorFactory : IManifestChangeMonitorFactory
    {
        public ManifestChangeMonitor GetChangeMonitor(int year)
        {
            return new ManifestChangeMonitor(year);
        }
    }

    public class ManifestServer : IManifestServer
    {
        private readonly string _year;
        private readonly string _manifestName;
        private readonly IDataAccessor _dataAccessor;
        private readonly ManifestChangeMonitor _changeMonitor;
        private readonly DevModeCsvFormMasterMetadataRepository.AllowFormsNotInManifest _allowFormsNotInManifest;

        public ManifestServer(string year, string manifestName, IDataAccessor dataAccessor, ManifestChangeMonitor changeMonitor,
            DevModeCsvFormMasterMetadataRepository.AllowFormsNotInManifest allowFormsNotInManifest)
        {
            _year = year;
            _manifestName = manifestName;
            _dataAccessor = dataAccessor;
            _changeMonitor = changeMonitor;
            _allowFormsNotInManifest = allowFormsNotInManifest;
        }

        public IFormsManifestValidator FormsManifestValidator { get; set; }

        public IFormMasterRepository MasterRepository { get; set; }
    }
}
