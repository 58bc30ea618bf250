/*
 * Shows the equations for one solver iteration in a list with sortable columns, an iteration
 * picker, a field/sign/value filter, hyperlinks and clipboard copy. OnInitialized sets up the sort
 * bindings, and OnLoaded fills the iteration drop-down and refreshes the list. Choosing an
 * iteration writes the shared XLRDataService.CurrentIteration and refreshes the rows. Go builds a
 * filter predicate from the field, sign and text chosen at click time, and EquationRhsInputRule
 * rejects non-numeric text for numeric fields so that Go stops on bad input. Hyperlinks select the
 * matching row, then open a dialog or ask the enclosing EquationsControl for a trend.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Windows.Documents;
using XLRDataLib;

namespace XLRViewer
{

    public partial class EquationDetails : Region
    {
        /// <summary>
        /// Write-only: assigning replaces the list's items source, and sorting and filtering then
        /// act on that collection's view.
        /// </summary>
        public XLREquation[] XLREquations
        {
            set
            {
                lvEquations.ItemsSource = value;
            }
        }
        /// <summary>
        /// Enclosing EquationsControl, looked up on the first trend click and cached here; stays
        /// null if there is no such ancestor.
        /// </summary>
        private EquationsControl parent;
        /// <summary>
        /// Order matters: index 0 (Name) switches the sign list, and btnGo_Click matches these same
        /// strings.
        /// </summary>
        private static readonly string[] fields = { "Name", "Residual", "Shadow Price", "InfSlack", "Scale", "Form" };
        private static readonly string[] signs =  { ">", "<", "="};
        private static readonly string[] nameSigns = { "Contains", ">", "<", "=" };
        public string[] Fields { get { return fields; } }
        /// <summary>
        /// Name filtering offers "Contains" as an extra first choice; the other fields get only the
        /// three comparisons.
        /// </summary>
        public string[] Signs { get { return bFilterByName == true ? nameSigns : signs; } }

        /// <summary>
        /// True while the first field (Name) is selected; cboField_SelectionChanged sets it before
        /// the sign list is rebound.
        /// </summary>
        private bool bFilterByName;
        public EquationDetails()
        {
            InitializeComponent();
            // The filter controls bind to Fields, Signs and the rhs text through this instance.
            cboField.DataContext = this;
            cboSign.DataContext = this;
            txtRhs.DataContext = this;
        }

        /// <summary>
        /// Adds sorting to each column
        /// </summary>
        private void AddSortBinding()
        {
            // Pairs each known column with the equation property it sorts by; a column not matched
            // here gets no sort member.
            GridView gridView = (GridView)lvEquations.View;
            int count = gridView.Columns.Count;
            for (int i = 0; i < count; i++) // setting up Sorting
            {
                GridViewColumn column = gridView.Columns[i];
                if (column == NameColumn)
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("EquationName"));
                else if (column == ResidualColumn)
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationResidual"));
                else if (column == ShadowPriceColumn)
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationShadowPrice"));
                else if (column == InfSlackColumn)
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("IterationInfSlack"));
                else if (column == ScaleColumn)
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("ScaleValue"));
                else if (column == FormColumn)
                    SortedColumnProperties.SetColumnBindingMember(column, new Binding("NonLinear"));
            }
            // Comparisons between rows are handed to XLREquationSorter.
            lvEquations.GridViewColumnComparer = new XLREquationSorter();
        }

        /// <summary>
        /// Sort bindings are set up once, at initialization.
        /// </summary>
        public override void OnInitialized(object sender, EventArgs e) { AddSortBinding(); }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The drop-down is filled first; setting its SelectedIndex can fire
            // cbxIterations_SelectionChanged, which refreshes only if the iteration changes.
            RefreshDropDown();
            RefreshListView();
        }

        private void cbxIterations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 arrives while RefreshDropDown clears the items, and an unchanged index skips the
            // write and refresh, so refilling the drop-down doesn't cause an extra refresh.
            if (cbxIterations.SelectedIndex != -1 && XLRDataService.CurrentIteration != cbxIterations.SelectedIndex)
            {
                XLRDataService.CurrentIteration = cbxIterations.SelectedIndex;
                RefreshListView();
            }
        }

        private void RefreshListView()
        {
            // Rebuilds the displayed rows from the source and reapplies any active filter.
            lvEquations.Items.Refresh();
        }
        private void RefreshDropDown()
        {
            // The list is rebuilt from scratch on each load, so repeated loads don't pile up
            // entries.
            cbxIterations.Items.Clear();
            // Fill in the drop down.
            if (App.XLRServiceObject != null)
            {
                // Entry 0 is the initial-condition label and entry i reads i-1, so three
                // iterations give initial, "0", "1", and the drop-down index equals the iteration
                // index.
                for (int i = 0; i < App.XLRServiceObject.XLRIterations.Length; i++)
                {
                    if (i == 0)
                        cbxIterations.Items.Add(XLRViewer.Properties.Resources.IDS_INITIAL_CONDITION);
                    else
                        cbxIterations.Items.Add((i - 1).ToString());
                }
            }
            // The selection comes from the shared CurrentIteration, and only when there is
            // something to select.
            if (cbxIterations.Items.Count > 0)
                cbxIterations.SelectedIndex = XLRDataService.CurrentIteration;
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            // An incomplete choice or text that fails validation leaves the current filter in
            // place.
            if (cboField.SelectedIndex < 0 || cboSign.SelectedIndex < 0
                || Validation.GetHasError(txtRhs) == true)
                return;

            string field = cboField.SelectedItem.ToString();
            string sign = cboSign.SelectedItem.ToString();

            string rhs = txtRhs.Text;
            // Null text counts as empty, so Name "Contains" with no text matches every row.
            if (rhs == null) rhs = string.Empty; 

            double rhsValue = 0;

            // Only numeric fields parse the text; a failed parse leaves rhsValue at 0, and Name
            // and Form compare the raw text instead.
            if (field == "Residual" || field == "Shadow Price" || field == "InfSlack" || field == "Scale")
            {
                double.TryParse(rhs, out rhsValue);
            }

            // The predicate captures field, sign and text as they are now; changing the combos
            // later has no effect until Go is pressed again.
            lvEquations.Items.Filter = delegate (object obj)
            {
                XLREquation eqn = obj as XLREquation;

                switch (field)
                {
                    case "Name":
                        // Contains, < and > compare the upper-cased name and text, so "eq1" is <
                        // "EQ2"; any other sign falls through to an exact, case-sensitive match.
                        if (sign == "Contains")
                            return eqn.EquationName.ToUpper().Contains(rhs.ToUpper());
                        else if (sign == "<")
                            return eqn.EquationName.ToUpper().CompareTo(rhs.ToUpper()) < 0;
                        else if (sign == ">")
                            return eqn.EquationName.ToUpper().CompareTo(rhs.ToUpper()) > 0;
                        return eqn.EquationName.Equals(rhs);
                    case "Residual":
                        // Each numeric field checks < and >, and any other sign falls through to
                        // exact equality with the parsed value.
                        if (sign == "<")
                            return eqn.IterationResidual.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return eqn.IterationResidual.CompareTo(rhsValue) > 0;
                        return eqn.IterationResidual.Equals(rhsValue);
                    case "Shadow Price":
                        if (sign == "<")
                            return eqn.IterationShadowPrice.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return eqn.IterationShadowPrice.CompareTo(rhsValue) > 0;
                        return (eqn.IterationShadowPrice.Equals(rhsValue));
                    case "InfSlack":
                        if (sign == "<")
                            return eqn.IterationInfSlack.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return eqn.IterationInfSlack.CompareTo(rhsValue) > 0;
                        return (eqn.IterationInfSlack.Equals(rhsValue));
                    case "Scale":
                        if (sign == "<")
                            return eqn.ScaleValue.CompareTo(rhsValue) < 0;
                        else if (sign == ">")
                            return eqn.ScaleValue.CompareTo(rhsValue) > 0;
                        return (eqn.ScaleValue.Equals(rhsValue));
                    case "Form":
                        // Form compares NonLinearString with the raw text, case-sensitively.
                        if (sign == "<")
                            return eqn.NonLinearString.CompareTo(rhs) < 0;
                        else if (sign == ">")
                            return eqn.NonLinearString.CompareTo(rhs) > 0;
                        return (eqn.NonLinearString.Equals(rhs));
                }

                // A field not listed above lets every row through.
                return true;
            };

        }

        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // Dropping the filter shows all rows again; clearing the text resets the input for the
            // next filter.
            lvEquations.Items.Filter = null;
            txtRhs.Text = null;
        }

        // called when the user changes the Field filter in order to make the
        // binding validation.
        private void cboField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            txtRhs.GetBindingExpression(TextBox.TextProperty).UpdateSource() ;

            // Index 0 is Name in the Fields order, which turns on the Contains option.
            bFilterByName = cboField.SelectedIndex == 0;

            cboSign.ItemsSource = Signs;
            // The new sign list starts at its first entry: Contains for Name, > otherwise.
            cboSign.SelectedIndex = 0;
        }


        private void OnClickHyperLink(object sender, RequestNavigateEventArgs e)
        {
            var link = e.Source as  Hyperlink ; 
            if (link != null)
            {
                // The link's target holds the equation name.
                var equationName = link.NavigateUri.ToString();
                // Only rows that pass the current filter are searched, and the dialog opens even
                // when no row matches.
                foreach (XLREquation eqn in lvEquations.Items)
                {
                    if (eqn.EquationName == equationName)
                    {
                        lvEquations.SelectedItem = eqn;
                        break;
                    }
                }
                App.MatAnalyzer.ShowDialog(equationName, true);
            }
        }
        private void OnClickHyperLinkTrend(object sender, RequestNavigateEventArgs e)
        {
            var link = e.Source as Hyperlink;
            if (link != null)
            {
                var equationName = link.NavigateUri.ToString();
                foreach (XLREquation eqn in lvEquations.Items)
                {
                    if (eqn.EquationName == equationName)
                    {
                        lvEquations.SelectedItem = eqn;
                        // The ancestor lookup happens once, and the result is then kept in parent.
                        if (parent == null)
                            parent = this.GetParent(typeof(EquationsControl)) as EquationsControl;
                        // With no EquationsControl above this control, the click selects the row
                        // but creates no trend.
                        if (parent == null)
                            break;
                        parent.CreateTrend(eqn);
                        return;
                    }
                }
            }
        }
        private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            System.Text.StringBuilder clipboardText = new System.Text.StringBuilder();
            // One tab-separated line per selected equation, with columns in the same order as the
            // Fields list.
            foreach (XLREquation eqn in lv.SelectedItems)
            {
                clipboardText.AppendLine(string.Format
                    ("{0}\t{1}\t{2}\t{3}\t{4}\t{5}", eqn.EquationName, eqn.IterationResidual.ToString(),
                    eqn.IterationShadowPrice.ToString(), eqn.IterationInfSlack.ToString(), eqn.ScaleValue.ToString(),
                    eqn.NonLinearString));
            }
            Clipboard.SetText(clipboardText.ToString());
        }

        private void CanCopyListViewContents(object sender, CanExecuteRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            // Copy is enabled only while at least one row is selected.
            e.CanExecute = (lv.SelectedItems != null && lv.SelectedItems.Count > 0);
        }
    }

    /// <summary>
    /// Checks filter text: for numeric field names the value must parse as a double, and any other
    /// field accepts anything, including null.
    /// </summary>
    internal class EquationRhsInputRule : ValidationRule
    {
        /// <summary>
        /// Holds the field name; it starts as a new FieldParam so Validate can read Field before
        /// any Param is assigned.
        /// </summary>
        private FieldParam _params;

        public EquationRhsInputRule()
        {
            _params = new FieldParam();
        }

        public FieldParam Param
        {
            get { return _params; }
            set { _params = value; }
        }

        public override ValidationResult Validate(object value,System.Globalization.CultureInfo cultureInfo)
        {
            // Infeasibility and Value also count as numeric, although this control's Fields list
            // doesn't offer them.
            if (_params.Field == "Residual" || _params.Field == "Shadow Price" || _params.Field == "InfSlack"
                || _params.Field == "Scale" || _params.Field == "Infeasibility" || _params.Field == "Value")
            {
                double result;
                if (value != null && double.TryParse(value.ToString(), out result))
                    return new ValidationResult(true, null);
                else
                    return new ValidationResult(false, "A number is expected");
            }
            return new ValidationResult(true, null);
        }
    }

}
