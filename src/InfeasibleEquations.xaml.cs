/*
 * Presents infeasible equations in lvEquations and, for the selected equation, the variables it
 * relates to in lvVariables, both sortable. The equation array comes in through the XLREquations
 * setter. Selecting an equation filters App.XLRServiceObject.XLRVariables by the equation's
 * RelatedVariableIDs and shows the result. Hyperlinks in either list select the matching row and
 * then open App.MatAnalyzer or add a trend to TrendsCtrl. Copy writes one line for each pair of a
 * selected equation and one of its related variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Collections;
using XLRDataLib;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for InfeasibleEquations.xaml
    /// </summary>
    public partial class InfeasibleEquations : Region
    {

        /// <summary>
        /// Write-only; RefreshListView does not reload data, it only redraws whatever array was
        /// last assigned here.
        /// </summary>
        public XLREquation[] XLREquations
        {
            set { this.lvEquations.ItemsSource = value; }
        }

        /// <summary>
        /// Private: only lvEquations_SelectionChanged fills the variable list.
        /// </summary>
        private XLRVariable[] XLRVariables
        {
            set { this.lvVariables.ItemsSource = value; }
        }

        public InfeasibleEquations()
        {
            InitializeComponent();
        }

        public override void OnInitialized(object sender, EventArgs e)
        {
            AddSortBinding();
        }

        public override void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshListView();
            if (e == null)//meaning we're switching between a layout swap due to user moving from two to one graph
            {
                this.TrendsCtrl.multiTrendCtrl1.Trends.Clear();
            }
        }

        private void RefreshListView()
        {
            // Re-reads the existing items so changed values show; the source array itself is not
            // replaced.
            this.lvEquations.Items.Refresh();
        }

        private void lvEquations_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            XLREquation equation = lvEquations.SelectedItem as XLREquation;
            if (equation != null)
            {
                // Array.FindAll keeps the order of XLRVariables, not of RelatedVariableIDs; an ID
                // listed twice still yields one variable, and an ID with no matching variable
                // yields nothing. Each variable's ID is looked up in RelatedVariableIDs, so the
                // cost grows with both sizes.
                this.XLRVariables = Array.FindAll(App.XLRServiceObject.XLRVariables, v1 => equation.RelatedVariableIDs.Contains(v1.VariableID));
            }
            else
            {
                // With no equation selected, the variable list is emptied.
                this.XLRVariables = null;
            }

            this.lvVariables.Items.Refresh();
        }

        /// <summary>
        /// Setup data bindings to columns with sorting
        /// </summary>
        private void AddSortBinding()
        {
            // The equation list sorts only on EquationName and Infeasibility; the InfSlack column
            // sorts by Infeasibility.
            GridView gridView = this.lvEquations.View as GridView;

            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                GridViewColumn column = gridView.Columns[i];

                if (column == EquationNameColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("EquationName"));
                }

                else if (column == InfSlackColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("Infeasibility"));
                }
            }

            this.lvEquations.GridViewColumnComparer = new XLREquationSorter();

            // The variable list gets its own bindings and an XLRVariableSorter, since its rows are
            // XLRVariable objects rather than equations.
            gridView = this.lvVariables.View as GridView;

            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                GridViewColumn column = gridView.Columns[i];

                if (column == VariableNameColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("VariableName"));
                }
                else if (column == LowerBoundColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("LowerBound"));
                }

                else if (column == ValueColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("Value"));
                }

                else if (column == UpperBoundColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("UpperBound"));
                }

                else if (column == ShadowPriceColumn)
                {
                    SortedColumnProperties.SetColumnBindingMember(column,
                        new Binding("ShadowPrice"));
                }
            }

            this.lvVariables.GridViewColumnComparer = new XLRVariableSorter();

        }


        private void OnClickHyperLinkTrend(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                // The NavigateUri holds the variable name, matched exactly against VariableName.
                string varName = hyperLink.NavigateUri.ToString();

                foreach (XLRVariable variable in this.lvVariables.Items)
                {
                    if (variable.VariableName == varName)
                    {
                        this.lvVariables.SelectedItem = variable;
                        // A trend is created only when the name is found in the variable list.
                        TrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, variable);
                        return;
                    }
                }
            }
        }

        private void OnClickHyperLink(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if(hyperLink != null)
            {
                string varName = hyperLink.NavigateUri.ToString();

                foreach (XLRVariable variable in this.lvVariables.Items)
                {
                    if( variable.VariableName == varName)
                    {
                        this.lvVariables.SelectedItem = variable;
                        break;
                    }
                }

                // Opens even if no row matched; false marks the name as a variable, where
                // OnClickHyperLinkEqn passes true for an equation.
                App.MatAnalyzer.ShowDialog(varName, false);
            }
        }

        private void OnClickHyperLinkEqn(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                // The NavigateUri holds the equation name.
                string equationName = hyperLink.NavigateUri.ToString();

                foreach (XLREquation equation in this.lvEquations.Items)
                {
                    if (equation.EquationName == equationName)
                    {
                        this.lvEquations.SelectedItem = equation;
                        break;
                    }
                }

                App.MatAnalyzer.ShowDialog(equationName, true);
            }
        }

        private void OnClickHyperLinkTrendEqn(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperLink = e.Source as Hyperlink;

            if (hyperLink != null)
            {
                string equationName = hyperLink.NavigateUri.ToString();

                foreach (XLREquation equation in this.lvEquations.Items)
                {
                    if (equation.EquationName == equationName)
                    {
                        this.lvEquations.SelectedItem = equation;
                        // As with variables, a trend is added only for an equation found in
                        // lvEquations.
                        TrendsCtrl.CreateTrend(App.XLRServiceObject.XLRIterations.Length, equation);
                        return;
                    }
                }
            }
        }

        private void CopyListViewContents(object sender, ExecutedRoutedEventArgs e)
        {
            ListView lv = (ListView)sender;
            StringBuilder sb = new StringBuilder();
            // Each selected item is treated as an equation, and its related variables are found
            // again from XLRVariables in the same way as in lvEquations_SelectionChanged.
            foreach (XLREquation eqn in lv.SelectedItems)
            {
                IEnumerable<XLRVariable> varList = Array.FindAll(App.XLRServiceObject.XLRVariables, v1 => eqn.RelatedVariableIDs.Contains(v1.VariableID));
                foreach (XLRVariable v in varList)
                {
                    // An equation E with two related variables yields two lines that both begin
                    // with E and its infeasibility; an equation with no related variables adds no
                    // line.
                    sb.AppendLine(String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}",
                        eqn.EquationName, eqn.Infeasibility.ToString(), v.VariableName, v.LowerBound.ToString(), v.Value.ToString(),
                        v.UpperBound.ToString(), v.ShadowPrice.ToString()));
                }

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
