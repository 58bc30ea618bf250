using System.Windows;
using System.Windows.Controls;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for InfeasibilityDiagnosticsControl.xaml
    /// </summary>
    public partial class InfeasibilityDiagnosticsControl : Region
    {
        public InfeasibilityDiagnosticsControl()
        {
            InitializeComponent();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loop through all the child controls (regions / pages) and propagate the 
            // loaded event to them as well
            foreach (UIElement element in this.myGrid.Children)
            {
                // Only Region children receive the call. They get the same sender and e, so a null
                // e from a layout swap reaches them too.
                if (element is Region)
                {
                    Region control = element as Region;
                    control.OnLoaded(sender, e);
                }
            }
        }
    }
}
