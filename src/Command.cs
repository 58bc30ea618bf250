/*
 * Holds three routed UI commands as shared read-only static fields, so every command binding that
 * names one refers to the same instance.
 */
using System.Windows.Input;

namespace XLRViewer
{
    /// <summary>
    /// Define commands to be used in application.
    /// </summary>
    public static class Command
    {
        /// <summary>
        /// The arguments are the display text, a command name matching the field name, and
        /// MainWindow as the owner type.
        /// </summary>
        public readonly static RoutedUICommand
            ExitCommand = new RoutedUICommand("Exit", "ExitCommand", typeof(MainWindow));

        public readonly static RoutedUICommand
            ExportReportCommand = new RoutedUICommand("Export to Excel Report", "ExportReportCommand", typeof(MainWindow));

        public readonly static RoutedUICommand
            GenerateTextReportCommand = new RoutedUICommand("Generate Text Report", "GenerateTextReportCommand", typeof(MainWindow));

    }
}
