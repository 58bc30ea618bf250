// Stand-in for the item classes of the solver's result-file library (namespace XLRDataLib): the
// variables, equations, options and iteration records that XLRFileReader reads.
using System;

namespace XLRDataLib
{
    /// <summary>
    /// One entry of a variable's series: entry 0 is the initial condition, entry i the state
    /// after solver iteration i - 1.
    /// </summary>
    public class XLRVariableIterationData
    {
        public double Value { get; internal set; }
        public double LowerBound { get; internal set; }
        public double UpperBound { get; internal set; }
        public double ShadowPrice { get; internal set; }
        public double StepBound { get; internal set; }
    }

    /// <summary>
    /// One entry of an equation's series, indexed as XLRVariableIterationData.
    /// </summary>
    public class XLREquationIterationData
    {
        public double Value { get; internal set; }
        public double Residual { get; internal set; }
        public double ShadowPrice { get; internal set; }
        public double InfSlack { get; internal set; }
    }

    /// <summary>
    /// A variable. The Iteration* properties read the entry that XLRDataService.CurrentIteration
    /// picks when they are read; LowerBound, Value, UpperBound and ShadowPrice read the last one.
    /// </summary>
    public class XLRVariable
    {
        public int VariableID { get; internal set; }
        public string VariableName { get; internal set; }
        public string StatusString { get; internal set; }
        public string TypeString { get; internal set; }
        public int[] RelatedEquationIDs { get; internal set; }
        public XLRVariableIterationData[] IterationData { get; internal set; }
        internal string Category { get; set; }

        XLRVariableIterationData Current { get { return IterationData[XLRDataService.CurrentIteration]; } }
        XLRVariableIterationData Last { get { return IterationData[IterationData.Length - 1]; } }

        public double IterationValue { get { return Current.Value; } }
        public double IterationLowerBound { get { return Current.LowerBound; } }
        public double IterationUpperBound { get { return Current.UpperBound; } }
        public double IterationShadowPrice { get { return Current.ShadowPrice; } }
        public double IterationStepBound { get { return Current.StepBound; } }
        public string IterationStepBoundString { get { return IterationStepBound.ToString(); } }

        /// <summary>
        /// The bound that the current value sits on, or NaN when it is at neither.
        /// </summary>
        public double IterationActiveBound
        {
            get
            {
                if (IterationValue == IterationLowerBound)
                    return IterationLowerBound;
                if (IterationValue == IterationUpperBound)
                    return IterationUpperBound;
                return double.NaN;
            }
        }

        public double LowerBound { get { return Last.LowerBound; } }
        public double Value { get { return Last.Value; } }
        public double UpperBound { get { return Last.UpperBound; } }
        public double ShadowPrice { get { return Last.ShadowPrice; } }
    }

    /// <summary>
    /// An equation, with the same current-entry and last-entry rules as XLRVariable.
    /// </summary>
    public class XLREquation
    {
        public int EquationID { get; internal set; }
        public string EquationName { get; internal set; }
        public bool NonLinear { get; internal set; }
        public double ScaleValue { get; internal set; }
        public int[] RelatedVariableIDs { get; internal set; }
        public XLREquationIterationData[] IterationData { get; internal set; }
        internal string Category { get; set; }

        XLREquationIterationData Current { get { return IterationData[XLRDataService.CurrentIteration]; } }
        XLREquationIterationData Last { get { return IterationData[IterationData.Length - 1]; } }

        public string NonLinearString { get { return NonLinear ? "Nonlinear" : "Linear"; } }
        public double IterationResidual { get { return Current.Residual; } }
        public double IterationShadowPrice { get { return Current.ShadowPrice; } }
        public double IterationInfSlack { get { return Current.InfSlack; } }

        public double Value { get { return Last.Value; } }
        public double ShadowPrice { get { return Last.ShadowPrice; } }
        public double Infeasibility { get { return Last.InfSlack; } }
    }

    /// <summary>
    /// A variable's change from the previous entry to the current one.
    /// </summary>
    public class XLRVariableDelta
    {
        public string VariableName { get; internal set; }
        public double NewValue { get; internal set; }
        public double OldValue { get; internal set; }
        /// <summary>
        /// (new - old) / max(|old|, 1).
        /// </summary>
        public double RelativeDelta { get { return (NewValue - OldValue) / Math.Max(Math.Abs(OldValue), 1.0); } }
    }

    /// <summary>
    /// An LP or XSLP option; the value is kept as the text the file gives.
    /// </summary>
    public class SolverOption
    {
        public string Name { get; internal set; }
        public string Value { get; internal set; }
    }

    /// <summary>
    /// One solver iteration's log record. The iteration grid shows these columns in this order.
    /// </summary>
    public class IterationDatum
    {
        public int Number { get; internal set; }
        public double ValueVarConv { get; internal set; }
        public double ValueResConv { get; internal set; }
        public double ValueObjConv { get; internal set; }
        public double ValueObjFunc { get; internal set; }
        public double NonLinearRatio { get; internal set; }
        public string MostLInfeasEq { get; internal set; }
        public double TotalLInfeasVal { get; internal set; }
        public string Messages { get; internal set; }
    }
}
