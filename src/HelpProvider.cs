using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;

namespace XLRViewer
{
    public static class HelpProvider
    {
        /// <summary>
        /// A static constructor runs only when the class is first used, for example when a Keyword
        /// is set from XAML. After that Help is bound for every FrameworkElement.
        /// </summary>
        static HelpProvider()
        {
            // Register the required "command binding" with the CommandManager for the FrameworkElement type.
            // This links the command with the method it executes.
            CommandManager.RegisterClassCommandBinding(
                typeof(FrameworkElement),
                new CommandBinding(ApplicationCommands.Help, Executed, CanExecute)
                );
        }

        // The string used to associate UI objects with a particular topic in the help.
        public static readonly DependencyProperty KeywordProperty = DependencyProperty.RegisterAttached(
            "Keyword",
            typeof(string),
            typeof(HelpProvider));

        public static void SetKeyword(DependencyObject d, string value)
        {
            d.SetValue(KeywordProperty, value);
        }

        public static string GetKeyword(DependencyObject d)
        {
            return (string)d.GetValue(KeywordProperty);
        }

        // Path to the help file
        static readonly string s_helpPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\XLRViewer.chm";

        // The can-execute handler for the ApplicationCommands.Help command.
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // Help is disabled whenever the help file is missing.
            args.CanExecute = File.Exists(s_helpPath);
        }

        // The event handler for the ApplicationCommands.Help command.
        private static void Executed(object sender, ExecutedRoutedEventArgs args)
        {
            // Get the topic and display it.
            string keyword = GetKeyword(args.OriginalSource as DependencyObject);
            // The keyword is read only from the element that raised the command, not from its
            // ancestors. An element without a keyword opens the general help page.
            if (!string.IsNullOrEmpty(keyword))
            {
                Help.ShowHelp(null, s_helpPath, keyword);
            }
            else
            {
                // show general help
                Help.ShowHelp(null, s_helpPath);
            }
        }
    }
}
