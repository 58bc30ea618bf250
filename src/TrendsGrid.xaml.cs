/*
 * Builds line charts of per-iteration data for a variable or an equation and keeps them in one
 * trend collection on the multi-trend control. Each CreateTrend call labels the x axis the same
 * way, skips a name already charted, adds the chart, selects it and refreshes the layout. Once the
 * control has loaded, its thumbnail list offers a single context action that deletes the selected
 * charts. When only one chart is left, that action clears the whole collection instead of removing
 * the chart.
 */
namespace XLRViewer
{
    using AspenTech.Visualisation.Controls.Support;
    using AspenTech.Visualisation.Controls.Trend;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Media;
    using XLRDataLib;

    public partial class TrendsGrid : Region
    {
        #region Properties

        public XLRVariable[] XLRVariables { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TrendsGrid"/> class.
        /// </summary>
        public TrendsGrid()
        {
            InitializeComponent();

            // An empty collection is set up front so CreateTrend and the delete handler can use
            // Trends without a null check, even before the control loads.
            multiTrendCtrl1.Trends = new TrendCollection();
        }
        #endregion

        #region Event Handlers

        void OnTrendsLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on load: turns on line labels and a legend so the value line and the bound
            // lines of one chart can be told apart.
            multiTrendCtrl1.MainChartControl.TrendControl.LabelLines = true;
            multiTrendCtrl1.MainChartControl.TrendControl.ShowLegend = true;

            // Add context menu
            multiTrendCtrl1.ThumbnailControl.GetContextActions += new GetActionsEventHandler<ITrendBase>(ThumbnailControl_GetContextActions);

        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Adds a chart for one variable with a "Values" line and, where the first iteration's
        /// bounds lie inside plus or minus 1e20, dashed dark red upper and lower bound lines; all
        /// lines share the same x labels.
        /// </summary>
        public void CreateTrend(int nIterations, XLRVariable xlrVariable)
        {
            // An empty or missing name is rejected because the name is both the chart title and
            // its lookup key.
            if (nIterations <= 0 || null == xlrVariable || (xlrVariable.VariableName == ""))
                return;
            ITrendCollection trends = multiTrendCtrl1.Trends;
            // A variable already charted is not added twice, so a repeated request has no effect.
            if (null != trends.FindTrendByName(xlrVariable.VariableName))
                return;
            // Label i is the initial-condition text for i = 0 and i - 1 after that; for
            // nIterations = 4 the labels are the initial condition, "0", "1" and "2".
            List<string> labelmap = new List<string>();
            for (int i = 0; i < nIterations; i++)
            {
                if (0 == i)
                    labelmap.Add(Properties.Resources.IDS_INITIAL_CONDITION);
                else
                    labelmap.Add((i - 1).ToString());
            }
            string[] labels = labelmap.ToArray();
            XLRVariableIterationData[] datum = xlrVariable.IterationData;
            BarTrend chart = new BarTrend(xlrVariable.VariableName);
            // Id matches the name, so DeleteChartHandler can find the chart again with
            // FindTrendById.
            chart.Id = xlrVariable.VariableName;
            chart.XAxisTitle = "Iterations";
            chart.YAxisTitle = xlrVariable.VariableName;
            chart.DefaultLabels = labelmap;

            BarTrendLine line = new BarTrendLine("Values");
            line.Colour = Colors.Blue;
            line.PlotAsLine = true;
            // Points are added between BeginUpdate and EndUpdate so the line is filled in one
            // batch; datum is read at the same index as its label.
            line.BeginUpdate();
            for (int i = 0; i < nIterations; i++)
            {
                line.AddPoint(labels[i], datum[i].Value);
            }
            line.EndUpdate();
            chart.AddLine(line);
            // Only the first iteration's bound decides whether the line is drawn: an upper bound
            // of 1e20 or more there leaves it out for every iteration.
            if (datum[0].UpperBound < 1e20)
            {
                line = new BarTrendLine("Upper Bound");
                line.Colour = Colors.DarkRed;
                line.LineStyle = AspenTech.Visualisation.Controls.Plot.LineStyle.Dash;
                line.PlotAsLine = true;
                line.BeginUpdate();
                for (int i = 0; i < nIterations; i++)
                {
                    line.AddPoint(labels[i], datum[i].UpperBound);
                }
                line.EndUpdate();
                chart.AddLine(line);
            }
            // Same rule for the lower side: a first lower bound of -1e20 or less leaves out the
            // line.
            if (datum[0].LowerBound > -1e+20)
            {
                line = new BarTrendLine("Lower Bound");
                line.Colour = Colors.DarkRed;
                line.LineStyle = AspenTech.Visualisation.Controls.Plot.LineStyle.Dash;
                line.PlotAsLine = true;
                line.BeginUpdate();
                for (int i = 0; i < nIterations; i++)
                {
                    line.AddPoint(labels[i], datum[i].LowerBound);
                }
                line.EndUpdate();
                chart.AddLine(line);
            }
            // The new chart becomes the selected trend, so it is the one shown in the main chart.
            trends.Add(chart);
            trends.SelectedTrend = chart;
            multiTrendCtrl1.UpdateLayout();
        }

        /// <summary>
        /// Same flow as the variable overload, but plots a single "Residuals" line and no bound
        /// lines.
        /// </summary>
        public void CreateTrend(int nIterations, XLREquation xlrEquation)
        {
            if (nIterations <= 0 || null == xlrEquation || (xlrEquation.EquationName == ""))
                return;
            ITrendCollection trends = multiTrendCtrl1.Trends;
            if (null != trends.FindTrendByName(xlrEquation.EquationName))
                return;
            List<string> labelmap = new List<string>();
            for (int i = 0; i < nIterations; i++)
            {
                if (0 == i)
                    labelmap.Add(Properties.Resources.IDS_INITIAL_CONDITION);
                else
                    labelmap.Add((i - 1).ToString());
            }
            string[] labels = labelmap.ToArray();
            XLREquationIterationData[] datum = xlrEquation.IterationData;
            BarTrend chart = new BarTrend(xlrEquation.EquationName);
            chart.Id = xlrEquation.EquationName;
            chart.XAxisTitle = "Iterations";
            chart.YAxisTitle = xlrEquation.EquationName;
            chart.DefaultLabels = labelmap;

            BarTrendLine line = new BarTrendLine("Residuals");
            line.Colour = Colors.Blue;
            line.PlotAsLine = true;
            line.BeginUpdate();
            for (int i = 0; i < nIterations; i++)
            {
                line.AddPoint(labels[i], datum[i].Value);
            }
            line.EndUpdate();
            chart.AddLine(line);
            trends.Add(chart);
            trends.SelectedTrend = chart;
            multiTrendCtrl1.UpdateLayout();
        }

        #endregion
        #region Private Methods

        void ThumbnailControl_GetContextActions(object sender, GetActionsEventArgs<ITrendBase> e)
        {
            // Clears whatever actions the control offered so the menu holds only the delete entry.
            e.Actions.Clear();
            e.Actions.Add(new ActionMenu<ITrendBase>("Delete selected", "_deleteChart", new DoActionEventHandler<ITrendBase>(DeleteChartHandler)));
        }

        void DeleteChartHandler(object sender, DoActionEventArgs<ITrendBase> e)
        {
            // Ids are copied first so that removing trends does not change the selection being
            // iterated.
            List<string> ids = new List<string>();
            foreach (BarTrend trend in (sender as GridThumbnailList).Trends.SelectedTrends)
            {
                ids.Add(trend.Id);
            }
            for (int i = 0; i < ids.Count; i++)
            {
                if (multiTrendCtrl1.Trends.FindTrendById(ids[i]) is BarTrend trend)
                {
                    // With more than one trend the match is removed; when it is the only trend
                    // left the whole collection is cleared instead.
                    if (multiTrendCtrl1.Trends.Count > 1)
                    {
                        multiTrendCtrl1.Trends.Remove(trend);
                        continue;
                    }
                    else
                    {
                        multiTrendCtrl1.Trends.Clear();
                    }
                }
            }

            // Layout is refreshed once, after all removals.
            multiTrendCtrl1.UpdateLayout();
        }
        #endregion
    }
}
