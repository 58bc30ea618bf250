/*
 * Writes solver options as a two-column section of name and value. Each value is stored as a
 * number when it parses and as its original text otherwise. The two subclasses read the LP and
 * XSLP option arrays from App.XLRServiceObject when they are constructed.
 */
using System;
using System.Globalization;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Options : XLRReportSection
	{
		private SolverOption[] optionsData;
		private XLRReportSection_Options()
		{
			optionsData = null;

			this.ColumnNames = new string[2];

			this.ColumnNames[0] = Properties.Resources.NAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.VALUE_COLUMN;
		}

		public XLRReportSection_Options(String sectionName, SolverOption[] optionsData) : this()
		{
			this.ReportSectionName = sectionName;

			this.optionsData = optionsData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			// optionsData must not be null, and an empty array writes no rows and leaves rowPos
			// unchanged.
			foreach (SolverOption option in optionsData)
			{
				ws.SetCellValue(rowPos, colPos++, option.Name);

				double optVal;
				// Values that do not parse as numbers become NaN, so the branch below writes the
				// raw text instead. Option values use a point as the decimal separator.
				try { optVal = Double.Parse(option.Value, CultureInfo.InvariantCulture); }
				catch { optVal = Double.NaN; }

				// For example, "0.001" is written as the number 0.001, while "AUTO" or a null
				// Value fails to parse and is written as text.
				if (!Double.IsNaN(optVal))
				{
					// The value goes in the second column. colPos is not advanced here because it
					// is reset to the start column below.
					ws.SetFormattedCellValue(rowPos, colPos, optVal, String.Empty);
				}
				else
				{
					ws.SetFormattedCellValue(rowPos, colPos, option.Value, String.Empty);
				}

				rowPos++;
				colPos = startingColPos;
			}
		}
	}

	internal class XLRReportSection_LPOptions : XLRReportSection_Options
	{
		public XLRReportSection_LPOptions() : base(Properties.Resources.LP_Options, App.XLRServiceObject.LpOptions)
		{
		}
	}

	internal class XLRReportSection_XSLPOptions : XLRReportSection_Options
	{
		public XLRReportSection_XSLPOptions() : base(Properties.Resources.XSLP_Options, App.XLRServiceObject.XslpOptions)
		{
		}
	}
}
