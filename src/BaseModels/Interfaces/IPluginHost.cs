using Sollavo.IntelliForms.BaseModels.Plugins;

namespace Sollavo.IntelliForms.BaseModels.Interfaces
{
    /// <summary>
    /// What a manager offers the plug-ins exported under its contract name.
    /// </summary>
    public interface IPluginHost
    {
        string ContractName { get; }

        void AddUiElement(string region, object element);

        /// <summary>
        /// Adds the command at the menu path; items are ordered by their order.
        /// </summary>
        void AddMenuItem(PluginCommand command, double order, params string[] path);

        void AddToolbarItem(PluginCommand command, double order, params string[] path);

        void AddKeyBinding(PluginCommand command);
    }
}
