/*
 * A WPF region that lists variables with the largest relative change between iterations. The user
 * can filter, sort and copy rows and open the analyzer dialog or a trend. Each refresh reloads the
 * rows from App.XLRServiceObject.XLRLargestDeltaVariables. The iteration drop-down writes the
 * shared XLRDataService.CurrentIteration. Trends are drawn in the embedded VariableTrendsCtrl.
 * Filter input goes through the same Fields, Signs and cboField logic as the variable details
 * view, with number validation for its three numeric fields.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using XLRDataLib;


namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for VariableLargestChange.xaml
    /// </summary>
    public partial class VariableLargestChange : Region
    {
        /// <summary>
        /// There is no getter. RefreshListView assigns this setter, so rows set from outside are
        /// replaced at the next refresh whenever a service exists.
        /// </summary>
        public XLRVariableDelta[] XLRVariables 
        {
            set
            {
                listView.ItemsSource = value;
            }
        }
        public string[] Fields { get { return fields; } }
        public string[] Signs { get { return bFilterByName ? nameSigns : signs; } }

        public VariableLargestChange() : base() 
        {
            InitializeComponent();
            cboField.DataContext = this;
            cboSign.DataContext = this;
            txtRhs.DataContext = this;
        }

        public override void OnInitialized(object sender, EventArgs e)
        {
            AddSortBinding();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshDropDown();
            RefreshListView();
            // The Loaded event always supplies arguments, so trends are cleared only when OnLoaded
            // is called directly with null.
            if (e == null) //clear the trend
            {
                this.VariableTrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }

        /// <summary>
        /// Four columns get sort property paths for XLRVariableDeltaSorter. Any other column gets
        /// no binding member.
        /// </summary>
        private void AddSortBinding()
        {
            GridView gv = listView.View as GridView;
            for (int i = 0; i < gv.Columns.Count; i++)
            {
                var column = gv.Columns[i];
                if (ReferenceEquals(column, NameColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("VariableName"));
                else if (ReferenceEquals(column, DeltaColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("RelativeDelta"));
                else if (ReferenceEquals(column, NewValueColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("NewValue"));
                else if (ReferenceEquals(column, OldValueColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("OldValue"));
            }
            listView.GridViewColumnComparer = new XLRVariableDeltaSorter();
        }

        private void cbxIterations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1 occurs while the drop-down is being cleared. Reselecting the current
            // iteration does not trigger a reload.
            if (cbxIterations.SelectedIndex != -1 && XLRDataService.CurrentIteration != cbxIterations.SelectedIndex)
            {
                XLRDataService.CurrentIteration = cbxIterations.SelectedIndex;
                RefreshListView();
            }
        }

        private void RefreshListView()
        {
            // The list is reloaded from the service each time. Items.Refresh still runs because
            // assigning the same array instance again does not regenerate rows. Without a service
            // the list keeps its rows.
            if (App.XLRServiceObject != null)
                this.XLRVariables = App.XLRServiceObject.XLRLargestDeltaVariables;
            listView.Items.Refresh();
        }

        /// <summary>
        /// Entry 0 is the initial condition and entry i shows i - 1. For example, two iterations
        /// list the initial condition and "0".
        /// </summary>
        private void RefreshDropDown()
        {
            cbxIterations.Items.Clear();
            if (App.XLRServiceObject != null)  //focus on only 1 iteration at a time
            {
                for (int i = 0; i < App.XLRServiceObject.XLRIterations.Length; i++)
                {
                    if (i == 0) //add initial values
                        cbxIterations.Items.Add(Properties.Resources.IDS_INITIAL_CONDITION);
                    else
                        cbxIterations.Items.Add((i - 1).ToString());
                }
            }
            if (cbxIterations.Items.Count > 0)
            {
                cbxIterations.SelectedIndex = XLRDataService.CurrentIteration;
            }
        }

        /// <summary>
        /// A matching row is selected if present. The dialog opens for the link text whether or not
        /// a row matched.
        /// </summary>
        private void OnClickHyperLink(object sender, RequestNavigateEventArgs e)
        {
            if (e.Source is Hyperlink hyperlink)
            {
                var uri = hyperlink.NavigateUri.ToString();
                foreach (XLRVariableDelta delta in listView.Items)
                {
                    if (delta.VariableName == uri)
                    {
                        listView.SelectedItem = delta;
                        break;
                    }
                }
                App.MatAnalyzer.ShowDialog(uri, false);
            }
        }


        /// <summary>
        /// The link text is matched against the delta rows. The full XLRVariable is then looked up
        /// by name on the service, and the embedded trend control receives the iteration count with
        /// that variable. If no row matches, nothing happens.
        /// </summary>
        private void OnClickHyperLinkTrend(object sender, RequestNavigateEventArgs e)
        {
            if (e.Source is Hyperlink hyperlink)
            {
                var uri = hyperlink.NavigateUri.ToString();
                foreach (XLRVariableDelta delta in listView.Items)
                {
                    if (delta.VariableName == uri)
                    {
                        listView.SelectedItem = delta;
                        XLRVariable variable = App.XLRServiceObject.FindVariable(delta.VariableName);
                        this.VariableTrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, variable);
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// Nothing changes when a field or operator is missing or the right-hand text has a
        /// validation error.
        /// </summary>
        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            if (cboField.SelectedIndex < 0 || cboSign.SelectedIndex < 0 || Validation.GetHasError(txtRhs))
            {
                return;
            }
            string field = cboField.SelectedItem.ToString();
            string sign = cboSign.SelectedItem.ToString();
            string rhs = txtRhs.Text ?? string.Empty;
            double rhsValue = 0;
            
            // For the three numeric fields, text that fails to parse leaves rhsValue at 0.
            if ( field == "Relative Delta" || field == "New Value" || field == "Old Value")
            {
                Double.TryParse(rhs, out rhsValue);
            }

            // The values are captured when Go is clicked. Reloads in RefreshListView keep this
            // filter, because it belongs to the view's Items rather than to the source array.
            this.listView.Items.Filter = (object obj) =>
            {
                XLRVariableDelta delta = (XLRVariableDelta)obj;
                switch (field)
                {
                    case "Name":
                        // Name matching ignores case for "Contains", "<" and ">", but "=" requires
                        // an exact, case-sensitive match.
                        if (sign == "Contains")
                            return delta.VariableName.ToUpper().Contains(rhs.ToUpper());
                        else if (sign == "<")
                            return delta.VariableName.ToUpper().CompareTo(rhs.ToUpper()) < 0;
                        else if (sign == ">")
                            return delta.VariableName.ToUpper().CompareTo(rhs.ToUpper()) > 0;
                        else
                            return delta.VariableName.Equals(rhs);
                    case "Relative Delta":
                        // Numeric "=" is exact double equality.
                        if (sign == "<")
                            return delta.RelativeDelta.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return delta.RelativeDelta.CompareTo(rhsValue) > 0;
                        else
                            return delta.RelativeDelta.Equals(rhsValue);
                    case "New Value":
                        if (sign == "<")
                            return delta.NewValue.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return delta.NewValue.CompareTo(rhsValue) > 0;
                        else
                            return delta.NewValue.Equals(rhsValue);
                    case "Old Value":
                        if (sign == "<")
                            return delta.OldValue.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return delta.OldValue.CompareTo(rhsValue) > 0;
                        else
                            return delta.OldValue.Equals(rhsValue);
                    // A field name not handled here keeps every row.
                    default:
                        return true;
                }
            };
        }

        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // All rows are shown again. The null text is later read as empty by btnGo_Click.
            listView.Items.Filter = null;
            txtRhs.Text = null;
        }

        bool bFilterByName = true;

        /// <summary>
        /// "Name" must stay first because cboField_SelectionChanged treats index 0 as the name
        /// field. The numeric names must match those accepted by VariableRhsInputRule.
        /// </summary>
        private static readonly string[] fields = { "Name", "Relative Delta", "New Value", "Old Value" };
        private static readonly string[] signs = { ">", "<", "=" };
        private static readonly string[] nameSigns = { "Contains", ">", "<", "=" };

        /// <summary>
        /// Pushing the text through its binding re-runs validation for the new field. The operator
        /// list is then swapped, and the first operator is selected.
        /// </summary>
        private void cboField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //trigger the validation when field changes
            BindingExpression be = this.txtRhs.GetBindingExpression(TextBox.TextProperty);
            be.UpdateSource();
            bFilterByName = (cboField.SelectedIndex == 0);
            cboSign.ItemsSource = Signs; 
            cboSign.SelectedIndex = 0;
        }

        /// <summary>
        /// Each selected delta becomes one tab-separated line with name, relative delta, new value
        /// and old value. The lines replace the clipboard text.
        /// </summary>
        private void CopyListViewContents(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(); 
            foreach (XLRVariableDelta item in lv.SelectedItems)
            {
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}",
                    item.VariableName, item.RelativeDelta.ToString(), item.NewValue.ToString(), item.OldValue.ToString()));
            }
            Clipboard.SetText(sb.ToString());
        }

        private void CanCopyListViewContents(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            // Copy is available only when the list has a selection.
            e.CanExecute = (lv.SelectedItems != null && lv.SelectedItems.Count > 0);
        }

    }

}
