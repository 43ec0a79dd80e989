/*
 * Keeps a plug-in command's Command in step with an ICommand property of a model. The property is
 * read once at binding and again on each PropertyChanged that names it.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Sollavo.IntelliForms.BaseModels.Plugins;

namespace Sollavo.IntelliForms.BaseModels.Extensions
{
    public static class PluginCommandExtensions
    {
        /// <summary>
        /// Takes the command's Command from the model's property, and again whenever the model
        /// raises PropertyChanged for that property.
        /// </summary>
        public static PluginCommand BindCommand<TModel, TCommand>(this PluginCommand command, TModel model,
            Expression<Func<TModel, TCommand>> property) where TCommand : ICommand
        {
            // The lambda body must be a plain member access such as m => m.Save, or this cast
            // throws.
            var name = ((MemberExpression)property.Body).Member.Name;
            var read = property.Compile();
            command.Command = read(model);
            var notifying = model as INotifyPropertyChanged;
            // A model without change notification is read only once.
            if (notifying != null)
                notifying.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == name)
                        command.Command = read(model);
                };
            return command;
        }
    }
}
