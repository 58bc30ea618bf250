/*
 * Produces an Excel workbook report from a list of section numbers. Those numbers come from
 * section names chosen in the dialog and mapped to XLRReportSections values, or from an int array
 * taken as given, or, with neither, from a default set filled in at write time. WriteReport
 * creates the workbook and writes the model header at the top. It then creates one section writer
 * per number, in list order, each writing into the same workbook, and finally saves under
 * reportName and closes. Errors are shown in a message box instead of being thrown to the caller.
 */
using System;
using System.Linq;
using System.Windows;
using Aspentech.SupplyChain.PIMS.PimsModelData;

namespace XLRViewer
{
    /// <summary>
    /// Holds the report path and the section numbers between construction and WriteReport; the
    /// workbook is opened and closed inside each WriteReport call.
    /// </summary>
    internal class XLRExcelReport
    {
        /// <summary>
        /// These numeric values are what reportSections stores and what the switch casts back.
        /// Renumbering an entry changes which writer a given number in an int array selects, and it
        /// also changes the default order.
        /// </summary>
        public enum XLRReportSections
        {
            LP_OPTIONS = 0,
            XSLP_OPTIONS = 1,
            PURCHASES = 2,
            SALES = 3,
            CAPACITIES = 4,
            PROCESS_LIMITS = 5,
            QUALITIES = 6,
            MATERIAL_BALANCES = 7,
            UTILITY_BALANCES = 8,
            CAPACITY_CONSTRAINTS = 9,
            EQUALITY_ROWS = 10,
            CONTROL_ROWS = 11,
            RECURSION_BALANCES = 12,
            SPEC_EQUATIONS = 13,
            OTHER_EQUATIONS = 14,
            VARIABLES_ACTIVE_BOUNDS = 15,
            VARIABLES_LARGEST_CHANGE = 16,
            EQUATIONS_LARGEST_RESIDUALS = 17,
            EQUATIONS_LARGEST_FEASIBILITY_SLACKS = 18,
            EQUATIONS_LARGEST_SHADOW_PRICES = 19,
            INFEASIBLE_VARIABLES = 20,
            INFEASIBLE_EQUATIONS = 21
        };

        private string reportName;
        /// <summary>
        /// Section numbers in write order; null means use the default set. A duplicate number
        /// writes its section twice, since each entry creates its own writer, and a value with no
        /// matching case writes nothing.
        /// </summary>
        private int[] reportSections;
        private FlexCelWorkbook wb;

        /// <summary>
        /// Without a section list, WriteReport fills in the default set.
        /// </summary>
        public XLRExcelReport(string reportName)
        {
            this.reportName = reportName;
            this.reportSections = null;
            this.wb = null;
        }

        public XLRExcelReport(string reportName, int[] reportSections) : this(reportName)
        {
            // The array is kept by reference, so later edits by the caller change what gets
            // written.
            this.reportSections = reportSections;
        }

        public XLRExcelReport(string reportName, string[] reportSections)
            : this(reportName)
        {
            // Names are matched once, here, against the resource strings in effect at
            // construction.
            this.reportSections = ConvertSelectedReportSections(reportSections);
        }

        /// <summary>
        /// Convert report section name to report section enum.
        /// </summary>
        /// <param name="reportSections"></param>
        /// <returns></returns>
        private int[] ConvertSelectedReportSections(string[] reportSections)
        {
            // One output slot per input name in the same order, so the report follows the dialog's
            // tree order.
            int[] reportSectionIndices = new int[reportSections.Count()];
            for (int i = 0; i < reportSections.Count(); i++)
            {
                // -1 marks a name that matches no resource; it stays in the array and is skipped
                // when writing. Example: a name equal to Resources.IDS_SALES followed by one that
                // matches nothing gives [3, -1].
                reportSectionIndices[i] = -1;
                // string.Equals is ordinal and case-sensitive, so a name must equal the resource
                // text exactly; the dialog's leaf names come from the same resources. The branches
                // are not in enum order, and if two resources held equal text the earlier branch
                // would win.
                if (reportSections[i].Equals(XLRViewer.Properties.Resources.LP_Options))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.LP_OPTIONS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.XSLP_Options))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.XSLP_OPTIONS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_PURCHASES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.PURCHASES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_SALES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.SALES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_QUALITIES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.QUALITIES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_PROCESS_LIMITS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.PROCESS_LIMITS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_CAPACITIES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.CAPACITIES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_MATERIAL_BALANCES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.MATERIAL_BALANCES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_UTILITY_BALANCES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.UTILITY_BALANCES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_CAPACITY_CONSTRAINTS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.CAPACITY_CONSTRAINTS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_CONTROL_ROWS)) 
                {
                    reportSectionIndices[i] = (int)XLRReportSections.CONTROL_ROWS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_EQUALITY_ROWS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.EQUALITY_ROWS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_RECURSION_BALANCES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.RECURSION_BALANCES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_SPECIFICATION_EQUATIONS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.SPEC_EQUATIONS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_OTHER))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.OTHER_EQUATIONS;
                }

                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_ACTIVE_VARIABLE_BOUNDS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.VARIABLES_ACTIVE_BOUNDS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_LARGEST_VARIABLE_CHANGE))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.VARIABLES_LARGEST_CHANGE;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_LARGEST_EQUATION_SHADOW_PRICES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.EQUATIONS_LARGEST_SHADOW_PRICES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_LARGEST_RESIDUALS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.EQUATIONS_LARGEST_RESIDUALS;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_LARGEST_FEASIBILITY_SLACKS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.EQUATIONS_LARGEST_FEASIBILITY_SLACKS;
                }

                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_INFEASIBLE_VARIABLES))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.INFEASIBLE_VARIABLES;
                }
                else if (reportSections[i].Equals(XLRViewer.Properties.Resources.IDS_INFEASIBLE_EQUATIONS))
                {
                    reportSectionIndices[i] = (int)XLRReportSections.INFEASIBLE_EQUATIONS;
                }
            }
            return reportSectionIndices;
        }

        /// <summary>
        /// Create the Excel report.
        /// </summary>
        public void WriteReport()
        {
            // Create a new report.
            try
            {
                // The workbook is created for reportName before anything is written to it.
                wb = new FlexCelWorkbook(reportName, true);

                if (wb == null)
                    MessageBox.Show(Properties.Resources.WRITE_REPORT_FLEXCEL_ERROR);

                // The default set is stored in the field, so a later WriteReport call on this
                // object reuses it.
                if (reportSections == null)
                    PopulateAllReportSections();

                // The header goes first, at row 0 and column 0 of the sheet returned here. rowPos
                // ends at 6, but it is not passed on, because section writers receive the workbook
                // rather than a row position.
                XLRReportHeader reportHeader = new XLRReportHeader();
                IAspenSheet sheet = wb.getAspenSheet(string.Empty);
                int rowPos = 0;
                reportHeader.WriteHeader(sheet, 0, ref rowPos);
                
                // Write out each section.
                WriteReportSections();
                // Save comes before Close. An exception anywhere in this block shows its message
                // and skips the save; the workbook is closed in any case.
                wb.Save(reportName);
            }
            catch (Exception ex)
            {
                // A failure from creation, the header, any section writer or the save all end here
                // as a message box, and WriteReport returns normally either way.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // wb is still null here only when the workbook constructor threw.
                if (wb != null)
                    wb.Close();
            }
        }

        /// <summary>
        /// Write each report section.
        /// </summary>
        private void WriteReportSections()
        {
            // Each writer variable is declared once, but a new instance is created for every
            // matching entry in the loop.
            XLRReportSection_LPOptions lpOptionsSection;
            XLRReportSection_XSLPOptions xslpOptionsSection;
            XLRReportSection_Purchases reportSectionPurchases;
            XLRReportSection_Sales reportSectionSales;
            XLRReportSection_Capacities reportSectionCapacities;
            XLRReportSection_ProcessLimits reportSectionLimits;
            XLRReportSection_Qualities reportSectionQualities;
            XLRReportSection_MaterialBalances reportMaterialBalances;
            XLRReportSection_UtilityBalances reportUtilityBalances;
            XLRReportSection_CapacityConstraints capacityConstraints;
            XLRReportSection_EqualityRows reportEqualityRows;
            XLRReportSection_ControlRows controlRows;
            XLRReportSection_RecursionBalances recursionBalances;
            XLRReportSection_SpecEquations specEquations;
            XLRReportSection_OtherEquations otherEquations;
            XLRReportSection_Variables_ActiveBound vActiveBounds;
            XLRReportSection_Variables_LargestChange vLargestChangeValues;
            XLRReportSection_Infeasible_Variables infeasibleVariables;
            XLRReportSection_Equations_LargestResiduals equationsLargestResiduals;
            XLRReportSection_Infeasible_Equations infeasibleEquations;
            XLRReportSection_Equations_LargestFeasSlacks eLargestFeasSlacks;
            XLRReportSection_Equations_LargestShadowPrices eLargestShadowPrices;

            // Walks the array in order and writes each entry into the shared workbook, so sections
            // appear in the order listed.
            for (int index = 0; index < reportSections.Length; index++)
            {
                // Casting any int to the enum succeeds, so unknown values reach the default case
                // instead of failing.
                switch ((XLRReportSections)reportSections[index])
                {
                    case XLRReportSections.LP_OPTIONS:
                        // Each writer receives the whole workbook, so where its data lands inside
                        // it is decided by the writer.
                        lpOptionsSection = new XLRReportSection_LPOptions();
                        lpOptionsSection.WriteSectionData(wb);
                        break;
                    
                    case XLRReportSections.XSLP_OPTIONS:
                        xslpOptionsSection = new XLRReportSection_XSLPOptions();
                        xslpOptionsSection.WriteSectionData(wb);
                        break;

                    case XLRReportSections.PURCHASES:
                        reportSectionPurchases = new XLRReportSection_Purchases();
                        reportSectionPurchases.WriteSectionData(wb);
                        break;

                    case XLRReportSections.SALES:
                        reportSectionSales = new XLRReportSection_Sales();
                        reportSectionSales.WriteSectionData(wb);
                        break;

                    case XLRReportSections.CAPACITIES:
                        reportSectionCapacities = new XLRReportSection_Capacities();
                        reportSectionCapacities.WriteSectionData(wb);
                        break;

                    case XLRReportSections.PROCESS_LIMITS:
                        reportSectionLimits = new XLRReportSection_ProcessLimits();
                        reportSectionLimits.WriteSectionData(wb);
                        break;

                    case XLRReportSections.QUALITIES:
                        reportSectionQualities = new XLRReportSection_Qualities();
                        reportSectionQualities.WriteSectionData(wb);
                        break;

                    case XLRReportSections.MATERIAL_BALANCES:
                        reportMaterialBalances = new XLRReportSection_MaterialBalances();
                        reportMaterialBalances.WriteSectionData(wb);
                        break;

                    case XLRReportSections.UTILITY_BALANCES:
                        reportUtilityBalances = new XLRReportSection_UtilityBalances();
                        reportUtilityBalances.WriteSectionData(wb);
                        break;

                    case XLRReportSections.CAPACITY_CONSTRAINTS:
                        capacityConstraints = new XLRReportSection_CapacityConstraints();
                        capacityConstraints.WriteSectionData(wb);
                        break;

                    case XLRReportSections.EQUALITY_ROWS:
                        reportEqualityRows = new XLRReportSection_EqualityRows();
                        reportEqualityRows.WriteSectionData(wb);
                        break;

                    case XLRReportSections.CONTROL_ROWS:
                        controlRows = new XLRReportSection_ControlRows();
                        controlRows.WriteSectionData(wb);
                        break;

                    case XLRReportSections.RECURSION_BALANCES:
                        recursionBalances = new XLRReportSection_RecursionBalances();
                        recursionBalances.WriteSectionData(wb);
                        break;

                    case XLRReportSections.SPEC_EQUATIONS:
                        specEquations = new XLRReportSection_SpecEquations();
                        specEquations.WriteSectionData(wb);
                        break;

                    case XLRReportSections.OTHER_EQUATIONS:
                        otherEquations = new XLRReportSection_OtherEquations();
                        otherEquations.WriteSectionData(wb);
                        break;

                    case XLRReportSections.VARIABLES_ACTIVE_BOUNDS:
                        vActiveBounds = new XLRReportSection_Variables_ActiveBound();
                        vActiveBounds.WriteSectionData(wb);
                        break;

                    case XLRReportSections.VARIABLES_LARGEST_CHANGE:
                        vLargestChangeValues = new XLRReportSection_Variables_LargestChange();
                        vLargestChangeValues.WriteSectionData(wb);
                        break;

                    case XLRReportSections.EQUATIONS_LARGEST_RESIDUALS:
                        equationsLargestResiduals = new XLRReportSection_Equations_LargestResiduals();
                        equationsLargestResiduals.WriteSectionData(wb);
                        break;

                    case XLRReportSections.EQUATIONS_LARGEST_FEASIBILITY_SLACKS:
                        eLargestFeasSlacks = new XLRReportSection_Equations_LargestFeasSlacks();
                        eLargestFeasSlacks.WriteSectionData(wb);
                        break;
                    
                    case XLRReportSections.EQUATIONS_LARGEST_SHADOW_PRICES:
                        eLargestShadowPrices = new XLRReportSection_Equations_LargestShadowPrices();
                        eLargestShadowPrices.WriteSectionData(wb);
                        break;

                    case XLRReportSections.INFEASIBLE_VARIABLES:
                        infeasibleVariables = new XLRReportSection_Infeasible_Variables();
                        infeasibleVariables.WriteSectionData(wb);
                        break;

                    case XLRReportSections.INFEASIBLE_EQUATIONS:
                        infeasibleEquations = new XLRReportSection_Infeasible_Equations();
                        infeasibleEquations.WriteSectionData(wb);
                        break;

                    // The -1 produced by name matching, and any number without a case, lands here
                    // and writes nothing.
                    default:
                        break;
                }
            }            
        }

        /// <summary>
        /// Set all sections.
        /// </summary>
        private void PopulateAllReportSections()
        {
            // The default set holds the twenty values from LP_OPTIONS (0) through
            // EQUATIONS_LARGEST_SHADOW_PRICES (19) in enum order; INFEASIBLE_VARIABLES and
            // INFEASIBLE_EQUATIONS are not among them.
            reportSections = new int[20];
            reportSections[0] = (int)XLRReportSections.LP_OPTIONS;
            reportSections[1] = (int)XLRReportSections.XSLP_OPTIONS;
            reportSections[2] = (int)XLRReportSections.PURCHASES;
            reportSections[3] = (int)XLRReportSections.SALES;
            reportSections[4] = (int)XLRReportSections.CAPACITIES;
            reportSections[5] = (int)XLRReportSections.PROCESS_LIMITS;
            reportSections[6] = (int)XLRReportSections.QUALITIES;
            reportSections[7] = (int)XLRReportSections.MATERIAL_BALANCES;
            reportSections[8] = (int)XLRReportSections.UTILITY_BALANCES;
            reportSections[9] = (int)XLRReportSections.CAPACITY_CONSTRAINTS;
            reportSections[10] = (int)XLRReportSections.EQUALITY_ROWS;
            reportSections[11] = (int)XLRReportSections.CONTROL_ROWS;
            reportSections[12] = (int)XLRReportSections.RECURSION_BALANCES;
            reportSections[13] = (int)XLRReportSections.SPEC_EQUATIONS;
            reportSections[14] = (int)XLRReportSections.OTHER_EQUATIONS;
            reportSections[15] = (int)XLRReportSections.VARIABLES_ACTIVE_BOUNDS;
            reportSections[16] = (int)XLRReportSections.VARIABLES_LARGEST_CHANGE;
            reportSections[17] = (int)XLRReportSections.EQUATIONS_LARGEST_RESIDUALS;
            reportSections[18] = (int)XLRReportSections.EQUATIONS_LARGEST_FEASIBILITY_SLACKS;
            reportSections[19] = (int)XLRReportSections.EQUATIONS_LARGEST_SHADOW_PRICES;
        }
    }
}
