using System;
using XLRDataLib;
using System.Windows;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for ModelDetails.xaml
    /// </summary>
    public partial class ModelDetails : Region
    {
        public ModelDetails()
        {
            InitializeComponent();
            // The overrides are wired to the Initialized and Loaded events here.
            this.Initialized += new System.EventHandler(OnInitialized);
            this.Loaded += new System.Windows.RoutedEventHandler(OnLoaded);
        }

        public override void OnInitialized(Object sender, EventArgs e)
        {
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        public void Refresh()
        {
            // With no service object the fields keep whatever text they already show.
            if (App.XLRServiceObject != null)
            {
                CaseNumValue.Text    = App.XLRServiceObject.CaseNumber;
                ModelNameValue.Text  = App.XLRServiceObject.ModelName;
                CaseNameValue.Text   = App.XLRServiceObject.CaseName;
                SolutionStatusValue.Text = App.XLRServiceObject.SolutionStatus;
                string runDateTime = App.XLRServiceObject.RunDateTime;
                if (runDateTime != null)
                {
                    // This drops the last character and needs a non-empty string. For example,
                    // "12:30." becomes "12:30".
                    ExecutionDateValue.Text = runDateTime.Substring(0, runDateTime.Length-1); // Get rid of "." at end of date/time
                }
                else
                {
                    // Either no case has yet been loaded (runDateTime == null) or there
                    // was an error in the loaded case (runDateTime == null)
                    ExecutionDateValue.Text = string.Empty;
                }
            }
        }
    }
}
