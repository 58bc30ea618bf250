// Stand-in for the data service of the solver's result-file library: it loads a file through
// XLRFileReader and serves the run's header, options, items and diagnostics to the viewer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace XLRDataLib
{
    public class XLRDataService
    {
        /// <summary>
        /// The entry that every Iteration* property and every diagnostics list reads: 0 is the
        /// initial condition, i the state after iteration i - 1; -1 when nothing is loaded.
        /// </summary>
        public static int CurrentIteration { get; set; }

        XLRFileReader report;
        XLRFileReader data;

        public XLRDataService()
        {
            Cleanup();
        }

        /// <summary>
        /// How many items each diagnostics list holds at most.
        /// </summary>
        public int NumDiagnosticsToDisplay { get; set; } = 10;

        public string ModelName { get { return data.ModelName; } }
        public string CaseNumber { get { return data.CaseNumber; } }
        public string CaseName { get { return data.CaseName; } }
        public string SolutionStatus { get { return data.SolutionStatus; } }
        public string RunDateTime { get { return data.RunDateTime; } }

        /// <summary>
        /// One element per entry: the entry numbers 0 .. n - 1.
        /// </summary>
        public int[] XLRIterations { get { return Enumerable.Range(0, data.Entries).ToArray(); } }
        public IterationDatum[] Iterations { get { return data.Iterations.ToArray(); } }
        public SolverOption[] LpOptions { get { return data.LpOptions.ToArray(); } }
        public SolverOption[] XslpOptions { get { return data.XslpOptions.ToArray(); } }

        public XLRVariable[] XLRVariables { get { return data.Variables.ToArray(); } }
        public XLRVariable[] XLRPurchaseVariables { get { return Variables("purchase"); } }
        public XLRVariable[] XLRSalesVariables { get { return Variables("sale"); } }
        public XLRVariable[] XLRCapacityVariables { get { return Variables("capacity"); } }
        public XLRVariable[] XLRProcessLimitVariables { get { return Variables("processlimit"); } }
        public XLRVariable[] XLRQualityVariables { get { return Variables("quality"); } }

        public XLREquation[] XLREquations { get { return data.Equations.ToArray(); } }
        public XLREquation[] XLRMaterialBalanceEquations { get { return Equations("materialbalance"); } }
        public XLREquation[] XLRUtilityBalanceEquations { get { return Equations("utilitybalance"); } }
        public XLREquation[] XLRCapacityEquations { get { return Equations("capacity"); } }
        public XLREquation[] XLREqualityEquations { get { return Equations("equality"); } }
        public XLREquation[] XLRControlEquations { get { return Equations("control"); } }
        public XLREquation[] XLRRecursionBalanceEquations { get { return Equations("recursionbalance"); } }
        public XLREquation[] XLRSpecificationEquations { get { return Equations("specification"); } }
        public XLREquation[] XLROtherEquations { get { return Equations("other"); } }

        /// <summary>
        /// Variables whose current value sits on a bound, largest |shadow price| first.
        /// </summary>
        public XLRVariable[] XLRActiveBoundVariables
        {
            get { return Largest(data.Variables.Where(v => !double.IsNaN(v.IterationActiveBound)), v => Math.Abs(v.IterationShadowPrice)); }
        }

        /// <summary>
        /// Changes from the previous entry to the current one, largest |relative change| first;
        /// empty for the initial condition.
        /// </summary>
        public XLRVariableDelta[] XLRLargestDeltaVariables
        {
            get
            {
                if (CurrentIteration < 1)
                    return new XLRVariableDelta[0];
                IEnumerable<XLRVariableDelta> deltas = data.Variables.Select(v => new XLRVariableDelta
                {
                    VariableName = v.VariableName,
                    NewValue = v.IterationData[CurrentIteration].Value,
                    OldValue = v.IterationData[CurrentIteration - 1].Value
                });
                return Largest(deltas.Where(d => d.RelativeDelta != 0), d => Math.Abs(d.RelativeDelta));
            }
        }

        public XLREquation[] XLRLargestResidualEquations
        {
            get { return Largest(data.Equations.Where(e => e.IterationResidual != 0), e => Math.Abs(e.IterationResidual)); }
        }

        public XLREquation[] XLRLargestFeasibilitySlackEquations
        {
            get { return Largest(data.Equations.Where(e => e.IterationInfSlack != 0), e => Math.Abs(e.IterationInfSlack)); }
        }

        public XLREquation[] XLRLargestShadowPriceEquations
        {
            get { return Largest(data.Equations.Where(e => e.IterationShadowPrice != 0), e => Math.Abs(e.IterationShadowPrice)); }
        }

        /// <summary>
        /// Variables whose last value lies outside their bounds.
        /// </summary>
        public XLRVariable[] XLRInfeasibleVariables
        {
            get { return data.Variables.Where(v => v.Value < v.LowerBound || v.Value > v.UpperBound).ToArray(); }
        }

        /// <summary>
        /// Equations with a non-zero last infeasibility slack.
        /// </summary>
        public XLREquation[] XLRInfeasibleEquations
        {
            get { return data.Equations.Where(e => e.Infeasibility != 0).ToArray(); }
        }

        /// <summary>
        /// Opens the reader that LoadXLRFile fills.
        /// </summary>
        public void CreateXSLPSolutionReport()
        {
            report = new XLRFileReader();
        }

        /// <summary>
        /// Releases the reader; the data it loaded stays.
        /// </summary>
        public void DestroyXSLPSolutionReport()
        {
            report = null;
        }

        /// <summary>
        /// Returns 0 on success; otherwise non-zero with the reason in err, keeping the earlier data.
        /// </summary>
        public int LoadXLRFile(string fileName, out string err)
        {
            err = null;
            if (report == null)
            {
                err = "CreateXSLPSolutionReport must be called before loading " + fileName;
                return 1;
            }
            try
            {
                report.Read(fileName);
            }
            catch (FormatException ex)
            {
                err = ex.Message;
                report = new XLRFileReader();
                return 2;
            }
            catch (Exception ex) when (ex is System.IO.IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                err = fileName + ": " + ex.Message;
                report = new XLRFileReader();
                return 3;
            }
            data = report;
            report = new XLRFileReader();
            return 0;
        }

        /// <summary>
        /// Empties every list and clears the header.
        /// </summary>
        public void Cleanup()
        {
            data = new XLRFileReader();
        }

        public XLRVariable FindVariable(string name)
        {
            return data.Variables.Find(v => v.VariableName == name);
        }

        XLRVariable[] Variables(string category)
        {
            return data.Variables.Where(v => v.Category == category).ToArray();
        }

        XLREquation[] Equations(string category)
        {
            return data.Equations.Where(e => e.Category == category).ToArray();
        }

        T[] Largest<T>(IEnumerable<T> items, Func<T, double> size)
        {
            return items.OrderByDescending(size).Take(NumDiagnosticsToDisplay).ToArray();
        }
    }
}
