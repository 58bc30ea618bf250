using System.ComponentModel;

namespace XLRViewer
{
    /// <summary>
    /// Interface to support sorting on an IGridViewColumnHeader's parent column's header also adorner display obtains to sort columns or expand/collapse.
    /// </summary>
    public interface IGridViewColumnHeaderSorter
    {
         /// <summary>
         /// Gets or sets the SortColumn.
         /// </summary>
         string SortColumn { get; set; }

         /// <summary>
         /// Gets or sets the SortDirection.
         /// </summary>
         ListSortDirection SortDirection { get; set; }
    }

}
