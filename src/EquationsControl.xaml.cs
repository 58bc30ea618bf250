using System.Windows;
using System.Windows.Controls;
using XLRDataLib;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for EquationsControl.xaml
    /// </summary>
    public partial class EquationsControl : Region
    {
        public EquationsControl()
        {
            InitializeComponent();
        }

        public EquationDetails EquationDetailsControl
        {
            get { return this.EquationDetailsCtrl; }
        }

        public void CreateTrend(XLREquation eqnToTrend)
        {
            EquationTrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, eqnToTrend);
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The loaded event is forwarded to the details control before any trends are cleared,
            // including on a layout swap where e is null.
            EquationDetailsCtrl.OnLoaded(sender, e);
            if (e == null)//meaning we're switching between a layout swap due to user moving from two to one graph
            {
                this.EquationTrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }
    }
}
