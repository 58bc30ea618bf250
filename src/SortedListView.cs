using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;

namespace XLRViewer
{
	public class SortedListView : ListView 
	{
		private GridViewColumnHeader _lastListViewHeaderClicked = null;
		private ListSortDirection _lastDirection;
		private RoutedEventHandler _gridColumnHeaderClick = null;
		/// <summary>
		/// The comparer must also implement IGridViewColumnHeaderSorter, since the sort column and
		/// direction are set through that interface.
		/// </summary>
		public IComparer GridViewColumnComparer { get; set; } = null;
		public SortedListView()
		{
			// Handle the current column being selected
			_gridColumnHeaderClick = new RoutedEventHandler(GridViewColumnHeaderClickedHandler);
			// Header clicks bubble up from every column of the GridView, so one handler on the
			// list catches them all.
			this.AddHandler(GridViewColumnHeader.ClickEvent, _gridColumnHeaderClick);
		}
		~SortedListView()
		{
			// Unhook events
			this.RemoveHandler(GridViewColumnHeader.ClickEvent, _gridColumnHeaderClick);
			_gridColumnHeaderClick = null;
		}
		/// <summary>
		/// Called when a column header is clicked to perform a sort operation
		/// </summary>
		private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
			ListSortDirection direction;
			SortedListView s = sender as SortedListView;
			if (s == null)
				return;
			// The padding header right of the last column has no column to sort.
			if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
			{
				// A different column always starts ascending; clicking the same column again flips
				// the direction.
				if (headerClicked != _lastListViewHeaderClicked)
				{
					direction = ListSortDirection.Ascending;
				}
				else
				{
					if (_lastDirection == ListSortDirection.Ascending)
						direction = ListSortDirection.Descending;
					else
						direction = ListSortDirection.Ascending;
				}
				
				string header = headerClicked.Column.Header as string;
				try
				{
					// Use the column's binding path when one is set, so the comparer gets a
					// property name instead of the display text. Without a binding member, the
					// header text is kept.
					header = ((Binding)SortedColumnProperties.GetColumnBindingMember(headerClicked.Column)).Path.Path;
				}
				catch (Exception) { }
				if (header == string.Empty)
					return;
				ListCollectionView dataView = CollectionViewSource.GetDefaultView(s.ItemsSource) as ListCollectionView;
				if (dataView != null && s.GridViewColumnComparer != null)
				{
					(s.GridViewColumnComparer as IGridViewColumnHeaderSorter).SortColumn = header;
					(s.GridViewColumnComparer as IGridViewColumnHeaderSorter).SortDirection = direction;

					// Setting CustomSort replaces any SortDescriptions on the view, and the
					// refresh reorders the rows.
					dataView.CustomSort = s.GridViewColumnComparer;
					s.Items.Refresh();
				}

				// Remove arrow from previously sorted column
				string newSortIndicator = string.Empty;
				// Reset the old header first. When the same header is clicked again, the arrow set
				// below then overwrites this reset.
				if(_lastListViewHeaderClicked != null)
                {
					newSortIndicator = "CustomHeaderTemplateNoSort";
					DataTemplate t = s.TryFindResource(newSortIndicator)as DataTemplate;
					_lastListViewHeaderClicked.Column.HeaderTemplate = t;
				}
				switch (direction)
				{
					case ListSortDirection.Ascending:
						newSortIndicator = "CustomHeaderTemplateSortAsc";
						break;
					case ListSortDirection.Descending:
						newSortIndicator = "CustomHeaderTemplateSortDesc";
						break;
				}
				
				var dt = s.TryFindResource(newSortIndicator) as DataTemplate;
				// If the template resource is missing, the header keeps its current template.
				if (dt != null)
				{
					headerClicked.Column.HeaderTemplate = dt;
				}

				// Remember for next time
				_lastListViewHeaderClicked = headerClicked;
				_lastDirection = direction;
			} // if (headerClicked != null)
		}

		/// <summary>
		/// Reapplies the stored column and direction without toggling, for rows added after the
		/// last sort.
		/// </summary>
		public void CheckLastSort()
		{
			// During populate, if there is a sort in place, a new item could come in and occur before the
			// data has been sorted, this will check for this case.
			if (_lastListViewHeaderClicked != null)
			{
				string header = _lastListViewHeaderClicked.Column.Header as string;
				try
				{
					header = ((Binding)SortedColumnProperties.GetColumnBindingMember(_lastListViewHeaderClicked.Column)).Path.Path;
				}
				catch (Exception) { }
				if (header == string.Empty)
					return;
				ListCollectionView dataView = CollectionViewSource.GetDefaultView(this.ItemsSource) as ListCollectionView;
				if (dataView != null && GridViewColumnComparer != null)
				{
					(GridViewColumnComparer as IGridViewColumnHeaderSorter).SortColumn = header;
					(GridViewColumnComparer as IGridViewColumnHeaderSorter).SortDirection = _lastDirection;

					dataView.CustomSort = GridViewColumnComparer;
					this.Items.Refresh();
				}
			}
		}
	}
}
