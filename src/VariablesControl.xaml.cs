/*
 * Hosts a variable details panel and a trend panel, forwarding load handling to the details panel
 * and trending a chosen variable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using XLRDataLib;


namespace XLRViewer
{
    public partial class VariablesControl : Region
    {
        public VariablesControl()
        {
            this.InitializeComponent();
        }

        public VariableDetails VariableDetailsControl
        {
            get { return this.VariableDetailsCtrl; }
        }

        public void CreateTrend( XLRVariable varToTrend)
        {
            // The trend spans the number of iterations currently held by the app's service object.
            VariableTrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, varToTrend);
        }

        public override void OnLoaded(Object sender, RoutedEventArgs e)
        {
            this.VariableDetailsCtrl.OnLoaded(sender, e);
            // A null event argument also clears every existing trend.
            if (e == null)
            {
                this.VariableTrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }
    }
}
