/*
 * Writes the equations with the largest feasibility slacks as a two-column report section: the
 * equation name and its iteration infeasibility slack, one row per equation.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Equations_LargestFeasSlacks : XLRReportSection
	{
		private XLREquation[] equationsData;
		public XLRReportSection_Equations_LargestFeasSlacks() 
		{
			this.ReportSectionName = Properties.Resources.IDS_LARGEST_FEASIBILITY_SLACKS;
			equationsData = App.XLRServiceObject.XLRLargestFeasibilitySlackEquations;

			this.ColumnNames = new string[2];

			this.ColumnNames[0] = Properties.Resources.EQUATIONNAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.INFEASIBILITY_COLUMN;
		}
		/// <summary>
		/// This chains to the parameterless constructor, which reads App.XLRServiceObject, so the
		/// service must be set even when data is passed in. The given name and array then replace
		/// the defaults.
		/// </summary>
		public XLRReportSection_Equations_LargestFeasSlacks(String sectionName, XLREquation[] equationsData) : this()
		{
			this.ReportSectionName = sectionName;

			this.equationsData = equationsData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			foreach (XLREquation equ in equationsData)
			{
				ws.SetCellValue(rowPos, colPos++, equ.EquationName);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationInfSlack, String.Empty);
				
				rowPos++;
				colPos = startingColPos;
			}
		}
	}
}
