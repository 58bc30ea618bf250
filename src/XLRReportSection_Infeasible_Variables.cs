/*
 * Lists infeasible variables with the equations they appear in, one row per pair of variable and
 * related equation. The variable's name, bounds and value repeat on each of its rows, followed by
 * the equation's name, value and shadow price. Matching equations are taken from the full equation
 * list of App.XLRServiceObject, not only the infeasible ones, when rows are written.
 */
using System;
using System.Linq;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Infeasible_Variables : XLRReportSection
	{
		private XLRVariable[] variablesData;
		public XLRReportSection_Infeasible_Variables() 
		{
			this.ReportSectionName = Properties.Resources.IDS_INFEASIBLE_VARIABLES;
			variablesData = App.XLRServiceObject.XLRInfeasibleVariables;


			this.ColumnNames = new string[7];

			this.ColumnNames[0] = Properties.Resources.VARIABLENAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.LOWERBOUND_COLUMN;
			this.ColumnNames[2] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[3] = Properties.Resources.UPPERBOUND_COLUMN;
			this.ColumnNames[4] = Properties.Resources.EQUATIONNAME_COLUMN;
			this.ColumnNames[5] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[6] = Properties.Resources.SHADOWPRICE_COLUMN;
		}
		public XLRReportSection_Infeasible_Variables(String sectionName, XLRVariable[] variablesData) : this()
		{
			this.ReportSectionName = sectionName;

			this.variablesData = variablesData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			foreach (XLRVariable variable in variablesData)
			{
				// Each variable triggers a scan of every equation, keeping those whose EquationID
				// is in RelatedEquationIDs. A variable with no matches adds no rows, and rows
				// follow the order of the equation list.
				foreach (XLREquation eqn in Array.FindAll<XLREquation>(App.XLRServiceObject.XLREquations, (XLREquation eqn) => variable.RelatedEquationIDs.Contains(eqn.EquationID)))
				{
					ws.SetCellValue(rowPos, colPos++, variable.VariableName);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.LowerBound, String.Empty);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.Value, String.Empty);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.UpperBound, String.Empty);
					ws.SetCellValue(rowPos, colPos++, eqn.EquationName);
					ws.SetFormattedCellValue(rowPos, colPos++, eqn.Value, String.Empty);
					ws.SetFormattedCellValue(rowPos, colPos++, eqn.ShadowPrice, String.Empty);

					rowPos++;
					colPos = startingColPos;
				}
			}
		}
	}
}
