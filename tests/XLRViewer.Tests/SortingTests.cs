/*
 * Sorts copies of the loaded equations and LP options with XLREquationSorter and
 * SolverOptionSorter and compares the resulting name orders, for both directions, an unknown
 * column and a comma-decimal culture.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Xunit;
using XLRDataLib;

namespace XLRViewer.Tests
{
    public class SortingTests
    {
        readonly XLRDataService service = TestData.Load();

        static string[] Sorted<T>(T[] items, System.Collections.IComparer sorter, Func<T, string> name)
        {
            // Array.Sort works in place, so sorting a clone keeps the service's arrays in load
            // order for the next assertion.
            T[] copy = (T[])items.Clone();
            Array.Sort(copy, sorter);
            return copy.Select(name).ToArray();
        }

        [Fact]
        public void EquationSorterRanksResidualsBySizeInBothDirections()
        {
            // Residuals of the last entry: MBAL1 -7, MBAL2 0.5, CAP1 2.
            XLREquationSorter sorter = new XLREquationSorter { SortColumn = "IterationResidual", SortDirection = ListSortDirection.Ascending };
            // Ascending ranks by absolute residual, |0.5| < |2| < |-7|, rather than in the signed
            // order MBAL1, MBAL2, CAP1.
            Assert.Equal(new[] { "MBAL2", "CAP1", "MBAL1" }, Sorted(service.XLREquations, sorter, e => e.EquationName));

            sorter.SortDirection = ListSortDirection.Descending;
            Assert.Equal(new[] { "MBAL1", "CAP1", "MBAL2" }, Sorted(service.XLREquations, sorter, e => e.EquationName));
        }

        [Fact]
        public void OptionSorterPutsNumbersBeforeTextAscendingAndReversesDescending()
        {
            SolverOptionSorter sorter = new SolverOptionSorter { SortColumn = "Value", SortDirection = ListSortDirection.Ascending };
            // Ascending puts the numbers first by value, 1e-6 < 50.5 < 500, then ALGORITHM's text
            // value last; descending is the exact reverse.
            Assert.Equal(new[] { "FEASTOL", "STEPLIMIT", "MAXITER", "ALGORITHM" }, Sorted(service.LpOptions, sorter, o => o.Name));

            // A comma-decimal culture reads the point-decimal values alike.
            sorter.SortDirection = ListSortDirection.Descending;
            Assert.Equal(new[] { "ALGORITHM", "MAXITER", "STEPLIMIT", "FEASTOL" }, TestData.InCommaCulture(() => Sorted(service.LpOptions, sorter, o => o.Name)));
        }

        [Fact]
        public void OptionSorterComparesEveryPairEqualOnAnUnknownColumn()
        {
            SolverOptionSorter sorter = new SolverOptionSorter { SortColumn = "Description" };
            Assert.Equal(0, sorter.Compare(service.LpOptions[0], service.LpOptions[1]));
        }
    }
}
