/*
 * Shows modal message boxes owned by the active window. One overload maps the library's button and
 * icon enums onto WPF's MessageBox by name. The other builds a window around caller-supplied
 * buttons and reports which one was clicked. The click handlers capture a local and the dialog, so
 * the clicked button is known once ShowDialog returns.
 */
using System;
using System.ComponentModel.Composition;
using SystemIcons = System.Drawing.SystemIcons;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sollavo.Runtime.Windows;
using Sollavo.UI.Wpf;
using Sollavo.UI.Wpf.UI;

namespace Sollavo.IntelliForms.BaseModels.UI
{
    [Export(typeof(IMessagePresenter))]
    public class MessagePresenter : IMessagePresenter
    {
        public void ShowMessageBox(string message, string caption, SimpleMessageBox.SimpleMessageBoxButtons buttons,
            SimpleMessageBox.SimpleMessageBoxIcon icon)
        {
            var owner = Application.Current?.GetCurrentActiveWindow();
            // Enum.Parse matches by member name, so a value named YesNo maps to
            // MessageBoxButton.YesNo; a name with no WPF counterpart throws ArgumentException.
            var button = (MessageBoxButton)Enum.Parse(typeof(MessageBoxButton), buttons.ToString());
            var image = (MessageBoxImage)Enum.Parse(typeof(MessageBoxImage), icon.ToString());
            // The owner overload is used only when there is an active window to pass.
            if (owner == null)
                MessageBox.Show(message, caption, button, image);
            else
                MessageBox.Show(owner, message, caption, button, image);
        }

        public Button ShowMessageBox(string message, string caption, SollavoDialogIcons icon, params Button[] buttons)
        {
            Button clicked = null;
            var buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            var dialog = new Window
            {
                Title = caption,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current?.GetCurrentActiveWindow(),
                Content = new StackPanel
                {
                    Margin = new Thickness(12),
                    Children =
                    {
                        new DockPanel
                        {
                            Margin = new Thickness(0, 0, 0, 12),
                            Children =
                            {
                                new Image { Source = ToImageSource(icon), Width = 32, Height = 32, Margin = new Thickness(0, 0, 12, 0), VerticalAlignment = VerticalAlignment.Top },
                                new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 480 }
                            }
                        },
                        buttonPanel
                    }
                }
            };
            // Each button gets spacing, a click handler and a place in the right-aligned row.
            foreach (var button in buttons)
            {
                button.Margin = new Thickness(6, 0, 0, 0);
                button.Padding = new Thickness(8, 2, 8, 2);
                // The IsCancel button closes the dialog by itself and leaves the result null.
                button.Click += (sender, e) =>
                {
                    if (button.IsCancel)
                        return;
                    clicked = button;
                    // Setting DialogResult closes the modal window and lets ShowDialog return.
                    dialog.DialogResult = true;
                };
                buttonPanel.Children.Add(button);
            }

            dialog.ShowDialog();
            // Stays null when the window closed through the close box or a cancel button.
            return clicked;
        }

        private static ImageSource ToImageSource(SollavoDialogIcons icon)
        {
            // Only Information maps to its own system icon; every other value gets the warning
            // icon.
            var systemIcon = icon == SollavoDialogIcons.Information ? SystemIcons.Information : SystemIcons.Warning;
            return Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
