/*
 * A Region that, on load, forwards the load event to each Region placed in myGrid.
 */
using System.Windows;
using System.Windows.Controls;
using XLRDataLib;

namespace XLRViewer
{
    public partial class DiagnosticsControl : Region
    {
        public DiagnosticsControl()
        {
            InitializeComponent();
        }
        public ListView ListView { get; set; }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Only direct children of the grid are visited; Regions nested inside other panels
            // don't get this call.
            foreach (UIElement element in myGrid.Children)
            {
                if (element is Region)
                    ((Region)element).OnLoaded(sender, e);
            }
        }
    }
}
