using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using XLRDataLib;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for IterationDetails.xaml
    /// </summary>
    public partial class IterationDetails : Region
    {
        /// <summary>
        /// Setter only. The grid binds straight to the array, which raises no change events, so
        /// later edits to it appear only after RefreshListView.
        /// </summary>
        public IterationDatum[] IterationData
        {
            set
            {
                lvIterations.ItemsSource = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IterationDetails()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Refresh the view when loading is complete.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshListView();
        }

        /// <summary>
        /// Refresh the view.
        /// </summary>
        public void RefreshListView()
        {
            lvIterations.Items.Refresh();
        }

        /// <summary>
        /// Copy data contents. Only selected data will be copied for clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CopyDataGridContents(object sender, ExecutedRoutedEventArgs e)
        {
            DataGrid datagrid = (DataGrid)sender;
            StringBuilder clipboardData = new StringBuilder();
            foreach (IterationDatum item in datagrid.SelectedItems)
            {
                // Each selected row becomes eight tab-separated fields, a line feed, then the
                // messages, and AppendLine ends it with CRLF. For example:
                // "3\t…\t<total>\n<messages>\r\n".
                clipboardData.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\n{8}",
                    item.Number, item.ValueVarConv, item.ValueResConv, item.ValueObjConv,
                    item.ValueObjFunc, item.NonLinearRatio, item.MostLInfeasEq, item.TotalLInfeasVal,
                    item.Messages));
            }
            Clipboard.SetText(clipboardData.ToString());
        }

        /// <summary>
        /// Copy enabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanCopyDataGridContents(object sender, CanExecuteRoutedEventArgs e)
        {
            var dataGrid = (DataGrid)sender;
            // Keeps the context-menu Copy item and Ctrl+C disabled while no row is selected.
            e.CanExecute = dataGrid.SelectedItems != null && dataGrid.SelectedItems.Count > 0;
        }
    }
}
