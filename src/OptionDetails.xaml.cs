using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Text;
using XLRDataLib;
using System.Windows.Input;

namespace XLRViewer
{
    public partial class OptionDetails : Region
    {
        #region Public Properties
        /// <summary>
        /// Write-only. The array becomes the list's items directly, and setting null empties the
        /// list.
        /// </summary>
        public SolverOption[] SolverOptions
        {
            set { lvOptions.ItemsSource = value; }
        }
        #endregion

        #region Constructor(s)
        public OptionDetails()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Initialized is raised after InitializeComponent has built lvOptions and its columns, so
        /// the sort bindings can be attached here.
        /// </summary>
        public override void OnInitialized(object sender, EventArgs e)
        {
            // Add sorting the columns clicked.
            AddSortBinding();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshListView();
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Add in a handler so you can sort the listview by the
        /// column clicked.
        /// </summary>
        private void AddSortBinding()
        {
            // Iterate the columns that need to be sorted and
            // add in binding.
            GridView view = (GridView)lvOptions.View;
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridViewColumn column = view.Columns[i];
                // These paths match the column names SolverOptionSorter handles; a column with any
                // other path would not sort.
                if (column == this.NameColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("Name"));
                }
                else if (column == this.ValueColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("Value"));
                }
            }

            // Set the comparer to one that will sort by the column clicked.
            this.lvOptions.GridViewColumnComparer = new SolverOptionSorter();
        }

        /// <summary>
        /// Apparently this forces the UI to update itself,
        /// if you expand the treeview node.
        /// </summary>
        public void RefreshListView()
        {
            lvOptions.Items.Refresh();
        }

        /// <summary>
        /// Handler to be able to copy the contents of the listview to the clipboard.
        /// </summary>
        private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
        {
            // The command binding sits on the list view, so sender is that list.
            ListView listview = (ListView)sender;

            var sb = new StringBuilder();
            foreach (SolverOption option in listview.SelectedItems)
            {
                // One tab-separated line per selected row, "name<TAB>value", so the rows paste as
                // two spreadsheet columns.
                sb.AppendLine(string.Format("{0}\t{1}", option.Name, option.Value));
            }
            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// Only enable the copy if there are rows selected in the listview.
        /// </summary>
        private void CanCopyListViewContents(object sender, CanExecuteRoutedEventArgs e)
        {
            ListView listview = (ListView)sender;
            e.CanExecute = listview.SelectedItems != null && listview.SelectedItems.Count > 0;
        }

        #endregion
    }
}
