// Stand-in for the reader of the solver's result files. The real .xlr format is the solver's own
// and is not read here; this reader takes a plain-text file of its own format instead:
//
// One record a line, fields separated by '|'; blank lines and lines starting with '#' are
// skipped. Numbers are written with '.' as the decimal point.
//   MODEL|name                 CASE|number           CASENAME|text
//   RUNDATE|text ending in '.' STATUS|text
//   ITERATION|number|var conv|res conv|obj conv|objective|nonlinear ratio|most infeasible equation|total infeasibility|messages
//   LPOPTION|name|value        XSLPOPTION|name|value
//   VARIABLE|id|name|category|status|type
//       category: purchase, sale, capacity, processlimit or quality
//   VARENTRY|variable id|value|lower bound|upper bound|shadow price|step bound
//   EQUATION|id|name|category|form|scale
//       category: materialbalance, utilitybalance, capacity, equality, control,
//       recursionbalance, specification or other; form: linear or nonlinear
//   EQNENTRY|equation id|value|residual|shadow price|infeasibility slack
//   RELATION|variable id|equation id
// The VARENTRY and EQNENTRY lines of an item come after its own line, one per entry in order:
// the initial condition first, then one after each iteration. Every item has the same number
// of entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace XLRDataLib
{
    internal class XLRFileReader
    {
        static readonly string[] variableCategories = { "purchase", "sale", "capacity", "processlimit", "quality" };
        static readonly string[] equationCategories = { "materialbalance", "utilitybalance", "capacity", "equality", "control", "recursionbalance", "specification", "other" };

        internal string ModelName, CaseNumber, CaseName, RunDateTime, SolutionStatus;
        internal readonly List<IterationDatum> Iterations = new List<IterationDatum>();
        internal readonly List<SolverOption> LpOptions = new List<SolverOption>();
        internal readonly List<SolverOption> XslpOptions = new List<SolverOption>();
        internal readonly List<XLRVariable> Variables = new List<XLRVariable>();
        internal readonly List<XLREquation> Equations = new List<XLREquation>();
        internal int Entries;

        readonly Dictionary<int, List<XLRVariableIterationData>> variableEntries = new Dictionary<int, List<XLRVariableIterationData>>();
        readonly Dictionary<int, List<XLREquationIterationData>> equationEntries = new Dictionary<int, List<XLREquationIterationData>>();
        readonly Dictionary<int, List<int>> relatedEquations = new Dictionary<int, List<int>>();
        readonly Dictionary<int, List<int>> relatedVariables = new Dictionary<int, List<int>>();
        readonly List<int> variableLines = new List<int>();
        readonly List<int> equationLines = new List<int>();

        /// <summary>
        /// Reads the whole file; throws FormatException with the line number for a malformed line.
        /// </summary>
        internal void Read(string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                try
                {
                    ReadRecord(line.Split('|'), i + 1);
                }
                catch (FormatException ex)
                {
                    throw new FormatException(string.Format("{0}: line {1}: {2}", path, i + 1, ex.Message));
                }
            }
            Finish(path);
        }

        void ReadRecord(string[] f, int lineNumber)
        {
            switch (f[0])
            {
                case "MODEL": Fields(f, 2); ModelName = f[1]; break;
                case "CASE": Fields(f, 2); CaseNumber = f[1]; break;
                case "CASENAME": Fields(f, 2); CaseName = f[1]; break;
                case "RUNDATE":
                    Fields(f, 2);
                    if (!f[1].EndsWith("."))
                        throw new FormatException("the run date must end in '.'");
                    RunDateTime = f[1];
                    break;
                case "STATUS": Fields(f, 2); SolutionStatus = f[1]; break;
                case "ITERATION":
                    Fields(f, 10);
                    Iterations.Add(new IterationDatum
                    {
                        Number = Int(f[1]), ValueVarConv = Num(f[2]), ValueResConv = Num(f[3]), ValueObjConv = Num(f[4]),
                        ValueObjFunc = Num(f[5]), NonLinearRatio = Num(f[6]), MostLInfeasEq = f[7],
                        TotalLInfeasVal = Num(f[8]), Messages = f[9]
                    });
                    break;
                case "LPOPTION": Fields(f, 3); LpOptions.Add(new SolverOption { Name = f[1], Value = f[2] }); break;
                case "XSLPOPTION": Fields(f, 3); XslpOptions.Add(new SolverOption { Name = f[1], Value = f[2] }); break;
                case "VARIABLE":
                    {
                        Fields(f, 6);
                        int id = Int(f[1]);
                        if (variableEntries.ContainsKey(id))
                            throw new FormatException("variable id " + id + " is given twice");
                        Variables.Add(new XLRVariable { VariableID = id, VariableName = f[2], Category = Category(f[3], variableCategories), StatusString = f[4], TypeString = f[5] });
                        variableEntries[id] = new List<XLRVariableIterationData>();
                        variableLines.Add(lineNumber);
                        break;
                    }
                case "VARENTRY":
                    Fields(f, 7);
                    Known(variableEntries, Int(f[1]), "variable").Add(new XLRVariableIterationData
                    {
                        Value = Num(f[2]), LowerBound = Num(f[3]), UpperBound = Num(f[4]), ShadowPrice = Num(f[5]), StepBound = Num(f[6])
                    });
                    break;
                case "EQUATION":
                    {
                        Fields(f, 6);
                        int id = Int(f[1]);
                        if (equationEntries.ContainsKey(id))
                            throw new FormatException("equation id " + id + " is given twice");
                        if (f[4] != "linear" && f[4] != "nonlinear")
                            throw new FormatException("form '" + f[4] + "' is neither linear nor nonlinear");
                        Equations.Add(new XLREquation { EquationID = id, EquationName = f[2], Category = Category(f[3], equationCategories), NonLinear = f[4] == "nonlinear", ScaleValue = Num(f[5]) });
                        equationEntries[id] = new List<XLREquationIterationData>();
                        equationLines.Add(lineNumber);
                        break;
                    }
                case "EQNENTRY":
                    Fields(f, 6);
                    Known(equationEntries, Int(f[1]), "equation").Add(new XLREquationIterationData
                    {
                        Value = Num(f[2]), Residual = Num(f[3]), ShadowPrice = Num(f[4]), InfSlack = Num(f[5])
                    });
                    break;
                case "RELATION":
                    {
                        Fields(f, 3);
                        int variableId = Int(f[1]), equationId = Int(f[2]);
                        Known(variableEntries, variableId, "variable");
                        Known(equationEntries, equationId, "equation");
                        Related(relatedEquations, variableId).Add(equationId);
                        Related(relatedVariables, equationId).Add(variableId);
                        break;
                    }
                default:
                    throw new FormatException("unknown record '" + f[0] + "'");
            }
        }

        /// <summary>
        /// Hands each item its series and relations, and checks that all series are as long.
        /// </summary>
        void Finish(string path)
        {
            Entries = Variables.Count > 0 ? variableEntries[Variables[0].VariableID].Count
                : Equations.Count > 0 ? equationEntries[Equations[0].EquationID].Count : 0;
            for (int i = 0; i < Variables.Count; i++)
            {
                XLRVariable v = Variables[i];
                v.IterationData = variableEntries[v.VariableID].ToArray();
                v.RelatedEquationIDs = Related(relatedEquations, v.VariableID).ToArray();
                EntryCount(path, variableLines[i], v.IterationData.Length);
            }
            for (int i = 0; i < Equations.Count; i++)
            {
                XLREquation e = Equations[i];
                e.IterationData = equationEntries[e.EquationID].ToArray();
                e.RelatedVariableIDs = Related(relatedVariables, e.EquationID).ToArray();
                EntryCount(path, equationLines[i], e.IterationData.Length);
            }
        }

        void EntryCount(string path, int lineNumber, int count)
        {
            if (count == 0 || count != Entries)
                throw new FormatException(string.Format("{0}: line {1}: the item has {2} entries, expected {3} and at least 1", path, lineNumber, count, Entries));
        }

        static void Fields(string[] f, int count)
        {
            if (f.Length != count)
                throw new FormatException(string.Format("{0} takes {1} fields, found {2}", f[0], count, f.Length));
        }

        static string Category(string text, string[] categories)
        {
            if (!categories.Contains(text))
                throw new FormatException("unknown category '" + text + "'");
            return text;
        }

        static T Known<T>(Dictionary<int, T> items, int id, string kind)
        {
            if (!items.TryGetValue(id, out T item))
                throw new FormatException(kind + " id " + id + " is not defined above");
            return item;
        }

        static List<int> Related(Dictionary<int, List<int>> relations, int id)
        {
            if (!relations.TryGetValue(id, out List<int> ids))
                relations[id] = ids = new List<int>();
            return ids;
        }

        static int Int(string text)
        {
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                throw new FormatException("'" + text + "' is not a whole number");
            return value;
        }

        static double Num(string text)
        {
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                throw new FormatException("'" + text + "' is not a number");
            return value;
        }
    }
}
