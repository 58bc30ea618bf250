/*
 * Lists the equations with the largest residuals for one iteration, with columns for value, shadow
 * price and form. The user can pick the iteration, sort by any of the four columns, filter on one
 * field, open an equation's details or trend, and copy rows. OnInitialized binds each sortable
 * column once, and OnLoaded fills the iteration drop-down from the service and reloads the rows.
 * Changing the iteration writes the shared XLRDataService.CurrentIteration and then reloads. A
 * field choice decides the sign list, and Go turns the field, sign and text into a filter on the
 * list's items.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using XLRDataLib;
using System.Text;

namespace XLRViewer
{
    public partial class EquationLargestResiduals : Region
    {
        /// <summary>
        /// Set only while the first field, Name, is chosen; Signs reads it to offer "Contains" for
        /// names alone.
        /// </summary>
        private bool bFilterByName = false;

        /// <summary>
        /// Index 0 must stay "Name", since cboField_SelectionChanged tests SelectedIndex == 0. Each
        /// text must equal a case label in btnGo_Click, or the filter keeps every row.
        /// </summary>
        private readonly static string[] fields = { "Name", "Value", "Shadow Price", "Form" };
        
        public string[] Fields
        {
            get
            {
                return fields;
            }
        }

        readonly static string[] signs = { ">", "<", "=" };
        /// <summary>
        /// With "Contains" first, it becomes the default sign for names; Value, Shadow Price and
        /// Form get only "&gt;", "&lt;" and "=".
        /// </summary>
        readonly static string[] nameSigns = { "Contains", ">", "<", "="};

        public string[] Signs
        {
            get
            {
                if (bFilterByName == false)
                {
                    return signs;
                }
                else
                {
                    return nameSigns;
                }
            }
        }

        /// <summary>
        /// Write-only; each set swaps the list's items source for the given array.
        /// </summary>
        public XLREquation[] XLREquations
        {
            set
            {
                listView.ItemsSource = value;
            }
        }

        /// <summary>
        /// The filter controls take this instance as their data context, so their bindings resolve
        /// to Fields and Signs here.
        /// </summary>
        public EquationLargestResiduals()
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
            // The drop-down is filled first; its selection equals CurrentIteration, so the handler
            // does not reload, and the rows are loaded explicitly after.
            RefreshDropDown();
            
            RefreshListView();

            // The trend lines are cleared only when this is called directly with null arguments,
            // not on a Loaded event raised by WPF.
            if (e == null)
            {
                EquationTrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }

        void AddSortBinding()
        {
            // The cast requires a GridView as the list's view.
            GridView gv = (GridView)listView.View;

            // Each of the four known columns gets the property path to sort on, and Form sorts by
            // NonLinear; any other column gets no binding member.
            for (int i = 0; i < gv.Columns.Count; ++i)
            {
                GridViewColumn column = gv.Columns[i];

                if (column == EquationNameColumn)
                {
                    Binding binding = new Binding("EquationName");
                    SortedColumnProperties.SetColumnBindingMember(column, binding);
                }
                else if (column == ValueColumn)
                {
                    Binding binding = new Binding("IterationResidual");
                    SortedColumnProperties.SetColumnBindingMember(column, binding);
                }
                else if (column == ShadowPriceColumn)
                {
                    Binding binding = new Binding("IterationShadowPrice");
                    SortedColumnProperties.SetColumnBindingMember(column, binding);
                }
                else if (column == FormColumn)
                {
                    Binding binding = new Binding("NonLinear");
                    SortedColumnProperties.SetColumnBindingMember(column, binding);
                }
            }

            listView.GridViewColumnComparer = new XLREquationSorter();
        }

        private void cbxIterations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // -1 means nothing is selected, as when RefreshDropDown has just cleared the items.
            if (cbxIterations.SelectedIndex != -1)
            {
                // Reselecting the iteration already in CurrentIteration, as RefreshDropDown does,
                // does not reload the list.
                if (XLRDataService.CurrentIteration != cbxIterations.SelectedIndex)
                {
                    XLRDataService.CurrentIteration = cbxIterations.SelectedIndex;
                    RefreshListView();
                }
            }
        }

        private void RefreshListView()
        {
            // Reads the list for the current iteration, so CurrentIteration must be set before
            // this runs. Without a service the list keeps its rows.
            if (App.XLRServiceObject != null)
                this.XLREquations = App.XLRServiceObject.XLRLargestResidualEquations;
            // Re-creates the view so the current filter and sort are applied to the new rows.
            listView.Items.Refresh();
        }

        private void RefreshDropDown()
        {
            cbxIterations.Items.Clear();

            if (App.XLRServiceObject != null)
            {
                // Index 0 is the initial condition and index i is labelled i-1. For 4 iterations
                // the entries are initial condition, "0", "1", "2", and the selected index is
                // stored unchanged as CurrentIteration.
                for (int i = 0; i < App.XLRServiceObject.XLRIterations.Length; ++i)
                {
                    if (i == 0)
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

        private void OnClickHyperLink(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                // The equation name is read from the link's NavigateUri.
                String equationName = hyperLink.NavigateUri.ToString();

                // The search covers only rows that pass the filter; when none matches, nothing is
                // selected but the dialog still opens.
                foreach (XLREquation equation in listView.Items)
                {
                    if (equation.EquationName == equationName)
                    {
                        listView.SelectedItem = equation;
                        break;
                    }
                }

                App.MatAnalyzer.ShowDialog(equationName, true);
            }
        }

        private void OnClickHyperLinkTrend(object sender, RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                String equationName = hyperLink.NavigateUri.ToString();

                // The trend is made only when the equation is among the visible rows, and it
                // receives the iteration count.
                foreach (XLREquation equation in listView.Items)
                {
                    if (equation.EquationName == equationName)
                    {
                        this.listView.SelectedItem = equation;
                        EquationTrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, equation);
                        break;
                    }
                }
            }
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
            // Missing a field or sign, or a text that fails validation, makes Go a no-op.
            if (cboField.SelectedIndex < 0
                || cboSign.SelectedIndex < 0
                || Validation.GetHasError(txtRhs))
            {
                return;
            }

            string field = cboField.SelectedItem.ToString();
            string sign = cboSign.SelectedItem.ToString();
            // Null text becomes "", so Name Contains keeps every row and Form "=" keeps only rows
            // whose form text is empty.
            string rhs = (txtRhs.Text == null ? String.Empty : txtRhs.Text);

            double rhsValue = 0;

            // Only the numeric fields parse the text, using the current culture; text that is not
            // a number fails the rule on txtRhs. Name and Form use the raw text.
            if (field == "Value" || field == "Shadow Price")
            {
                Double.TryParse(rhs, out rhsValue);
            }

            // The predicate captures field, sign, rhs and rhsValue as they are now; changing the
            // controls has no effect until Go runs again.
            listView.Items.Filter = delegate(object obj)
            {
                XLREquation equation = obj as XLREquation;

                switch (field)
                {
                    case "Name":
                        {
                            // Name tests upper-case both sides for Contains, < and >, so case is
                            // ignored there, but "=" is case-sensitive: "eq1" passes Contains for
                            // "EQ1" and fails "=".
                            if (sign == "Contains")
                            {
                                return equation.EquationName.ToUpper().Contains(rhs.ToUpper());
                            }
                            else
                            {
                                if (sign == "<")
                                {
                                    // string.Compare here follows the current culture.
                                    return string.Compare(equation.EquationName.ToUpper(), rhs.ToUpper()) < 0;
                                }
                                else if (sign == ">")
                                {
                                    return string.Compare(equation.EquationName.ToUpper(), rhs.ToUpper()) > 0;
                                }
                                else
                                {
                                    return equation.EquationName.Equals(rhs);
                                }
                            }
                        }

                    case "Value":
                        {
                            if(sign == "<")
                            {
                                // Value and Shadow Price compare the parsed number with CompareTo.
                                // When the text is not numeric, validation has already stopped Go,
                                // so rhsValue is not left at 0 by a failed parse.
                                return equation.IterationResidual.CompareTo(rhsValue) < 0;
                            }
                            else if(sign == ">")
                            {
                                return equation.IterationResidual.CompareTo(rhsValue) > 0;
                            }
                            else
                            {
                                // Equality is exact for doubles, so a residual of 1E-16 does not
                                // equal 0.
                                return equation.IterationResidual.Equals(rhsValue);
                            }
                        }

                    case "Shadow Price":
                        {
                            if (sign == "<")
                            {
                                return equation.IterationShadowPrice.CompareTo(rhsValue) < 0;
                            }
                            else if (sign == ">")
                            {
                                return equation.IterationShadowPrice.CompareTo(rhsValue) > 0;
                            }
                            else
                            {
                                return equation.IterationShadowPrice.Equals(rhsValue);
                            }
                        }

                    case "Form":    // NonLinear
                        {
                            if (sign == "<")
                            {
                                // Form compares NonLinearString with the raw text,
                                // case-sensitively and by culture, so "<" and ">" order form names
                                // alphabetically rather than numerically.
                                return String.Compare(equation.NonLinearString, rhs) < 0;
                            }
                            else if (sign == ">")
                            {
                                return String.Compare(equation.NonLinearString, rhs) > 0;
                            }
                            else
                            {
                                // Form "=" needs the form text to match the typed text character
                                // for character, including case.
                                return (equation.NonLinearString == rhs);
                            }
                        }
                }

                // A field with no case label shows every row.
                return true;
            };
        }

        private void btnClearFilter_Click(object sender, RoutedEventArgs e)
        {
            // Dropping the filter shows every row; the text is emptied while field and sign stay.
            listView.Items.Filter = null;
            txtRhs.Text = null;
        }

        private void cboField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Pushes the text through its binding first so its validation is re-evaluated for the
            // new field.
            this.txtRhs.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            // The flag is set before Signs is read, so the sign list matches the new field.
            bFilterByName = (cboField.SelectedIndex == 0);

            cboSign.ItemsSource = Signs;
            // The sign resets to the first entry: "Contains" for Name, ">" otherwise.
            cboSign.SelectedIndex = 0;
        }
        
        private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
        {
            ListView listview = (ListView)sender;

            StringBuilder sb = new StringBuilder();

            // Each selected row becomes one tab-separated line of name, residual, shadow price and
            // form, in SelectedItems order, ready to paste into a spreadsheet; the clipboard text
            // is replaced.
            foreach (XLREquation equation in listview.SelectedItems)
            {
                sb.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}", equation.EquationName, equation.IterationResidual.ToString(), equation.IterationShadowPrice.ToString(), equation.NonLinearString));
            }
            Clipboard.SetText(sb.ToString());
        }

        private void CanCopyListViewContents(object sender, CanExecuteRoutedEventArgs e)
        {
            ListView listview = (ListView)sender;
            // The copy command is enabled only when one or more rows are selected.
            e.CanExecute = (listview.SelectedItems != null) && (listview.SelectedItems.Count > 0);
        }
    }
}
