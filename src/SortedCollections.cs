/*
 * Three comparers order list rows of XLRVariable, XLREquation and XLRVariableDelta by a column
 * chosen at run time. Each reads SortColumn to pick which property to compare and SortDirection to
 * flip the sign, so both must be set before sorting; a column name that matches no case leaves
 * every pair equal. Each casts both arguments to its one row type and turns any exception, such as
 * one from a row of another type, into 0. Text columns use string.Compare and the other columns
 * use the property's own CompareTo.
 */
using System;
using System.Collections;
using System.ComponentModel;
using XLRDataLib;

namespace XLRViewer
{
    #region XLRVariableSorter

    /// <summary>
    /// Orders XLRVariable rows; each case label is the name of the XLRVariable property it
    /// compares.
    /// </summary>
    class XLRVariableSorter : IComparer, IGridViewColumnHeaderSorter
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
            // Any exception below, from a failed cast or from reading a property, makes the pair
            // compare equal instead of stopping the sort.
            try
            {
                // A plain cast: an object that is not an XLRVariable throws here, and the pair
                // compares as 0.
                XLRDataLib.XLRVariable lx = (XLRDataLib.XLRVariable)x;
                XLRDataLib.XLRVariable ly = (XLRDataLib.XLRVariable)y;
                // sx and sy are only filled for the text columns; the other cases compare the
                // properties directly.
                string sx = string.Empty;
                string sy = string.Empty;

                // Stays 0 when SortColumn is null or names no case, so rows compare as ties.
                int ret = 0;

                // The switch matches exact strings; a column name that differs from these labels
                // in spelling or letter case matches nothing and leaves ret at 0.
                switch (SortColumn)
                {
                    case "VariableName":
                        sx = lx.VariableName;
                        sy = ly.VariableName;

                        // string.Compare uses the current culture and sorts a null name before any
                        // text. Descending negates the result: for "A" and "B", ascending gives a
                        // negative value so "A" comes first, and descending gives a positive one
                        // so "B" comes first.
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = string.Compare(sx, sy);
                        else
                            ret = -1 * string.Compare(sx, sy);
                        break;
                    // Non-text columns use the property's own CompareTo, so the order follows the
                    // property's type rather than how the value is shown.
                    case "IterationLowerBound":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationLowerBound.CompareTo(ly.IterationLowerBound);
                        else
                            ret = -1 * lx.IterationLowerBound.CompareTo(ly.IterationLowerBound);
                        break;
                    case "IterationValue":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationValue.CompareTo(ly.IterationValue);
                        else
                            ret = -1 * lx.IterationValue.CompareTo(ly.IterationValue);
                        break;
                    case "IterationUpperBound":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationUpperBound.CompareTo(ly.IterationUpperBound);
                        else
                            ret = -1 * lx.IterationUpperBound.CompareTo(ly.IterationUpperBound);
                        break;
                    case "IterationShadowPrice":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationShadowPrice.CompareTo(ly.IterationShadowPrice);
                        else
                            ret = -1 * lx.IterationShadowPrice.CompareTo(ly.IterationShadowPrice);
                        break;
                    case "IterationStepBound":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationStepBound.CompareTo(ly.IterationStepBound);
                        else
                            ret = -1 * lx.IterationStepBound.CompareTo(ly.IterationStepBound);
                        break;
                    // StatusString and TypeString compare as text, so statuses and types order
                    // alphabetically by their strings.
                    case "StatusString":
                        sx = lx.StatusString;
                        sy = ly.StatusString;

                        if (SortDirection == ListSortDirection.Ascending)
                            ret = string.Compare(sx, sy);
                        else
                            ret = -1 * string.Compare(sx, sy);
                        break;
                    case "TypeString":
                        sx = lx.TypeString;
                        sy = ly.TypeString;

                        if (SortDirection == ListSortDirection.Ascending)
                            ret = string.Compare(sx, sy);
                        else
                            ret = -1 * string.Compare(sx, sy);
                        break;
                    case "IterationActiveBound":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationActiveBound.CompareTo(ly.IterationActiveBound);
                        else
                            ret = -1 * lx.IterationActiveBound.CompareTo(ly.IterationActiveBound);
                        break;
                    case "LowerBound":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.LowerBound.CompareTo(ly.LowerBound);
                        else
                            ret = -1 * lx.LowerBound.CompareTo(ly.LowerBound);
                        break;
                    // Value, LowerBound, UpperBound and ShadowPrice are separate properties from
                    // the Iteration-prefixed ones above, so a column must name the exact property
                    // it shows.
                    case "Value":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.Value.CompareTo(ly.Value);
                        else
                            ret = -1 * lx.Value.CompareTo(ly.Value);
                        break;
                    case "UpperBound":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.UpperBound.CompareTo(ly.UpperBound);
                        else
                            ret = -1 * lx.UpperBound.CompareTo(ly.UpperBound);
                        break;
                    case "ShadowPrice":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.ShadowPrice.CompareTo(ly.ShadowPrice);
                        else
                            ret = -1 * lx.ShadowPrice.CompareTo(ly.ShadowPrice);
                        break;
                }

                // Negative puts x first, positive puts y first, and zero leaves them tied.
                return ret;
            }
            catch (Exception)
            {
                // Bury the error and just return 0.
                return 0;
            }
        }
    }

    #endregion

    #region XLREquationSorter
    /// <summary>
    /// Orders XLREquation rows in the same way as XLRVariableSorter, except that IterationResidual
    /// is compared by magnitude.
    /// </summary>
    class XLREquationSorter : IComparer, IGridViewColumnHeaderSorter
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
                // Both rows must be XLREquation; anything else falls through to the catch and
                // compares as 0.
                XLRDataLib.XLREquation lx = (XLRDataLib.XLREquation)x;
                XLRDataLib.XLREquation ly = (XLRDataLib.XLREquation)y;
                string sx = string.Empty;
                string sy = string.Empty;

                int ret = 0;

                // Same exact-string switch as the variable sorter; EquationName is the only text
                // column here.
                switch (SortColumn)
                {
                    case "EquationName":
                        sx = lx.EquationName;
                        sy = ly.EquationName;

                        if (SortDirection == ListSortDirection.Ascending)
                            ret = string.Compare(sx, sy);
                        else
                            ret = -1 * string.Compare(sx, sy);
                        break;
                    // Residuals compare by absolute value, so size counts and sign does not:
                    // ascending, 3 sorts before -5 because 3 is less than 5, and -2 ties with 2.
                    case "IterationResidual":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = Math.Abs(lx.IterationResidual).CompareTo(Math.Abs(ly.IterationResidual));
                        else
                            ret = -1 * Math.Abs(lx.IterationResidual).CompareTo(Math.Abs(ly.IterationResidual));
                        break;
                    case "IterationShadowPrice":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationShadowPrice.CompareTo(ly.IterationShadowPrice);
                        else
                            ret = -1 * lx.IterationShadowPrice.CompareTo(ly.IterationShadowPrice);
                        break;
                    case "IterationInfSlack":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.IterationInfSlack.CompareTo(ly.IterationInfSlack);
                        else
                            ret = -1 * lx.IterationInfSlack.CompareTo(ly.IterationInfSlack);
                        break;
                    case "ScaleValue":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.ScaleValue.CompareTo(ly.ScaleValue);
                        else
                            ret = -1 * lx.ScaleValue.CompareTo(ly.ScaleValue);
                        break;
                    case "NonLinear":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.NonLinear.CompareTo(ly.NonLinear);
                        else
                            ret = -1 * lx.NonLinear.CompareTo(ly.NonLinear);
                        break;
                    // Infeasibility and IterationInfSlack keep their sign, unlike
                    // IterationResidual above.
                    case "Infeasibility":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.Infeasibility.CompareTo(ly.Infeasibility);
                        else
                            ret = -1 * lx.Infeasibility.CompareTo(ly.Infeasibility);
                        break;
                    case "Value":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.Value.CompareTo(ly.Value);
                        else
                            ret = -1 * lx.Value.CompareTo(ly.Value);
                        break;
                    case "ShadowPrice":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.ShadowPrice.CompareTo(ly.ShadowPrice);
                        else
                            ret = -1 * lx.ShadowPrice.CompareTo(ly.ShadowPrice);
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
    #endregion

    #region XLRVariableDeltaSorter
    /// <summary>
    /// Orders XLRVariableDelta rows by name or by one of three values, with the same cast, switch
    /// on SortColumn and negation for descending.
    /// </summary>
    class XLRVariableDeltaSorter : IComparer, IGridViewColumnHeaderSorter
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
                // A row of any other type throws on this cast, and the pair compares as 0.
                XLRDataLib.XLRVariableDelta lx = (XLRDataLib.XLRVariableDelta)x;
                XLRDataLib.XLRVariableDelta ly = (XLRDataLib.XLRVariableDelta)y;
                string sx = string.Empty;
                string sy = string.Empty;

                int ret = 0;

                switch (SortColumn)
                {
                    // VariableName is the only text column in this sorter; the three columns below
                    // use their own CompareTo.
                    case "VariableName":
                        sx = lx.VariableName;
                        sy = ly.VariableName;

                        if (SortDirection == ListSortDirection.Ascending)
                            ret = string.Compare(sx, sy);
                        else
                            ret = -1 * string.Compare(sx, sy);
                        break;
                    // RelativeDelta compares with its sign kept, unlike IterationResidual in
                    // XLREquationSorter, which uses magnitude.
                    case "RelativeDelta":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.RelativeDelta.CompareTo(ly.RelativeDelta);
                        else
                            ret = -1 * lx.RelativeDelta.CompareTo(ly.RelativeDelta);
                        break;
                    // NewValue and OldValue each compare on their own, so sorting by either
                    // ignores the change between them.
                    case "NewValue":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.NewValue.CompareTo(ly.NewValue);
                        else
                            ret = -1 * lx.NewValue.CompareTo(ly.NewValue);
                        break;
                    case "OldValue":
                        if (SortDirection == ListSortDirection.Ascending)
                            ret = lx.OldValue.CompareTo(ly.OldValue);
                        else
                            ret = -1 * lx.OldValue.CompareTo(ly.OldValue);
                        break;
                }
                // In every case descending is the ascending result times -1, so switching
                // SortDirection reverses the whole order.
                return ret;
            }
            catch (Exception)
            {
                // Bury the error and just return 0.
                return 0;
            }
        }
    }
    #endregion
}
