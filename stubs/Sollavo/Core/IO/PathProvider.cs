// Replaces the path provider of the maker's shared library (Sollavo.Core.IO), which no registry
// serves: it maps each classification to the root folder it was given.
using System;
using System.Collections.Generic;
using System.IO;

namespace Sollavo.Core.IO
{
    [Flags]
    public enum PathClassifications
    {
        Shared = 1,
        Firm = 2,
        Downloads = 4,
        Data = 8
    }

    public class PathDescriptor
    {
        public PathDescriptor(PathClassifications classification, string fileName = null)
        {
            Classification = classification;
            FileName = fileName;
        }

        public PathClassifications Classification { get; }

        public string FileName { get; }
    }

    public class PathProvider
    {
        private readonly IDictionary<PathClassifications, string> _roots;

        public PathProvider(IDictionary<PathClassifications, string> roots)
        {
            _roots = roots;
        }

        public DirectoryInfo GetRoot(PathClassifications classification)
        {
            return new DirectoryInfo(_roots[classification]);
        }

        public string GetPath(PathDescriptor descriptor)
        {
            var root = _roots[descriptor.Classification];
            return descriptor.FileName == null ? root : Path.Combine(root, descriptor.FileName);
        }
    }
}
