/*
 * Writes solver variable records as an eight-column report section, one row per variable: name,
 * then the iteration lower bound, value, upper bound, shadow price and step bound, then status and
 * type as text. The private constructor sets the column names, and the public one adds a section
 * title and an array. Each subclass picks a title and one variable array from
 * App.XLRServiceObject, read once when the section is built, so the service must be set first.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Variables : XLRReportSection
	{
		private XLRVariable[] variablesData;
		/// <summary>
		/// This constructor is reachable only through the public constructor, so every instance has
		/// the same eight headers, which WriteRowData fills in order.
		/// </summary>
		private XLRReportSection_Variables() 
		{
			variablesData = null;

			this.ColumnNames = new string[8];
			this.ColumnNames[0] = Properties.Resources.NAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.LOWERBOUND_COLUMN;
			this.ColumnNames[2] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[3] = Properties.Resources.UPPERBOUND_COLUMN;
			this.ColumnNames[4] = Properties.Resources.SHADOWPRICE_COLUMN;
			this.ColumnNames[5] = Properties.Resources.STEPBOUND_COLUMN;
			this.ColumnNames[6] = Properties.Resources.STATUS_COLUMN;
			this.ColumnNames[7] = Properties.Resources.TYPE_COLUMN;
		}

		public XLRReportSection_Variables( String sectionName, XLRVariable[] variablesData )  : this()
		{
			this.ReportSectionName = sectionName;

			this.variablesData = variablesData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			// variablesData must not be null, and an empty array writes nothing. For example,
			// starting at column 1, row 10 with two variables fills columns 1 to 8 on rows 10 and
			// 11 and leaves rowPos at 12.
			foreach (XLRVariable variable in variablesData)
			{
				ws.SetCellValue(rowPos, colPos++, variable.VariableName);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationLowerBound, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationValue, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationUpperBound, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationShadowPrice, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.IterationStepBound, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.StatusString, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, variable.TypeString, String.Empty);

				// Advancing the ref rowPos tells the caller which row the next content can start
				// on.
				rowPos++;
				colPos = startingColPos;
			}
		}
	}

	internal class XLRReportSection_Purchases : XLRReportSection_Variables
	{
		public XLRReportSection_Purchases() : base(Properties.Resources.IDS_PURCHASES, App.XLRServiceObject.XLRPurchaseVariables)
		{
		}
	}
	internal class XLRReportSection_Sales : XLRReportSection_Variables
	{
		public XLRReportSection_Sales() : base(Properties.Resources.IDS_SALES, App.XLRServiceObject.XLRSalesVariables)
		{
		}
	}
	internal class XLRReportSection_Capacities : XLRReportSection_Variables
	{
		public XLRReportSection_Capacities() : base(Properties.Resources.IDS_CAPACITIES, App.XLRServiceObject.XLRCapacityVariables)
		{
		}
	}
	internal class XLRReportSection_ProcessLimits : XLRReportSection_Variables
	{
		public XLRReportSection_ProcessLimits() : base(Properties.Resources.IDS_PROCESS_LIMITS, App.XLRServiceObject.XLRProcessLimitVariables)
		{
		}
	}
	internal class XLRReportSection_Qualities : XLRReportSection_Variables
	{
		public XLRReportSection_Qualities() : base(Properties.Resources.IDS_QUALITIES, App.XLRServiceObject.XLRQualityVariables)
		{
		}
	}
}
