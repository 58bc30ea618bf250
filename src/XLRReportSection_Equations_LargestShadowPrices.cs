/*
 * Writes the equations with the largest shadow prices as a four-column report section: equation
 * name, iteration shadow price, iteration residual and nonlinear form. The shadow price comes
 * before the residual, the reverse of the largest-residuals section, and the column names follow
 * that order.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Equations_LargestShadowPrices : XLRReportSection
	{
		private XLREquation[] equationsData;
		public XLRReportSection_Equations_LargestShadowPrices()
		{
			this.ReportSectionName = Properties.Resources.IDS_LARGEST_EQUATION_SHADOW_PRICES;
			equationsData = App.XLRServiceObject.XLRLargestShadowPriceEquations;

			this.ColumnNames = new string[4];
			
			this.ColumnNames[0] = Properties.Resources.EQUATIONNAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.SHADOWPRICE_COLUMN;
			this.ColumnNames[2] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[3] = Properties.Resources.FORM_COLUMN;
		}
		/// <summary>
		/// Chaining to this() reads App.XLRServiceObject before the given name and array replace
		/// the defaults, so the service must be set either way.
		/// </summary>
		public XLRReportSection_Equations_LargestShadowPrices(String sectionName, XLREquation[] equationsData) : this()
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
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationShadowPrice, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationResidual, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.NonLinearString, String.Empty);

				rowPos++;
				colPos = startingColPos;
			}
		}
	}
}
