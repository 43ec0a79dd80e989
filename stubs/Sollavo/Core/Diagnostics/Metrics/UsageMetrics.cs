// Replaces the usage metrics of the maker's shared library
// (Sollavo.Core.Diagnostics.Metrics.EventMetrics), which no registry serves: each metric sends
// itself with its values to EventMetricService.Default when disposed.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sollavo.Core.Diagnostics.Metrics.EventMetrics
{
    public abstract class UsageMetric : IDisposable
    {
        private readonly string _name;
        private readonly IDictionary<string, string> _properties;

        protected UsageMetric(string name, IDictionary<string, string> properties)
        {
            _name = name;
            _properties = properties;
        }

        public void Dispose()
        {
            EventMetricService.Default.Track(_name, _properties);
        }
    }

    public class PreferencesUsageMetric : UsageMetric
    {
        public PreferencesUsageMetric(string name, string value)
            : base(name, new Dictionary<string, string> { { "Value", value } })
        {
        }
    }

    public class MenuUsageMetric : UsageMetric
    {
        public MenuUsageMetric(string name, string title)
            : base(name, new Dictionary<string, string> { { "Title", title } })
        {
        }
    }

    public class InstallationInfoUsageMetric : UsageMetric
    {
        public InstallationInfoUsageMetric(string clientId, string processId, string product, string brand,
            string productYear, int count, string version)
            : base("Installation Info", new Dictionary<string, string>
            {
                { "ClientId", clientId },
                { "ProcessId", processId },
                { "Product", product },
                { "Brand", brand },
                { "ProductYear", productYear },
                { "Count", count.ToString(CultureInfo.InvariantCulture) },
                { "Version", version }
            })
        {
        }
    }
}
