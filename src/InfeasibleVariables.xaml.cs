/*
 * A region with two linked lists: infeasible variables, and the equations tied to the selected
 * variable by its related equation IDs. At initialization each sortable column gets a binding
 * member and each list gets a comparer, which makes header sorting work. Hyperlinks in a row
 * select the matching item and then either draw a trend across all iterations or open the matrix
 * analyzer searched on the name. A copy command puts every selected variable, paired with each
 * related equation, on the clipboard as tab-separated lines. Equation and iteration data are read
 * from the shared App.XLRServiceObject.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using XLRViewer.Properties;
using XLRDataLib;
using AspenTech.Visualisation.Controls.Trend.Wpf;


namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for InfeasibleVariables.xaml
    /// </summary>
    public partial class InfeasibleVariables : Region
    {
        public InfeasibleVariables()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sort bindings are set up once here, before any load refreshes the lists.
        /// </summary>
        public override void OnInitialized(Object sender, EventArgs e)
        {
            AddSortBinding();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshListView();

            // The Loaded event always passes arguments, so a normal load keeps existing trends;
            // only a direct call with null clears them.
            if (e == null)
            {
                TrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }

        /// <summary>
        /// Setter only: assigning replaces the whole ItemsSource, and the list cannot be read back
        /// through this property.
        /// </summary>
        public XLRVariable[] XLRVariables
        {
            set { lvVariables.ItemsSource = value; }
        }

        private XLREquation[] XLREquations
        {
            set { lvEquations.ItemsSource = value; }
        }

        private void RefreshListView()
        {
            // Refresh rebuilds the view over the current source and reapplies sorting, which picks
            // up changed values in the items.
            lvVariables.Items.Refresh();
        }

        private void AddSortBinding()
        {
            // add data binding to the sorted columns
            GridView gvPrimal = (GridView)lvVariables.View;
            // Columns are matched by reference to the named columns. A column matching none of
            // them gets no binding member.
            for (int i = 0; i < gvPrimal.Columns.Count; i++)
            {
                GridViewColumn col = gvPrimal.Columns[i];
                if (col == VariableNameColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("VariableName"));
                else if (col == LowerBoundColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("LowerBound"));
                else if (col == ValueColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("Value"));
                else if (col == UpperBoundColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("UpperBound"));
            }
            lvVariables.GridViewColumnComparer = new XLRVariableSorter();

            GridView gvDual = (GridView)lvEquations.View;
            for (int i = 0; i < gvDual.Columns.Count; i++)
            {
                GridViewColumn col = gvDual.Columns[i];
                if (col == EquationNameColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("EquationName"));
                else if (col == ResidualColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("Value"));
                else if (col == ShadowPriceColumn)
                    SortedColumnProperties.SetColumnBindingMember(col, new Binding("ShadowPrice"));
            }
            lvEquations.GridViewColumnComparer = new XLREquationSorter();
        }

        private void lvVariables_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            XLRVariable selectedvar = lvVariables.SelectedItem as XLRVariable;
            // With no selection, as yields null and the equation list is emptied. Otherwise
            // FindAll tests every equation against the variable's ID list and keeps the order of
            // the full equation array: IDs {7,3} over equations ordered 3,5,7 yield [3,7].
            if (null != selectedvar)
                XLREquations = Array.FindAll(App.XLRServiceObject.XLREquations, eqn => selectedvar.RelatedEquationIDs.Contains(eqn.EquationID));
            else
                XLREquations = null;

            // The initial sorting is not done for this listview. the list returned from findall maintains the order that the indexes were specified, which is not ideal
            lvEquations.Items.Refresh();
        }

        private void OnClickHyperLinkTrend(Object sender, RequestNavigateEventArgs e)
        {
            var link = e.Source as Hyperlink;
            if (null != link)
            {
                // The link's URI carries the variable name. Matching is exact, case-sensitive
                // string equality against the listed items.
                var varName = link.NavigateUri.ToString();
                foreach (XLRVariable variable in lvVariables.Items)
                {
                    if (variable.VariableName == varName)
                    {
                        lvVariables.SelectedItem = variable;
                        // The trend spans as many points as there are iterations. Return stops at
                        // the first match, and an unmatched name creates no trend.
                        TrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, variable);
                        return;
                    }
                }
            }
        }

        private void OnClickHyperLink(object sender, RequestNavigateEventArgs e)
        {
            var link = e.Source as Hyperlink;
            if (null != link)
            {
                var varName = link.NavigateUri.ToString();
                foreach (XLRVariable variable in lvVariables.Items)
                {
                    if (variable.VariableName == varName)
                    {
                        lvVariables.SelectedItem = variable;
                        break;
                    }
                }
                // The analyzer opens even when no listed variable matched. Passing false turns row
                // display off; the equation handlers pass true.
                App.MatAnalyzer.ShowDialog(varName, false);
            }
        }

        private void OnClickHyperLinkEqn(object sender, RequestNavigateEventArgs e)
        {
            var link = e.Source as Hyperlink;
            if (null != link)
            {
                var eqnName = link.NavigateUri.ToString();
                // Only the equations currently listed are searched, meaning those related to the
                // selected variable.
                foreach (XLREquation fetchedEqn in lvEquations.Items)
                {
                    if (fetchedEqn.EquationName == eqnName)
                    {
                        lvEquations.SelectedItem = fetchedEqn;
                        break;
                    }
                }
                App.MatAnalyzer.ShowDialog(eqnName, true);
            }
        }

        private void OnClickHyperLinkTrendEqn(object sender, RequestNavigateEventArgs e)
        {
            var link = e.Source as Hyperlink;
            if (null != link)
            {
                var eqnName = link.NavigateUri.ToString();
                foreach (XLREquation fetchedEqn in lvEquations.Items)
                {
                    if (fetchedEqn.EquationName == eqnName)
                    {
                        lvEquations.SelectedItem = fetchedEqn;
                        TrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, fetchedEqn);
                        return;
                    }
                }
            }
        }

        private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
        {
            // Both copy handlers cast sender directly, so the command must be bound on a ListView.
            var view = (ListView)sender;

            StringBuilder strBuilder = new StringBuilder();
            // Each selected item is cast to XLRVariable. A variable with two related equations
            // gives two lines that repeat its own three values; one with no related equations adds
            // nothing.
            foreach (XLRVariable item in view.SelectedItems)
            {
                XLREquation[] relatedEqns = Array.FindAll(App.XLRServiceObject.XLREquations, eqn => item.RelatedEquationIDs.Contains(eqn.EquationID));
                foreach (XLREquation eqn in relatedEqns)
                {
                    // Seven tab-separated fields: variable name, lower bound, value, upper bound,
                    // equation name, equation value, shadow price. Numbers use ToString, so they
                    // follow the current culture.
                    strBuilder.AppendLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}",
                        item.VariableName, item.LowerBound.ToString(), item.Value.ToString(), item.UpperBound.ToString(), eqn.EquationName, eqn.Value.ToString(), eqn.ShadowPrice.ToString()));
                }
            }

            Clipboard.SetText(strBuilder.ToString());
        }

        private void CanCopyListViewContents(object sender, CanExecuteRoutedEventArgs e)
        {
            var view = (ListView)sender;

            // Copy is offered only when at least one row is selected.
            e.CanExecute = view.SelectedItems != null && view.SelectedItems.Count > 0;
        }
    }
}
