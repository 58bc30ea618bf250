/*
 * Writes the variables with the largest changes as a four-column section: name, relative change,
 * new value and old value, one row per delta record. Default data come from App.XLRServiceObject.
 * The second constructor replaces the title and records after the default constructor has run.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Variables_LargestChange : XLRReportSection
	{
		private XLRVariableDelta[] variablesData;
		public XLRReportSection_Variables_LargestChange()
		{
			this.ReportSectionName = Properties.Resources.IDS_LARGEST_VARIABLE_CHANGE;
			variablesData = App.XLRServiceObject.XLRLargestDeltaVariables;

			this.ColumnNames = new string[4];
			
			this.ColumnNames[0] = Properties.Resources.VARIABLENAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.RELATIVEDELTA_COLUMN;
			this.ColumnNames[2] = Properties.Resources.NEWVALUE_COLUMN;
			this.ColumnNames[3] = Properties.Resources.OLDVALUE_COLUMN;
		}
		public XLRReportSection_Variables_LargestChange(String sectionName, XLRVariableDelta[] variablesData) : this()
		{
			this.ReportSectionName = sectionName;

			this.variablesData = variablesData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			// The new value comes before the old value, matching the header order. variablesData
			// must not be null, and an empty array writes no rows and leaves rowPos unchanged.
			foreach (XLRVariableDelta variable in variablesData)
			{
				ws.SetCellValue(rowPos, colPos++, variable.VariableName);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.RelativeDelta, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.NewValue, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.OldValue, String.Empty);

				rowPos++;
				colPos = startingColPos;
			}
		}
	}
}
