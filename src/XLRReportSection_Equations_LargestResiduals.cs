/*
 * Writes the equations with the largest residuals as a four-column report section, one row per
 * equation: name, iteration residual, iteration shadow price and nonlinear form text. The default
 * title and data come from resources and App.XLRServiceObject, and the second constructor
 * overrides both.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Equations_LargestResiduals : XLRReportSection
	{
		private XLREquation[] equationsData;
		public XLRReportSection_Equations_LargestResiduals() 
		{
			this.ReportSectionName = Properties.Resources.IDS_LARGEST_RESIDUALS;
			equationsData = App.XLRServiceObject.XLRLargestResidualEquations;

			this.ColumnNames = new string[4];

			this.ColumnNames[0] = Properties.Resources.EQUATIONNAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.VALUE_COLUMN;
			this.ColumnNames[2] = Properties.Resources.SHADOWPRICE_COLUMN;
			this.ColumnNames[3] = Properties.Resources.FORM_COLUMN;
		}
		/// <summary>
		/// This runs the parameterless constructor first, so App.XLRServiceObject must be set here
		/// as well.
		/// </summary>
		public XLRReportSection_Equations_LargestResiduals(String sectionName, XLREquation[] equationsData) : this()
		{
			this.ReportSectionName = sectionName;

			this.equationsData = equationsData;
		}

		/// <summary>
		/// The four cells are written in header order, with the residual under the VALUE_COLUMN
		/// header. An empty array adds no rows and leaves rowPos as it was.
		/// </summary>
		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			foreach (XLREquation equ in equationsData)
			{
				ws.SetCellValue(rowPos, colPos++, equ.EquationName);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationResidual, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationShadowPrice, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.NonLinearString, String.Empty);

				rowPos++;
				colPos = startingColPos;
			}
		}
	}
}
