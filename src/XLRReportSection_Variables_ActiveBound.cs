/*
 * Writes variables that sit at an active bound as a four-column section: name, iteration value,
 * which bound is active, and iteration shadow price. There is one row per variable, taken from
 * App.XLRServiceObject unless the second constructor supplies its own array.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Variables_ActiveBound : XLRReportSection
	{
		private XLRVariable[] variablesData;
		public XLRReportSection_Variables_ActiveBound()
		{
			this.ReportSectionName = Properties.Resources.IDS_ACTIVE_VARIABLE_BOUNDS;
			variablesData = App.XLRServiceObject.XLRActiveBoundVariables;

			this.ColumnNames = new string[4];

			this.ColumnNames[0] = Properties.Resources.VARIABLENAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[2] = Properties.Resources.ACTIVEBOUND_COLUMN;
			this.ColumnNames[3] = Properties.Resources.SHADOWPRICE_COLUMN;
		}

		/// <summary>
		/// this() reads App.XLRServiceObject first, so the service must be set even when data is
		/// passed in.
		/// </summary>
		public XLRReportSection_Variables_ActiveBound(String sectionName, XLRVariable[] variablesData) : this()
		{
			this.ReportSectionName = sectionName;

			this.variablesData = variablesData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			foreach (XLRVariable variable in variablesData)
			{
				ws.SetCellValue(rowPos, colPos++, variable.VariableName);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationValue, String.Empty);
				// The active bound is converted with ToString, so the cell holds its text form
				// rather than a number.
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationActiveBound.ToString(), String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationShadowPrice, String.Empty);

				rowPos++;
				colPos = startingColPos;
			}
		}
	}
}
