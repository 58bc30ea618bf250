using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using XLRDataLib;

namespace XLRViewer
{
    /// <summary>
    /// Sorts solver options by the column named in SortColumn. Only "Name" and "Value" are handled;
    /// any other name leaves every pair equal.
    /// </summary>
    class SolverOptionSorter : IComparer, IGridViewColumnHeaderSorter
    {
        /// <summary>
        /// Gets/sets property to sort by.
        /// </summary>
        public string SortColumn { get; set; }

        /// <summary>
        /// Gets/sets the sort direction.
        /// </summary>
        public ListSortDirection SortDirection { get; set; }

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than equal to or greater than the other.
        /// </summary>
        /// <param name="x">First object to compare.</param>
        /// <param name="y">Second object to compare.</param>
        public int Compare(object x, object y)
        {
            try
            {
                // Both items must be SolverOption; a failed cast ends in the catch below, which
                // reports the pair as equal.
                SolverOption lx = (SolverOption)x;
                SolverOption ly = (SolverOption)y;
                string sx = string.Empty;
                string sy = string.Empty;

                int ret = 0;

                switch (SortColumn)
                {
                    case "Name":
                        sx = lx.Name;
                        sy = ly.Name;

                        if (SortDirection == ListSortDirection.Ascending)
                            ret = string.Compare(sx, sy);
                        else
                            ret = -1 * string.Compare(sx, sy);
                        break;
                    case "Value":
                        sx = lx.Value;
                        sy = ly.Value;

                        // Values are text, so numeric ones are compared as numbers, read with a
                        // point as the decimal separator: "10" then sorts after "9", though it
                        // comes first as text.
                        bool xParsed = double.TryParse(sx, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double dx);
                        bool yParsed = double.TryParse(sy, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double dy);

                        if (SortDirection == ListSortDirection.Ascending)
                        {
                            // Ascending puts numeric values before non-numeric ones. Descending
                            // puts them after, so the whole order is reversed, not just the
                            // numbers.
                            if (xParsed && yParsed)
                                ret = dx.CompareTo(dy);
                            else if (xParsed)
                                ret = -1;
                            else if (yParsed)
                                ret = 1;
                            else
                                ret = string.Compare(sx, sy);
                        }
                        else
                        {
                            if (xParsed && yParsed)
                                ret = -1 * dx.CompareTo(dy);
                            else if (xParsed)
                                ret = 1;
                            else if (yParsed)
                                ret = -1;
                            else
                                ret = -1 * string.Compare(sx, sy);
                        }
                        break;
                }
                return ret;
            }
            catch (Exception)
            {
                // Bury the error and just return 0.
                return 0;
            }
        }

    }
}
