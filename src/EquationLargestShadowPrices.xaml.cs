/*
 * Shows the equations from App.XLRServiceObject.XLRLargestShadowPriceEquations in a sortable list
 * view for the iteration picked in cbxIterations, and lets the user filter, copy, inspect and
 * trend them. OnInitialized sets up the column sort bindings. OnLoaded fills the iteration
 * drop-down and then reloads the list, and changing the drop-down writes
 * XLRDataService.CurrentIteration before reloading. The Go button builds a row filter from
 * cboField, cboSign and txtRhs, and cboField's handler swaps the sign choices through
 * bFilterByName and Signs. Hyperlinks in rows select the matching equation and then open
 * App.MatAnalyzer or add a trend to EquationTrendsCtrl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using XLRDataLib;
using System.Text;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for EquationLargestShadowPrices.xaml
    /// </summary>
    public partial class EquationLargestShadowPrices : Region
    {
        /// <summary>
        /// Set by cboField_SelectionChanged when the first field (Name) is chosen; Signs reads it
        /// to decide whether Contains is offered.
        /// </summary>
        bool bFilterByName;

        /// <summary>
        /// Write-only: assigning replaces the list view's ItemsSource; RefreshListView passes null
        /// when no service object is loaded, which empties the list.
        /// </summary>
        public XLREquation[] XLREquations
        {
            set { listView.ItemsSource = value; }
        }

        /// <summary>
        /// Order matters: cboField_SelectionChanged treats index 0 as Name, and btnGo_Click matches
        /// these exact strings, so an entry renamed here without the same change in the filter code
        /// falls through to the branch that keeps every row.
        /// </summary>
        private static readonly String[] fields = new String[]  { "Name", "Shadow Price", "Value", "Form" };
        /// <summary>
        /// Offered for the numeric fields and Form, whose filter code handles only &lt;, &gt; and
        /// equality.
        /// </summary>
        private static readonly String[] signs = new String[] { ">", "<", "=" };
        /// <summary>
        /// Contains comes first so it becomes the default when cboField_SelectionChanged resets
        /// cboSign to index 0 for Name.
        /// </summary>
        private static readonly String[] nameSigns = new String[] { "Contains", ">", "<", "=" };
        public String[] Fields
		{
            get
            {
                return fields;
            }
        }
        /// <summary>
        /// Returns one of two shared arrays, so a reader must fetch it again after bFilterByName
        /// changes; cboField_SelectionChanged does this by reassigning cboSign.ItemsSource.
        /// </summary>
        public String[] Signs
        {
            get
            {
                return (bFilterByName) ? nameSigns : signs;
            }
        }
        public EquationLargestShadowPrices()
        {
            InitializeComponent();
            // These controls bind to this control's own properties such as Fields and Signs, so
            // their DataContext is set to the control itself.
            this.cboField.DataContext = this;
            this.cboSign.DataContext = this;
            this.txtRhs.DataContext = this;
        }
        /// <summary>
        /// Catch when the page has initialized to setup data bindings
        /// </summary>
        public override void OnInitialized(object sender, EventArgs e)
        {
            AddSortBinding();
        }
        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The drop-down is filled first so its selection matches
            // XLRDataService.CurrentIteration; the selection handler does not reload when that
            // value is unchanged, so the list is reloaded explicitly next.
            RefreshDropDown();
            RefreshListView();
            if (e == null)//meaning we're switching between a layout swap due to user moving from two to one graph
            {
                this.EquationTrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }
        /// <summary>
        /// Setup data bindings to columns with sorting
        /// </summary>
        private void AddSortBinding()
        {
            // Each recognised column gets the property path used for sorting; unmatched columns
            // get none. The Value column sorts on IterationResidual, the same property the Value
            // filter and the copied text use.
            GridView gridView = this.listView.View as GridView;

            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                GridViewColumn column = gridView.Columns[i];

                if (column == EquationNameColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("EquationName"));
                }

                else if (column == ValueColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("IterationResidual"));
                }

                else if (column == ShadowPriceColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("IterationShadowPrice"));
                }

                else if (column == FormColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("NonLinear"));
                }
            }

            // Sorting compares rows through XLREquationSorter rather than a default comparer.
            this.listView.GridViewColumnComparer = new XLREquationSorter();

        }

        private void cbxIterations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing Items in RefreshDropDown raises this handler with index -1, which is
            // ignored here.
            if (cbxIterations.SelectedIndex != -1)
            {
                // Only a real change of iteration writes the shared CurrentIteration and reloads;
                // RefreshDropDown selecting the current value therefore triggers nothing here.
                if (XLRDataService.CurrentIteration != cbxIterations.SelectedIndex)
                {
                    XLRDataService.CurrentIteration = cbxIterations.SelectedIndex;
                    RefreshListView();
                }
            }
        }

        private void RefreshListView()
        {
            XLREquation[] data = null;
            if (App.XLRServiceObject != null)
                data = App.XLRServiceObject.XLRLargestShadowPriceEquations;

            this.XLREquations = data;
            this.listView.Items.Refresh();
        }

        private void RefreshDropDown()
        {
            cbxIterations.Items.Clear();

            if (App.XLRServiceObject != null)
            {
                // Entry 0 is the initial-condition label and entry i shows i-1, so with three
                // iterations the items read: label, 0, 1. The selected index therefore equals the
                // iteration index, not the number shown.
                for (int i = 0; i < App.XLRServiceObject.XLRIterations.Length; i++)
                {
                    if (i == 0)
                        cbxIterations.Items.Add(Properties.Resources.IDS_INITIAL_CONDITION);
                    else
                        cbxIterations.Items.Add((i - 1).ToString());
                }
            }

            // CurrentIteration is used directly as the item index, which matches the labelling
            // above.
            if (cbxIterations.Items.Count > 0)
                cbxIterations.SelectedIndex = XLRDataService.CurrentIteration;


        }

        private void OnClickHyperLink(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                // The hyperlink's NavigateUri carries the equation name, matched exactly against
                // EquationName.
                string equationName = hyperLink.NavigateUri.ToString();

                foreach (XLREquation equation in this.listView.Items)
                {
                    if (equation.EquationName == equationName)
                    {
                        this.listView.SelectedItem = equation;
                        break;
                    }
                }

                // The dialog opens with the name even when no row matched; true marks it as an
                // equation name, while InfeasibleEquations passes false for variable names.
                App.MatAnalyzer.ShowDialog(equationName, true);
            }
        }

        private void OnClickHyperLinkTrend(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                string equationName = hyperLink.NavigateUri.ToString();

                foreach (XLREquation equation in this.listView.Items)
                {
                    if (equation.EquationName == equationName)
                    {
                        this.listView.SelectedItem = equation;
                        // A trend is added only when the name is found among the list's items,
                        // passing the iteration count along with the equation.
                        EquationTrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, equation);
                        return;
                    }
                }
            }
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            // With no field or sign chosen, or with txtRhs in error, Go leaves the current filter
            // in place.
            if (cboField.SelectedIndex < 0 || cboSign.SelectedIndex < 0 || Validation.GetHasError(this.txtRhs))
            {
                return;
            }

            string sel = cboField.SelectedItem.ToString();
            string sign = cboSign.SelectedItem.ToString();

            string rhs = txtRhs.Text;
            if (rhs == null)
                rhs = string.Empty;

            // Stays 0 for Name and Form, which compare the raw text instead.
            double rhsValue = 0;
            if (sel == "Value" || sel == "Shadow Price")
            {
                // Text that is not a number fails the rule on txtRhs, so Go stops above.
                // Parsing uses the current culture.
                double.TryParse(rhs, out rhsValue);
            }

            // The delegate captures sel, sign, rhs and rhsValue at click time, so later edits to
            // the controls change nothing until Go is pressed again.
            listView.Items.Filter = delegate (object obj)
            {
                XLREquation xlrEqn = obj as XLREquation;


                // The Name tests upper-case both sides first and so ignore case, but the equality
                // branch compares the original strings and is case-sensitive: with = the text abc
                // misses ABC, while Contains finds it.
                if (sel == "Name")
                {
                    if (sign == "Contains")
                    {
                        return xlrEqn.EquationName.ToUpper().Contains(rhs.ToUpper());
                    }
                    else if (sign == "<")
                    {
                        return (xlrEqn.EquationName.ToUpper()).CompareTo(rhs.ToUpper()) < 0;
                    }
                    else if (sign == ">")
                    {
                        return xlrEqn.EquationName.ToUpper().CompareTo(rhs.ToUpper()) > 0;
                    }
                    else //equals
                    {
                        return xlrEqn.EquationName.Equals(rhs);
                    }
                }
                else if (sel == "Value")
                {
                    if (sign == "<")
                    {
                        return ((xlrEqn.IterationResidual).CompareTo(rhsValue)) < 0;
                    }
                    else if (sign == ">")
                    {
                        return (xlrEqn.IterationResidual).CompareTo(rhsValue) > 0;
                    }
                    else //equals
                    {
                        // Exact double equality: typing 0.1 matches only rows whose residual is
                        // the very same double that 0.1 parses to.
                        return (xlrEqn.IterationResidual).Equals(rhsValue);
                    }
                }
                else if (sel == "Shadow Price")
                {
                    if (sign == "<")
                    {
                        return ((xlrEqn.IterationShadowPrice).CompareTo(rhsValue)) < 0;
                    }
                    else if (sign == ">")
                    {
                        return (xlrEqn.IterationShadowPrice).CompareTo(rhsValue) > 0;
                    }
                    else //equals
                    {
                        return (xlrEqn.IterationShadowPrice).Equals(rhsValue);
                    }
                }
                else if (sel == "Form")
                {
                    if (sign == "<")
                    {
                        // Form compares NonLinearString with the raw text, with no case folding.
                        return (xlrEqn.NonLinearString.CompareTo(rhs)) < 0;
                    }
                    else if (sign == ">")
                    {
                        return (xlrEqn.NonLinearString.CompareTo(rhs)) > 0;
                    }
                    else //equals
                    {
                        return (xlrEqn.NonLinearString.Equals(rhs));
                    }
                }

                // Any field string not listed above lets every row through.
                return true;
            };
        }

        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // Removing the filter shows all rows again; the chosen field and sign stay as they
            // were.
            listView.Items.Filter = null;

            txtRhs.Text = null;
        }

        private void cboField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Pushes txtRhs's current text through its binding so that binding's validation runs
            // again as the field changes.
            txtRhs.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            bFilterByName = (cboField.SelectedIndex == 0);
            cboSign.ItemsSource = Signs;
            // Index 0 is Contains for Name and > for the other fields.
            cboSign.SelectedIndex = 0;
        }

        private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            StringBuilder sb = new StringBuilder();
            // One tab-separated line per selected equation, in selection order: name, residual,
            // shadow price and form, with numbers formatted in the current culture.
            foreach(XLREquation eqn in lv.SelectedItems)
            {
                sb.AppendLine( String.Format("{0}\t{1}\t{2}\t{3}", 
                    eqn.EquationName, eqn.IterationResidual.ToString(), eqn.IterationShadowPrice.ToString(), eqn.NonLinearString));
            }
            Clipboard.SetText(sb.ToString());
        }

        private void CanCopyListViewContents(object sender, CanExecuteRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            // Copy is enabled only when at least one row is selected.
            e.CanExecute = (lv.SelectedItems != null && (lv.SelectedItems.Count > 0));
        }
    }
}
