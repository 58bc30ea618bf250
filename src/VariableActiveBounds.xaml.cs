/*
 * Shows the variables returned as active bounds in a sortable, filterable list for one chosen
 * iteration, and links each row to App.MatAnalyzer's dialog or to a trend chart. Loading fills the
 * iteration drop-down from the service and then the list; choosing another iteration stores it in
 * XLRDataService.CurrentIteration and refreshes the rows. The Go button builds a filter from a
 * field, a comparison sign and a right-hand text. The sign list offered depends on whether the
 * field is the name. Selected rows can be copied to the clipboard as tab-separated text.
 */
namespace XLRViewer
{
    using AspenTech.Visualisation.Controls.Support;
    using AspenTech.Visualisation.Controls.Trend;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Text;
    using XLRDataLib;
    using XLRViewer.Properties;
    using XLRVariable = XLRDataLib.XLRVariable;
    using System.Diagnostics.CodeAnalysis;

    public partial class VariableActiveBounds : Region
    {
        #region Variable
        /// <summary>
        /// Filter fields in the order the Go handler matches them; index 0 is "Name", which
        /// cboField_SelectionChanged relies on.
        /// </summary>
        private static readonly string[] fields = { "Name", "Value", "Active Bound", "Shadow Price" };
        private static readonly string[] signs = { ">", "<", "=" };
        /// <summary>
        /// Name filters add "Contains"; numeric fields only offer the three comparisons in signs.
        /// </summary>
        private static readonly string[] nameSigns = { "Contains", ">", "<", "=" };
        /// <summary>
        /// True while the name field is chosen; picks which sign list Signs returns.
        /// </summary>
        private bool bFilterByName;
        #endregion
        #region Properties

        /// <summary>
        /// Write-only: the array goes straight to the list as its items source.
        /// </summary>
        public XLRVariable[] XLRVariables { set { listView.ItemsSource = value; } }

        public string[] Fields => fields;

        public string[] Signs
        {
            get
            {
                if (bFilterByName)
                    return nameSigns;
                else
                    return signs;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableActiveBounds"/> class.
        /// </summary>
        public VariableActiveBounds()
        {
            InitializeComponent();
            // The combo boxes and the text box use this control as their data context, so their
            // bindings can reach Fields, Signs and the control's other members.
            cboField.DataContext = this;
            cboSign.DataContext = this;
            txtRhs.DataContext = this;
        }
        #endregion

        #region Event Handlers
        public override void OnInitialized(object sender, EventArgs e)
        {
            AddSortBinding();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshDropDown();
            RefreshListView();

            // Only a call with a null event argument clears the charted trends; a real Loaded
            // event keeps them.
            if (null == e)
                VariableTrendsCtrl.multiTrendCtrl1.Trends.Clear();
		}

        /// <summary>
        /// Gives each sortable column the property path that the sorter compares; a column not
        /// matched here gets no binding member.
        /// </summary>
        void AddSortBinding()
        {
            GridView view = (GridView)listView.View;
            for (int i = 0; i < view.Columns.Count; i++)
            {
                GridViewColumn column = view.Columns[i];

                if (column == NameColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("VariableName"));
                }
                else if (column == ValueColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationValue"));
                }
                else if (column == ActiveBoundColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationActiveBound"));
                }
                else if (column == ShadowPriceColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationShadowPrice"));
                }
            }

            // Attach custom IComparer
            listView.GridViewColumnComparer = new XLRVariableSorter();
        }
        private void cbxIterations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            // Index -1 occurs while RefreshDropDown clears the items; it and a reselected current
            // iteration are ignored so the list is not reloaded for nothing.
            if (combo.SelectedIndex != -1 && XLRDataService.CurrentIteration != combo.SelectedIndex)
            {
                XLRDataService.CurrentIteration = combo.SelectedIndex;
                RefreshListView();
			}
		}
		#endregion

		#region Private Methods
		void RefreshListView()
        {
            // Without a service object the previous items stay; Refresh still re-evaluates the
            // rows and any active filter.
            if (null != App.XLRServiceObject)
                XLRVariables = App.XLRServiceObject.XLRActiveBoundVariables;
            listView.Items.Refresh();
        }

        void RefreshDropDown()
        {
            // Clearing the items drops the selection to -1, which the selection handler skips.
            cbxIterations.Items.Clear();
            if (null != App.XLRServiceObject)
            {
                for (int i = 0; i < App.XLRServiceObject.XLRIterations.Length; i++)
                {
                    // Same labels as the trend x axis: the initial condition first, then 0, 1, 2
                    // for later iterations.
                    if (0 == i)
                        cbxIterations.Items.Add(Properties.Resources.IDS_INITIAL_CONDITION);
                    else
                        cbxIterations.Items.Add((i - 1).ToString());
                }
            }
            // Restores the shared current iteration so the drop-down matches the rows shown.
            if (cbxIterations.Items.Count > 0)
                cbxIterations.SelectedIndex = XLRDataService.CurrentIteration;
        }
        
		private void OnClickHyperLink(object sender, RequestNavigateEventArgs e)
		{
			if (e.Source is Hyperlink link)
			{
				// The link's URI text is taken as the variable name.
				string variableName = link.NavigateUri.ToString();

				foreach (XLRVariable xlrVariable in listView.Items)
				{
					if (xlrVariable.VariableName == variableName)
					{
						listView.SelectedItem = xlrVariable;

						break;
					}
				}

				// The dialog opens even when no row with that name is in the list.
				App.MatAnalyzer.ShowDialog(variableName, false);
			}
		}

		private void OnClickHyperLinkTrend(object sender, RequestNavigateEventArgs e)
		{
			if (e.Source is Hyperlink link)
			{
				string variableName = link.NavigateUri.ToString();

				foreach (XLRVariable xlrVariable in listView.Items)
				{
					if (xlrVariable.VariableName == variableName)
					{
						listView.SelectedItem = xlrVariable;
						// A trend is made only for a row found in the list; CreateTrend ignores a
						// name already charted.
						VariableTrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, xlrVariable);

						break;
					}
				}
			}
		}

		private void btnGo_Click(object sender, RoutedEventArgs e)
		{
			// Go does nothing without a field and a sign, or while the right-hand text fails
			// validation.
			if (cboField.SelectedIndex < 0 || cboSign.SelectedIndex < 0 || Validation.GetHasError(txtRhs))
				return;

			string field = cboField.SelectedItem.ToString();
			string sign = cboSign.SelectedItem.ToString();
			string rhs = txtRhs.Text;
			rhs = rhs ?? string.Empty;

			double rhsValue = 0;
			if (field == "Value" || field == "Active Bound" || field == "Shadow Price")
			{
				// Text that is not a number fails the rule on txtRhs, so Go stops above.
				// Parsing follows the current culture.
				double.TryParse(rhs, out rhsValue);
			}

			// The filter captures field, sign and text as they are at the click; later edits need
			// another Go click.
			listView.Items.Filter = obj =>
			{
				XLRVariable variable = (XLRVariable)obj;
				switch (field)
				{
					case "Name":
						{
							// Name comparisons ignore case by upper-casing both sides, except "=",
							// which needs an exact match: for "ab", the name "AB" passes Contains
							// but fails "=".
							return sign switch
							{
								"<" => variable.VariableName.ToUpper().CompareTo(rhs.ToUpper()) < 0,
								">" => variable.VariableName.ToUpper().CompareTo(rhs.ToUpper()) > 0,
								"Contains" => variable.VariableName.ToUpper().Contains(rhs.ToUpper()),
								_ => variable.VariableName.Equals(rhs),
							};
						}
					case "Value":
						{
							// Numeric "=" is exact double equality, so a value shown rounded may
							// not match the typed number.
							return sign switch
							{
								"<" => variable.IterationValue.CompareTo(rhsValue) < 0,
								">" => variable.IterationValue.CompareTo(rhsValue) > 0,
								_ => variable.IterationValue.Equals(rhsValue),
							};
						}
					case "Active Bound":
						{
							return sign switch
							{
								"<" => variable.IterationActiveBound.CompareTo(rhsValue) < 0,
								">" => variable.IterationActiveBound.CompareTo(rhsValue) > 0,
								_ => variable.IterationActiveBound.Equals(rhsValue),
							};
						}
					case "Shadow Price":
						{
							return sign switch
							{
								"<" => variable.IterationShadowPrice.CompareTo(rhsValue) < 0,
								">" => variable.IterationShadowPrice.CompareTo(rhsValue) > 0,
								_ => variable.IterationShadowPrice.Equals(rhsValue),
							};
						}
					// An unknown field keeps every row.
					default:
						break;
				}

				return true;
			};
		}

		private void btnClearFilter_Click(object sender, RoutedEventArgs e)
		{
			// Removing the filter shows all rows again.
			listView.Items.Filter = null;
			txtRhs.Text = null;
		}

		private void cboField_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Refresh the error of the Right hand txt
			txtRhs.GetBindingExpression(TextBox.TextProperty).UpdateSource();

			// Index 0 is the name field; the sign list is swapped and the first sign chosen, which
			// is "Contains" for names and ">" otherwise.
			bFilterByName = cboField.SelectedIndex == 0;

			// Refresh the Sign list
			cboSign.ItemsSource = Signs;
			cboSign.SelectedIndex = 0;
		}

		private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
		{
			ListView listView = (ListView)sender;
			StringBuilder stringBuilder = new();

			foreach (XLRDataLib.XLRVariable row in listView.SelectedItems)
			{
				// One tab-separated line per selected row in selection order, with numbers in the
				// current culture's default format.
				stringBuilder.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}",
					row.VariableName, row.IterationValue.ToString(),
					row.IterationActiveBound.ToString(), row.IterationShadowPrice.ToString()));
			}

			System.Windows.Clipboard.SetText(stringBuilder.ToString());
		}

		private void CanCopyListViewContents(object sender, CanExecuteRoutedEventArgs e)
		{
			ListView listView = (ListView)sender;
			// Copy is enabled only while at least one row is selected.
			e.CanExecute = listView.SelectedItems is not null && listView.SelectedItems.Count > 0;
		}
		#endregion
	}
}
