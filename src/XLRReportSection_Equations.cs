/*
 * Writes solver equation records to a worksheet as a report section, one row per equation: name,
 * residual, shadow price, infeasibility slack, scale and nonlinear form. The private constructor
 * sets the column names, and the row writer fills cells in that same order. Each subclass pairs a
 * section title with one equation array. That array is read from App.XLRServiceObject when the
 * section is constructed, so the service must be set before any subclass is created.
 */
using System;

using XLRDataLib;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
	internal class XLRReportSection_Equations : XLRReportSection
	{
		private XLREquation[] equationsData;
		/// <summary>
		/// This constructor is reached only through the public constructor via this(), so every
		/// instance gets the six column names before its name and data are set.
		/// </summary>
		private XLRReportSection_Equations()
		{
			equationsData = null;

			this.ColumnNames = new string[6];

			this.ColumnNames[0] = Properties.Resources.NAME_COLUMN;
			this.ColumnNames[1] = Properties.Resources.RESIDUAL_COLUMN;
			this.ColumnNames[2] = Properties.Resources.SHADOWPRICE_COLUMN;
			this.ColumnNames[3] = Properties.Resources.INFSLACK_COLUMN;
			this.ColumnNames[4] = Properties.Resources.SCALE_COLUMN;
			this.ColumnNames[5] = Properties.Resources.FORM_COLUMN;
		}

		public XLRReportSection_Equations(String sectionName, XLREquation[] equationsData) : this()
		{
			this.ReportSectionName = sectionName;

			this.equationsData = equationsData;
		}

		protected override void WriteRowData(IAspenSheet ws, int startingColPos, ref int rowPos)
		{
			int colPos = startingColPos;

			// equationsData must not be null, and an empty array writes no rows and leaves rowPos
			// unchanged. For example, starting at column 2, row 5 with three equations fills
			// columns 2 to 7 on rows 5, 6 and 7 and returns rowPos as 8.
			foreach (XLREquation equ in equationsData)
			{
				ws.SetCellValue(rowPos, colPos++, equ.EquationName);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationResidual, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationShadowPrice, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.IterationInfSlack, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.ScaleValue, String.Empty);
				ws.SetFormattedCellValue(rowPos, colPos++, equ.NonLinearString, String.Empty);

				// rowPos is passed by ref, so the caller sees the first row after this section's
				// data. colPos goes back to the start column for the next equation.
				rowPos++;
				colPos = startingColPos;
			}
		}
	}

	internal class XLRReportSection_MaterialBalances : XLRReportSection_Equations
	{
		/// <summary>
		/// The array is fetched here, in the argument to base, so a null App.XLRServiceObject
		/// throws before the base constructor runs.
		/// </summary>
		public XLRReportSection_MaterialBalances() : base(Properties.Resources.IDS_MATERIAL_BALANCES, App.XLRServiceObject.XLRMaterialBalanceEquations)
		{
		}
	}


	internal class XLRReportSection_UtilityBalances : XLRReportSection_Equations
	{
		public XLRReportSection_UtilityBalances() : base(Properties.Resources.IDS_UTILITY_BALANCES, App.XLRServiceObject.XLRUtilityBalanceEquations)
		{
		}
	}


	internal class XLRReportSection_CapacityConstraints : XLRReportSection_Equations
	{
		public XLRReportSection_CapacityConstraints() : base(Properties.Resources.IDS_CAPACITY_CONSTRAINTS, App.XLRServiceObject.XLRCapacityEquations)
		{
		}
	}


	internal class XLRReportSection_EqualityRows : XLRReportSection_Equations
	{
		public XLRReportSection_EqualityRows() : base(Properties.Resources.IDS_EQUALITY_ROWS, App.XLRServiceObject.XLREqualityEquations)
		{
		}
	}


	internal class XLRReportSection_ControlRows : XLRReportSection_Equations
	{
		public XLRReportSection_ControlRows() : base(Properties.Resources.IDS_CONTROL_ROWS, App.XLRServiceObject.XLRControlEquations)
		{
		}
	}


	internal class XLRReportSection_RecursionBalances : XLRReportSection_Equations
	{
		public XLRReportSection_RecursionBalances() : base(Properties.Resources.IDS_RECURSION_BALANCES, App.XLRServiceObject.XLRRecursionBalanceEquations)
		{
		}
	}


	internal class XLRReportSection_SpecEquations : XLRReportSection_Equations
	{
		public XLRReportSection_SpecEquations() : base(Properties.Resources.IDS_SPECIFICATION_EQUATIONS, App.XLRServiceObject.XLRSpecificationEquations)
		{
		}
	}


	internal class XLRReportSection_OtherEquations : XLRReportSection_Equations
	{
		public XLRReportSection_OtherEquations() : base(Properties.Resources.IDS_OTHER, App.XLRServiceObject.XLROtherEquations)
		{
		}
	}
}
