/*
 * Lists infeasible equations with the variables they involve, one row per pair of equation and
 * related variable. The equation's name and infeasibility repeat on each of its rows, followed by
 * the variable's name, lower bound, value, upper bound and shadow price. Related variables come
 * from the full variable list of App.XLRServiceObject at write time, so the service must still be
 * set then.
 */
using System;
using System.Linq;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Infeasible_Equations : XLRReportSection
	{
		private XLREquation[] equationsData;
		public XLRReportSection_Infeasible_Equations() 
		{
			this.ReportSectionName = Properties.Resources.IDS_INFEASIBLE_EQUATIONS;
			equationsData = App.XLRServiceObject.XLRInfeasibleEquations;


			this.ColumnNames = new string[7];

			this.ColumnNames[0] = Properties.Resources.EQUATIONNAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.INFEASIBILITY_COLUMN;
			this.ColumnNames[2] = Properties.Resources.VARIABLENAME_COLUMN;
			this.ColumnNames[3] = Properties.Resources.LOWERBOUND_COLUMN;
			this.ColumnNames[4] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[5] = Properties.Resources.UPPERBOUND_COLUMN;
			this.ColumnNames[6] = Properties.Resources.SHADOWPRICE_COLUMN;
		}
		public XLRReportSection_Infeasible_Equations(String sectionName, XLREquation[] equationsData) : this()
		{
			this.ReportSectionName = sectionName;

			this.equationsData = equationsData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			foreach (XLREquation eqn in equationsData)
			{
				// FindAll walks the whole variable list once per equation and keeps each variable
				// whose ID is in RelatedVariableIDs. Rows therefore follow the list order, an ID
				// listed twice still gives one row, and an equation with no match writes no row.
				foreach (XLRVariable variable in Array.FindAll<XLRVariable>(App.XLRServiceObject.XLRVariables, (XLRVariable v) => eqn.RelatedVariableIDs.Contains(v.VariableID)))
				{
					ws.SetCellValue(rowPos, colPos++, eqn.EquationName);
					ws.SetFormattedCellValue(rowPos, colPos++, eqn.Infeasibility, String.Empty);
					ws.SetCellValue(rowPos, colPos++, variable.VariableName);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.LowerBound, String.Empty);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.Value, String.Empty);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.UpperBound, String.Empty);
					ws.SetFormattedCellValue(rowPos, colPos++, variable.ShadowPrice, String.Empty);

					rowPos++;
					colPos = startingColPos;
				}
			}
		}
	}
}
