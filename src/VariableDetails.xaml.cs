/*
 * A WPF region that shows solver variables in a sortable list view for one selected iteration. The
 * user can filter rows by field, operator and value, open a variable in the analyzer dialog or as
 * a trend through hyperlinks, and copy the selected rows as tab-separated text. Initialization
 * attaches a sort binding to each known column. Loading rebuilds the iteration drop-down from
 * App.XLRServiceObject and refreshes the rows. Picking an iteration writes the shared
 * XLRDataService.CurrentIteration and regenerates the rows. VariableRhsInputRule checks that the
 * filter's right-hand text is a number when a numeric field is chosen.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using XLRDataLib;
using System.Windows.Documents;


namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for VariableDetails.xaml
    /// </summary>
    public partial class VariableDetails : Region
    {
        /// <summary>
        /// There is no getter. Each assignment replaces the list view's ItemsSource, and the view's
        /// filter and sort then apply to the new items.
        /// </summary>
        public XLRVariable[] XLRVariables 
        {
            set
            {
                lvVariables.ItemsSource = value;
            }
        }
        public string[] Fields { get { return fields; } }
        /// <summary>
        /// The Name field offers "Contains" as an extra operator. Which list is returned depends on
        /// bFilterByName, which cboField_SelectionChanged updates before it rebinds cboSign.
        /// </summary>
        public string[] Signs { get { return bFilterByName ? nameSigns : signs; } }

        public VariableDetails() : base() 
        {
            InitializeComponent();
            // These three controls read Fields, Signs and the right-hand text through bindings
            // that resolve against this control, so their DataContext must be this instance.
            cboField.DataContext = this;
            cboSign.DataContext = this;
            txtRhs.DataContext = this;
        }
        /// <summary>
        /// This holds the enclosing VariablesControl, found on the first trend click. It stays null
        /// while this region has no such ancestor.
        /// </summary>
        private VariablesControl parent = null;
        /// <summary>
        /// The link's NavigateUri text is the variable name. The first row whose VariableName
        /// matches exactly is selected and handed to the enclosing VariablesControl, which builds
        /// the trend. If no row matches, nothing happens.
        /// </summary>
        private void OnClickHyperLinkTrend(object sender, RequestNavigateEventArgs e)
        {
            if (e.Source is Hyperlink hyperlink)
            {
                var uri = hyperlink.NavigateUri.ToString();
                foreach (XLRVariable variable in lvVariables.Items)
                {
                    if (variable.VariableName == uri)
                    {
                        lvVariables.SelectedItem = variable;
                        if(parent == null)
                            parent = this.GetParent(typeof(VariablesControl)) as VariablesControl;
                        // Outside a VariablesControl the row is still selected but no trend is
                        // made. Because parent stays null, the ancestor search runs again on the
                        // next click.
                        if (parent == null) break;
                        parent.CreateTrend(variable);
                        return;
                    }
                }
            }
        }


        /// <summary>
        /// The matching row is selected if one exists. The analyzer dialog opens for the link text
        /// even when no row matches.
        /// </summary>
        private void OnClickHyperLink(object sender, RequestNavigateEventArgs e)
        {
            if (e.Source is Hyperlink hyperlink)
            {
                var uri = hyperlink.NavigateUri.ToString();
                foreach (XLRVariable variable in lvVariables.Items)
                {
                    if (variable.VariableName == uri)
                    {
                        lvVariables.SelectedItem = variable;
                        break;
                    }
                }
                App.MatAnalyzer.ShowDialog(uri, false);
            }
        }

        public override void OnInitialized(object sender, EventArgs e)
        {
            AddSortBinding();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshDropDown();
            RefreshListView();
        }

        /// <summary>
        /// Columns are identified by reference, and each is given the property path that
        /// XLRVariableSorter sorts on. Columns not listed here get no binding member.
        /// </summary>
        private void AddSortBinding()
        {
            GridView gv = lvVariables.View as GridView;
            for (int i = 0; i < gv.Columns.Count; i++)
            {
                var column = gv.Columns[i];
                if (ReferenceEquals(column, NameColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("VariableName"));
                else if (ReferenceEquals(column, LowerBoundColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationLowerBound"));
                else if (ReferenceEquals(column, ValueColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationValue"));
                else if (ReferenceEquals(column, UpperBoundColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationUpperBound"));
                else if (ReferenceEquals(column, ShadowPriceColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationShadowPrice"));
                else if (ReferenceEquals(column, StepBoundColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationStepBound"));
                else if (ReferenceEquals(column, StatusColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("StatusString"));
                else if (ReferenceEquals(column, TypeColumn))
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("TypeString"));
            }
            lvVariables.GridViewColumnComparer = new XLRVariableSorter();
        }

        /// <summary>
        /// SelectedIndex is -1 while RefreshDropDown clears the items. The equality test skips the
        /// refresh when RefreshDropDown only re-selects the iteration that is already current.
        /// </summary>
        private void cbxIterations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxIterations.SelectedIndex != -1 && XLRDataService.CurrentIteration != cbxIterations.SelectedIndex)
            {
                XLRDataService.CurrentIteration = cbxIterations.SelectedIndex;
                RefreshListView();
            }
        }

        /// <summary>
        /// Refresh re-runs the current filter and sort and regenerates the rows, so bindings read
        /// the variables again after the iteration changes.
        /// </summary>
        private void RefreshListView()
        {
            lvVariables.Items.Refresh();
        }

        /// <summary>
        /// Index 0 is the initial condition and index i shows i - 1, so drop-down indexes match
        /// iteration array indexes. For example, three iterations give the entries initial
        /// condition, "0" and "1". Without a service the list stays empty and nothing is selected.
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
        /// The filter is built only when a field and an operator are chosen and the right-hand text
        /// passes validation. Otherwise the current filter stays in place.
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
            
            // For numeric fields a failed parse leaves rhsValue at 0, so validation has to catch
            // non-numeric text before this point. Text fields compare against rhs as typed.
            if ( field == "Lower Bound" || field == "Value" || field == "Upper Bound" ||
                field == "Shadow Price" || field == "Step Bound")
            {
                Double.TryParse(rhs, out rhsValue);
            }

            // The lambda captures field, sign, rhs and rhsValue as they are at click time. Later
            // edits to the inputs have no effect until Go is pressed again.
            this.lvVariables.Items.Filter = (object obj) =>
            {
                XLRVariable variable = (XLRVariable)obj;
                switch (field)
                {
                    // "Contains", "<" and ">" ignore case by upper-casing both sides, but "=" is a
                    // case-sensitive exact match. For example, "Flow" contains "LO", but "Flow" =
                    // "flow" is false.
                    case "Name":
                        if (sign == "Contains")
                            return variable.VariableName.ToUpper().Contains(rhs.ToUpper());
                        else if (sign == "<")
                            return variable.VariableName.ToUpper().CompareTo(rhs.ToUpper()) < 0;
                        else if (sign == ">")
                            return variable.VariableName.ToUpper().CompareTo(rhs.ToUpper()) > 0;
                        else
                            return variable.VariableName.Equals(rhs);
                    case "Lower Bound":
                        // "=" on doubles is exact equality, so a value shown rounded in the grid
                        // may not match the same digits typed here.
                        if (sign == "<")
                            return variable.LowerBound.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return variable.LowerBound.CompareTo(rhsValue) > 0;
                        else
                            return variable.LowerBound.Equals(rhsValue);
                    case "Value":
                        if (sign == "<")
                            return variable.IterationValue.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return variable.IterationValue.CompareTo(rhsValue) > 0;
                        else
                            return variable.IterationValue.Equals(rhsValue);
                    case "Upper Bound":
                        if (sign == "<")
                            return variable.UpperBound.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return variable.UpperBound.CompareTo(rhsValue) > 0;
                        else
                            return variable.UpperBound.Equals(rhsValue);
                    case "Shadow Price":
                        if (sign == "<")
                            return variable.IterationShadowPrice.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return variable.IterationShadowPrice.CompareTo(rhsValue) > 0;
                        else
                            return variable.IterationShadowPrice.Equals(rhsValue);
                    case "Step Bound":
                        if (sign == "<")
                            return variable.IterationStepBound.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return variable.IterationStepBound.CompareTo(rhsValue) > 0;
                        else
                            return variable.IterationStepBound.Equals(rhsValue);
                    // Status and Type compare display strings with culture-sensitive CompareTo.
                    case "Status":
                        if (sign == "<")
                            return variable.StatusString.CompareTo(rhs) < 0;
                        else if (sign == ">")
                            return variable.StatusString.CompareTo(rhs) > 0;
                        else
                            return variable.StatusString.Equals(rhs);
                    case "Type":
                        if (sign == "<")
                            return variable.TypeString.CompareTo(rhs) < 0;
                        else if (sign == ">")
                            return variable.TypeString.CompareTo(rhs) > 0;
                        else
                            return variable.TypeString.Equals(rhs);
                    // An unknown field keeps every row.
                    default:
                        return true;
                }
            };
        }

        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // Removing the filter shows all rows again. Setting the text to null is safe because
            // btnGo_Click treats null text as empty.
            lvVariables.Items.Filter = null;
            txtRhs.Text = null;
        }

        /// <summary>
        /// This starts true to match field index 0, "Name".
        /// </summary>
        bool bFilterByName = true;

        /// <summary>
        /// These strings must match the switch cases in btnGo_Click and the numeric field names in
        /// VariableRhsInputRule. "Name" must stay at index 0 because cboField_SelectionChanged
        /// tests for index 0.
        /// </summary>
        private static readonly string[] fields = { "Name", "Lower Bound", "Value", "Upper Bound", "Shadow Price", "Step Bound", "Status", "Type" };
        private static readonly string[] signs = { ">", "<", "=" };
        private static readonly string[] nameSigns = { "Contains", ">", "<", "=" };

        /// <summary>
        /// UpdateSource pushes the current text through the binding so its validation runs again
        /// against the newly chosen field. The sign list is then swapped, and its first entry is
        /// selected: "Contains" for Name, "&gt;" for the other fields.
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
        /// Each selected variable becomes one line of eight tab-separated columns in SelectedItems
        /// order, ready to paste into a spreadsheet. Step bound uses its string form, while the
        /// other numbers use default double formatting. The clipboard text is replaced.
        /// </summary>
        private void CopyListViewContents(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            System.Text.StringBuilder sb = new System.Text.StringBuilder(); 
            foreach (XLRVariable item in lv.SelectedItems)
            {
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}",
                    item.VariableName, item.LowerBound.ToString(), item.IterationValue.ToString(), item.UpperBound.ToString(),
                    item.IterationShadowPrice.ToString(), item.IterationStepBoundString, item.StatusString, item.TypeString));

            }
            Clipboard.SetText(sb.ToString());
        }

        private void CanCopyListViewContents(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            // Copy is enabled only while at least one row is selected.
            e.CanExecute = (lv.SelectedItems != null && lv.SelectedItems.Count > 0);
        }
    }


    /// <summary>
    /// This rule requires a number only when Param.Field names a numeric field. The list covers the
    /// numeric fields of both this view and the largest-change view, so one rule serves both. For
    /// Name, Status and Type any text passes, including empty text.
    /// </summary>
    class VariableRhsInputRule : ValidationRule
    {
        FieldParam _params;
        public VariableRhsInputRule()
        {
            _params = new FieldParam();
        }
        public FieldParam Param
        {
            get { return _params; }
            set { _params = value; }
        }
        
        public override ValidationResult Validate(object value, 
            System.Globalization.CultureInfo cultureInfo)
        {
            if (_params.Field == "Lower Bound" || _params.Field == "Value" || _params.Field == "Upper Bound" ||
                _params.Field == "Shadow Price" || _params.Field == "Step Bound" ||_params.Field == "Active Bound"
                || _params.Field == "Relative Delta" || _params.Field == "New Value" || _params.Field == "Old Value")
            {
                double result;
                // Null fails. The text is parsed with the current culture rather than the
                // cultureInfo argument, the same parse btnGo_Click uses. For example, "1e3" passes
                // and "abc" fails with "A number is expected".
                return (value != null && double.TryParse(value.ToString(), out result)) ? 
                    new ValidationResult(true, null) :
                    new ValidationResult(false, "A number is expected");
            }
            return new ValidationResult(true, null);
        }
    }
}
