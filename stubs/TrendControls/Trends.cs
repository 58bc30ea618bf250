// Plain stand-in for the maker's trend-chart control (assembly
// AspenTech.Visualisation.Controls.Trend.Wpf). A charting renderer is not rebuilt: the control keeps
// its trends and shows their names in a list, whose context menu runs the viewer's actions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using AspenTech.Visualisation.Controls.Support;
using AspenTech.Visualisation.Controls.Trend.Wpf;

namespace AspenTech.Visualisation.Controls.Plot
{
    public enum LineStyle
    {
        Solid,
        Dash
    }
}

namespace AspenTech.Visualisation.Controls.Support
{
    public delegate void GetActionsEventHandler<T>(object sender, GetActionsEventArgs<T> e);

    public delegate void DoActionEventHandler<T>(object sender, DoActionEventArgs<T> e);

    /// <summary>
    /// Raised before a context menu opens; the handler fills Actions with the menu's entries.
    /// </summary>
    public class GetActionsEventArgs<T> : EventArgs
    {
        public List<ActionMenu<T>> Actions { get; } = new List<ActionMenu<T>>();
    }

    public class DoActionEventArgs<T> : EventArgs
    {
    }

    /// <summary>
    /// A context-menu entry and the handler that its click runs.
    /// </summary>
    public class ActionMenu<T>
    {
        public ActionMenu(string header, string name, DoActionEventHandler<T> handler)
        {
            Header = header;
            Name = name;
            Handler = handler;
        }

        public string Header { get; }
        public string Name { get; }
        public DoActionEventHandler<T> Handler { get; }
    }
}

namespace AspenTech.Visualisation.Controls.Trend.Wpf
{
    /// <summary>
    /// Display settings of the chart area; kept, not drawn.
    /// </summary>
    public class TrendCtrl
    {
        public bool LabelLines { get; set; }
        public bool ShowLegend { get; set; }
    }

    public class MainChartCtrl
    {
        public TrendCtrl TrendControl { get; } = new TrendCtrl();
    }
}

namespace AspenTech.Visualisation.Controls.Trend
{
    public interface ITrendBase
    {
        string Id { get; }
        string Name { get; }
    }

    public interface ITrendCollection : IEnumerable
    {
        ITrendBase FindTrendByName(string name);
        ITrendBase FindTrendById(string id);
        void Add(ITrendBase trend);
        bool Remove(ITrendBase trend);
        void Clear();
        int Count { get; }
        ITrendBase SelectedTrend { get; set; }
        IEnumerable SelectedTrends { get; }
    }

    /// <summary>
    /// The trends, in the order added, and which of them are selected.
    /// </summary>
    public class TrendCollection : ObservableCollection<ITrendBase>, ITrendCollection
    {
        List<ITrendBase> selected = new List<ITrendBase>();

        internal event EventHandler SelectionChanged;

        public ITrendBase FindTrendByName(string name)
        {
            return this.FirstOrDefault(t => t.Name == name);
        }

        public ITrendBase FindTrendById(string id)
        {
            return this.FirstOrDefault(t => t.Id == id);
        }

        public ITrendBase SelectedTrend
        {
            get { return selected.FirstOrDefault(); }
            set { Select(value == null ? new ITrendBase[0] : new[] { value }); }
        }

        /// <summary>
        /// A copy, so trends can be removed while it is enumerated.
        /// </summary>
        public IEnumerable SelectedTrends
        {
            get { return selected.ToArray(); }
        }

        internal void Select(IEnumerable<ITrendBase> trends)
        {
            selected = trends.Where(Contains).ToList();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            selected.Remove(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            selected.Clear();
            base.ClearItems();
        }
    }

    public class BarTrend : ITrendBase
    {
        public BarTrend(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Id { get; set; }
        public string XAxisTitle { get; set; }
        public string YAxisTitle { get; set; }
        public List<string> DefaultLabels { get; set; }
        public List<BarTrendLine> Lines { get; } = new List<BarTrendLine>();

        public void AddLine(BarTrendLine line)
        {
            Lines.Add(line);
        }
    }

    public class BarTrendLine
    {
        public BarTrendLine(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public Color Colour { get; set; }
        public bool PlotAsLine { get; set; }
        public Plot.LineStyle LineStyle { get; set; }
        public List<KeyValuePair<string, double>> Points { get; } = new List<KeyValuePair<string, double>>();

        /// <summary>
        /// BeginUpdate and EndUpdate bracket a batch of points; with nothing drawn there is no
        /// redraw to hold back.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void AddPoint(string label, double value)
        {
            Points.Add(new KeyValuePair<string, double>(label, value));
        }

        public void EndUpdate()
        {
        }
    }

    /// <summary>
    /// Lists the trends by name; its context menu is built by raising GetContextActions.
    /// </summary>
    public class GridThumbnailList : ListBox
    {
        TrendCollection trends;

        public event GetActionsEventHandler<ITrendBase> GetContextActions;

        public GridThumbnailList()
        {
            DisplayMemberPath = "Name";
            SelectionMode = SelectionMode.Extended;
            ContextMenu = new ContextMenu();
        }

        public ITrendCollection Trends
        {
            get { return trends; }
            set
            {
                if (trends != null)
                    trends.SelectionChanged -= OnTrendsSelectionChanged;
                trends = (TrendCollection)value;
                ItemsSource = trends;
                if (trends != null)
                    trends.SelectionChanged += OnTrendsSelectionChanged;
            }
        }

        void OnTrendsSelectionChanged(object sender, EventArgs e)
        {
            // Read first: UnselectAll hands the emptied list selection back to the trends.
            IEnumerable wanted = trends.SelectedTrends;
            UnselectAll();
            foreach (object trend in wanted)
                SelectedItems.Add(trend);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (trends != null)
            {
                trends.SelectionChanged -= OnTrendsSelectionChanged;
                trends.Select(SelectedItems.Cast<ITrendBase>());
                trends.SelectionChanged += OnTrendsSelectionChanged;
            }
        }

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            GetActionsEventArgs<ITrendBase> args = new GetActionsEventArgs<ITrendBase>();
            GetContextActions?.Invoke(this, args);
            ContextMenu.Items.Clear();
            foreach (ActionMenu<ITrendBase> action in args.Actions)
            {
                MenuItem item = new MenuItem { Header = action.Header, Name = action.Name };
                item.Click += (s, a) => action.Handler(this, new DoActionEventArgs<ITrendBase>());
                ContextMenu.Items.Add(item);
            }
            base.OnContextMenuOpening(e);
        }
    }

    /// <summary>
    /// Holds the trends; shows them as the thumbnail list of their names.
    /// </summary>
    public class MultiTrendCtrl : UserControl
    {
        public MultiTrendCtrl()
        {
            Content = ThumbnailControl;
        }

        public MainChartCtrl MainChartControl { get; } = new MainChartCtrl();
        public GridThumbnailList ThumbnailControl { get; } = new GridThumbnailList();

        public ITrendCollection Trends
        {
            get { return ThumbnailControl.Trends; }
            set { ThumbnailControl.Trends = value; }
        }
    }
}
