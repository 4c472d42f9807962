/*
 * Reads job-cost cost code rows for a cache writer by running a single Dapper query over the base
 * class's open connection. The query covers the whole cost code table, or, when the reader holds a
 * CostCode with a non-blank CostCodeCostCode, only the row matching that code, job and extra. Each
 * row is mapped onto CostCode through the column aliases in SqlString. An empty Extra is replaced
 * by "-". The row is then turned into a JToken by serializing it with Newtonsoft.Json and parsing
 * the text back. The base class pulls these tokens through GetSage300Objects and the key names
 * through UniqueProperties.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Collections.Generic;
using System.Data.Odbc;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.cost_codes
{
    /// <summary>
    /// The choice of constructor decides the scope of the read. Without a CostCode the whole table
    /// is loaded. With one, filtering applies only if its CostCodeCostCode is non-blank; otherwise
    /// the full table is still read.
    /// </summary>
    public class CostCodeDataReader : CacheWriters.Sage300DataReaderBase
    {
        /// <summary>
        /// Acts as a filter, not a result. It is null after the first constructor. Its
        /// CostCodeCostCode picks the SQL shape in GetSqlString, and its CostCodeCostCode, Job and
        /// Extra become the query parameter values.
        /// </summary>
        private readonly CostCode _costCode;
        /// <summary>
        /// Leaves _costCode null, so GetSqlString gets null and returns the unfiltered SELECT, and
        /// all three parameter values are null.
        /// </summary>
        public CostCodeDataReader(Sage300SystemConfig systemConfig) : base(systemConfig)
        {
        }

        /// <summary>
        /// Stores the given CostCode as the lookup filter. A null argument behaves the same as the
        /// first constructor.
        /// </summary>
        public CostCodeDataReader(Sage300SystemConfig systemConfig, CostCode costCode) : base(systemConfig)
        {
            _costCode = costCode;
        }

        /// <summary>
        /// Key names handed to the base class for each yielded row. A new array is created on every
        /// access, and the order here is Job, Cost_Code, Extra.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new string[] { "Job", "Cost_Code", "Extra" };

        /// <summary>
        /// An iterator method: the connection is opened, and the query is run, only when
        /// enumeration begins, not when the method is called.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            // The connection stays open across the yields and is disposed once the loop completes
            // or the consumer disposes the enumerator early. Holding the enumeration open
            // therefore holds the connection.
            using (var conn = GetOpenConnection())
            {
                // The SQL uses positional ? markers in the order Cost_Code, job, extra. The
                // anonymous object lists CostCodeCostCode, Job and Extra in that same order, so a
                // reorder here or in GetSqlString would bind values to the wrong columns. The ?.
                // operators let a null _costCode pass null values instead of throwing. For
                // example, a filter of code "01-100", job "1000", extra "-" runs the WHERE clause
                // with those three values.
                var objects = conn.Query<CostCode>(GetSqlString(_costCode), new { CostCodeCostCode = _costCode?.CostCodeCostCode, Job = _costCode?.Job, Extra = _costCode?.Extra });
                // Dapper's Query buffers by default, so every matching row is read into memory
                // before the first one is yielded.
                foreach (var costCode in objects)
                {
                    // Only an exactly empty Extra is replaced; null or whitespace values pass
                    // through unchanged. For example, a row with Job "1000", Extra "" and
                    // Cost_Code "01-100" is yielded with Extra "-". The null check on the row
                    // guards the property access.
                    if (costCode != null && costCode.Extra == string.Empty)
                        costCode.Extra = "-";
                    // The mapped row is round-tripped through JSON text. The token's property
                    // names and value formats are therefore whatever Newtonsoft.Json produces for
                    // CostCode, not the SQL column names.
                    var jObject = JToken.Parse(JsonConvert.SerializeObject(costCode));
                    // Each row is yielded as soon as it is converted, so the consumer sees tokens
                    // one at a time even though the query result is already buffered.
                    yield return jObject;
                }
            }
        }
        /// <summary>
        /// The WHERE clause is added only when costCode has a non-blank CostCodeCostCode. A null
        /// costCode, or one whose code is null, empty or whitespace, gives the bare SELECT over the
        /// whole table even if Job and Extra are set. For example, a CostCode whose
        /// CostCodeCostCode is "01-100" yields SqlString, a line break and indentation, then WHERE
        /// Cost_Code=? AND job=? AND extra=?. The extra whitespace has no effect on the SQL.
        /// </summary>
        public static string GetSqlString(CostCode costCode = null) => $@"{SqlString} 
                {(string.IsNullOrWhiteSpace(costCode?.CostCodeCostCode) ? string.Empty: "WHERE Cost_Code=? AND job=? AND extra=?")}";

        /// <summary>
        /// Selects the listed columns from JCM_MASTER__COST_CODE and aliases each bracketed column
        /// to a name without underscores, for Dapper to match against CostCode members by name. For
        /// example, Cost_Code becomes CostCodeCostCode and Tax_on_JTD_Cost becomes TaxonJTDCost. A
        /// new column needs a CostCode member with the alias's name, or Dapper leaves its value
        /// unmapped. The text ends after FROM with no WHERE, ORDER BY or semicolon, so GetSqlString
        /// can append its filter, and the row order is left to the data source.
        /// </summary>
        public static string SqlString => @"SELECT [Job] [Job],
	                                            [Extra] [Extra],
	                                            [Cost_Code] [CostCodeCostCode],
	                                            [Description] [Description],
	                                            [Group_Cost_Code] [GroupCostCode],
	                                            [Status] [Status],
	                                            [Estimated_Start_Date] [EstimatedStartDate],
	                                            [Estimated_Comp_Date] [EstimatedCompDate],
	                                            [Revised_Start_Date] [RevisedStartDate],
	                                            [Revised_Comp_Date] [RevisedCompDate],
	                                            [Actual_Start_Date] [ActualStartDate],
	                                            [Actual_Complete_Date] [ActualCompleteDate],
	                                            [Last_Cost_Update] [LastCostUpdate],
	                                            [Use_Empl_Work_StateLocal] [UseEmplWorkStateLocal],
	                                            [Accumulate_As] [AccumulateAs],
	                                            [Cost_Unit_Description] [CostUnitDescription],
	                                            [Cost_Account] [CostAccount],
	                                            [Billing_Item_Memo] [BillingItemMemo],
	                                            [Bought_Out] [BoughtOut],
	                                            [Orig_Scheduled_Value] [OrigScheduledValue],
	                                            [Potential_CO_Schdld_Value_Chgs] [PotentialCOSchdldValueChgs],
	                                            [CO_Request_Schdld_Value_Chgs] [CORequestSchdldValueChgs],
	                                            [Verbal_Okay_Schdld_Value_Chgs] [VerbalOkaySchdldValueChgs],
	                                            [JTD_Aprvd_Schd_Value_Chgs] [JTDAprvdSchdValueChgs],
	                                            [Revised_Scheduled_Value] [RevisedScheduledValue],
	                                            [YTD_Aprvd_Schd_Value_Chgs] [YTDAprvdSchdValueChgs],
	                                            [QTD_Aprvd_Schd_Value_Chgs] [QTDAprvdSchdValueChgs],
	                                            [VELTEVEX_Aprvd_Schd_Value_Chgs] [VELTEVEXAprvdSchdValueChgs],
	                                            [LM_Aprvd_Schd_Value_Chgs] [LMAprvdSchdValueChgs],
	                                            [NM_Aprvd_Schd_Value_Chgs] [NMAprvdSchdValueChgs],
	                                            [Contract] [Contract],
	                                            [Item] [Item],
	                                            [Send_Cost_to_Billings] [SendCosttoBillings],
	                                            [Exempt_Status] [ExemptStatus],
	                                            [JTD_Work_Billed] [JTDWorkBilled],
	                                            [YTD_Work_Billed] [YTDWorkBilled],
	                                            [QTD_Work_Billed] [QTDWorkBilled],
	                                            [VELTEVEX_Work_Billed] [VELTEVEXWorkBilled],
	                                            [LM_Work_Billed] [LMWorkBilled],
	                                            [NM_Work_Billed] [NMWorkBilled],
	                                            [JTD_Retainage_Held] [JTDRetainageHeld],
	                                            [YTD_Retainage_Held] [YTDRetainageHeld],
	                                            [QTD_Retainage_Held] [QTDRetainageHeld],
	                                            [VELTEVEX_Retainage_Held] [VELTEVEXRetainageHeld],
	                                            [LM_Retainage_Held] [LMRetainageHeld],
	                                            [NM_Retainage_Held] [NMRetainageHeld],
	                                            [Original_Estimate] [OriginalEstimate],
	                                            [Pending_Estimate_Changes] [PendingEstimateChanges],
	                                            [JTD_Aprvd_Estimate_Chgs] [JTDAprvdEstimateChgs],
	                                            [Total_Estimate] [TotalEstimate],
	                                            [YTD_Aprvd_Estimate_Chgs] [YTDAprvdEstimateChgs],
	                                            [QTD_Aprvd_Estimate_Chgs] [QTDAprvdEstimateChgs],
	                                            [VELTEVEX_Aprvd_Estimate_Chgs] [VELTEVEXAprvdEstimateChgs],
	                                            [LM_Aprvd_Estimate_Chgs] [LMAprvdEstimateChgs],
	                                            [NM_Aprvd_Estimate_Chgs] [NMAprvdEstimateChgs],
	                                            [Original_Estimate_Units] [OriginalEstimateUnits],
	                                            [Pending_Est_Unit_Changes] [PendingEstUnitChanges],
	                                            [Approved_Est_Unit_Changes] [ApprovedEstUnitChanges],
	                                            [Total_Estimate_Units] [TotalEstimateUnits],
	                                            [Original_Commitment] [OriginalCommitment],
	                                            [Pending_Commitment_Changes] [PendingCommitmentChanges],
	                                            [Approved_Commitment_Changes] [ApprovedCommitmentChanges],
	                                            [Revised_Commitment] [RevisedCommitment],
	                                            [Commitment_Invoiced] [CommitmentInvoiced],
	                                            [JTD_Cost] [JTDCost],
	                                            [YTD_Cost] [YTDCost],
	                                            [QTD_Cost] [QTDCost],
	                                            [VELTEVEX_Cost] [VELTEVEXCost],
	                                            [LM_Cost] [LMCost],
	                                            [NM_Cost] [NMCost],
	                                            [WTD_Cost] [WTDCost],
	                                            [LW_Cost] [LWCost],
	                                            [Tax_on_JTD_Cost] [TaxonJTDCost],
	                                            [Tax_on_YTD_Cost] [TaxonYTDCost],
	                                            [Tax_on_QTD_Cost] [TaxonQTDCost],
	                                            [Tax_on_VELTEVEX_Cost] [TaxonVELTEVEXCost],
	                                            [Tax_on_LM_Cost] [TaxonLMCost],
	                                            [Tax_on_NM_Cost] [TaxonNMCost],
	                                            [Tax_on_WTD_Cost] [TaxonWTDCost],
	                                            [Tax_on_LW_Cost] [TaxonLWCost],
	                                            [JTD_Units] [JTDUnits],
	                                            [YTD_Units] [YTDUnits],
	                                            [QTD_Units] [QTDUnits],
	                                            [VELTEVEX_Units] [VELTEVEXUnits],
	                                            [LM_Units] [LMUnits],
	                                            [NM_Units] [NMUnits],
	                                            [WTD_Units] [WTDUnits],
	                                            [LW_Units] [LWUnits],
	                                            [JTD_Dollars_Paid] [JTDDollarsPaid],
	                                            [YTD_Dollars_Paid] [YTDDollarsPaid],
	                                            [QTD_Dollars_Paid] [QTDDollarsPaid],
	                                            [VELTEVEX_Dollars_Paid] [VELTEVEXDollarsPaid],
	                                            [LM_Dollars_Paid] [LMDollarsPaid],
	                                            [NM_Dollars_Paid] [NMDollarsPaid],
	                                            [WTD_Dollars_Paid] [WTDDollarsPaid],
	                                            [LW_Dollars_Paid] [LWDollarsPaid],
	                                            [Tax_on_JTD_Dollars_Paid] [TaxonJTDDollarsPaid],
	                                            [Tax_on_YTD_Dollars_Paid] [TaxonYTDDollarsPaid],
	                                            [Tax_on_QTD_Dollars_Paid] [TaxonQTDDollarsPaid],
	                                            [Tax_on_VELTEVEX_Dollars_Paid] [TaxonVELTEVEXDollarsPaid],
	                                            [Tax_on_LM_Dollars_Paid] [TaxonLMDollarsPaid],
	                                            [Tax_on_NM_Dollars_Paid] [TaxonNMDollarsPaid],
	                                            [Tax_on_WTD_Dollars_Pd] [TaxonWTDDollarsPd],
	                                            [Tax_on_LW_Dollars_Paid] [TaxonLWDollarsPaid],
	                                            [Total_Labor_Estimate] [TotalLaborEstimate],
	                                            [Total_Labor_Units_Est] [TotalLaborUnitsEst],
	                                            [Total_Material_Estimate] [TotalMaterialEstimate],
	                                            [Total_Subcontract_Est] [TotalSubcontractEst],
	                                            [Total_Equipment_Estimate] [TotalEquipmentEstimate],
	                                            [Total_Equipment_Units_Est] [TotalEquipmentUnitsEst],
	                                            [Total_Overhead_Est] [TotalOverheadEst],
	                                            [Total_Other_Estimate] [TotalOtherEstimate],
	                                            [Total_Labor_Commitment] [TotalLaborCommitment],
	                                            [Total_Material_Commitment] [TotalMaterialCommitment],
	                                            [Total_Sub_Commitment] [TotalSubCommitment],
	                                            [Total_Equipment_Commitment] [TotalEquipmentCommitment],
	                                            [Total_Overhead_Commitment] [TotalOverheadCommitment],
	                                            [Total_Other_Commitment] [TotalOtherCommitment],
	                                            [Commitment_Invoiced__Labor] [CommitmentInvoicedLabor],
	                                            [Commitment_Invoiced__Material] [CommitmentInvoicedMaterial],
	                                            [Commitment_Invoiced__Sub] [CommitmentInvoicedSub],
	                                            [Commitment_Invoiced__Equipment] [CommitmentInvoicedEquipment],
	                                            [Commitment_Invoiced__Overhead] [CommitmentInvoicedOverhead],
	                                            [Commitment_Invoiced__Other] [CommitmentInvoicedOther],
	                                            [JTD_Labor_Cost] [JTDLaborCost],
	                                            [JTD_Labor_Units] [JTDLaborUnits],
	                                            [JTD_Material_Cost] [JTDMaterialCost],
	                                            [JTD_Subcontract_Cost] [JTDSubcontractCost],
	                                            [JTD_Equipment_Cost] [JTDEquipmentCost],
	                                            [JTD_Equipment_Units] [JTDEquipmentUnits],
	                                            [JTD_Overhead_Cost] [JTDOverheadCost],
	                                            [JTD_Other_Cost] [JTDOtherCost],
	                                            [VELTEVEX_Labor_Cost] [VELTEVEXLaborCost],
	                                            [VELTEVEX_Labor_Units] [VELTEVEXLaborUnits],
	                                            [VELTEVEX_Material_Cost] [VELTEVEXMaterialCost],
	                                            [VELTEVEX_Subcontract_Cost] [VELTEVEXSubcontractCost],
	                                            [VELTEVEX_Equipment_Cost] [VELTEVEXEquipmentCost],
	                                            [VELTEVEX_Equipment_Units] [VELTEVEXEquipmentUnits],
	                                            [VELTEVEX_Overhead_Cost] [VELTEVEXOverheadCost],
	                                            [VELTEVEX_Other_Cost] [VELTEVEXOtherCost],
	                                            [LM_Labor_Cost] [LMLaborCost],
	                                            [LM_Labor_Units] [LMLaborUnits],
	                                            [LM_Material_Cost] [LMMaterialCost],
	                                            [LM_Subcontract_Cost] [LMSubcontractCost],
	                                            [LM_Equipment_Cost] [LMEquipmentCost],
	                                            [LM_Equipment_Units] [LMEquipmentUnits],
	                                            [LM_Overhead_Cost] [LMOverheadCost],
	                                            [LM_Other_Cost] [LMOtherCost],
	                                            [NM_Labor_Cost] [NMLaborCost],
	                                            [NM_Labor_Units] [NMLaborUnits],
	                                            [NM_Material_Cost] [NMMaterialCost],
	                                            [NM_Subcontract_Cost] [NMSubcontractCost],
	                                            [NM_Equipment_Cost] [NMEquipmentCost],
	                                            [NM_Equipment_Units] [NMEquipmentUnits],
	                                            [NM_Overhead_Cost] [NMOverheadCost],
	                                            [NM_Other_Cost] [NMOtherCost],
	                                            [WTD_Labor_Cost] [WTDLaborCost],
	                                            [WTD_Labor_Units] [WTDLaborUnits],
	                                            [WTD_Equipment_Cost] [WTDEquipmentCost],
	                                            [WTD_Equipment_Units] [WTDEquipmentUnits],
	                                            [JTD_Labor_Dollars_Paid] [JTDLaborDollarsPaid],
	                                            [JTD_Mat_Dollars_Paid] [JTDMatDollarsPaid],
	                                            [JTD_Sub_Dollars_Paid] [JTDSubDollarsPaid],
	                                            [JTD_Equipment_Dollars_Paid] [JTDEquipmentDollarsPaid],
	                                            [JTD_Overhead_Dollars_Paid] [JTDOverheadDollarsPaid],
	                                            [JTD_Other_Dollars_Paid] [JTDOtherDollarsPaid],
	                                            [Percent_Complete] [PercentComplete],
	                                            [Date_Pct_Complete_Entered] [DatePctCompleteEntered],
	                                            [Previous_Percent_Complete] [PreviousPercentComplete],
	                                            [Production_Unit_Desc] [ProductionUnitDesc],
	                                            [Orig_Production_Units_Est] [OrigProductionUnitsEst],
	                                            [Pndng_Prodctn_Unit_Chgs] [PndngProdctnUnitChgs],
	                                            [Apprvd_Prodctn_Unit_Chgs] [ApprvdProdctnUnitChgs],
	                                            [Revised_Prodctn_Units_Est] [RevisedProdctnUnitsEst],
	                                            [JTD_Production_Units] [JTDProductionUnits],
	                                            [YTD_Production_Units] [YTDProductionUnits],
	                                            [QTD_Production_Units] [QTDProductionUnits],
	                                            [VELTEVEX_Production_Units] [VELTEVEXProductionUnits],
	                                            [LM_Production_Units] [LMProductionUnits],
	                                            [NM_Production_Units] [NMProductionUnits],
	                                            [WTD_Production_Units] [WTDProductionUnits],
	                                            [LW_Production_Units] [LWProductionUnits],
	                                            [Last_Reported_Prdctn_Unts] [LastReportedPrdctnUnts],
	                                            [Date_Last_Rptd_Prdctn_Uts] [DateLastRptdPrdctnUts],
	                                            [Stored_Material] [StoredMaterial],
	                                            [Cost_At_Comp] [CostAtComp],
	                                            [Cost_To_Comp] [CostToComp],
	                                            [Lab_Hrs_To_Comp] [LabHrsToComp],
	                                            [Msc_CC_Amt_5] [MscCCAmt5],
	                                            [Msc_CC_Amt_6] [MscCCAmt6],
	                                            [Msc_Cat_Amt_1] [MscCatAmt1],
	                                            [Msc_Cat_Amt_2] [MscCatAmt2],
	                                            [Msc_Cat_Amt_3] [MscCatAmt3],
	                                            [Msc_Cat_Amt_4] [MscCatAmt4],
	                                            [Custom_Total_1_Total] [CustomTotal1Total],
	                                            [Custom_Total_2_Total] [CustomTotal2Total],
	                                            [Custom_Total_3_Total] [CustomTotal3Total],
	                                            [Custom_Total_4_Total] [CustomTotal4Total],
	                                            [Custom_Total_5_Total] [CustomTotal5Total],
	                                            [Custom_Total_6_Total] [CustomTotal6Total],
	                                            [Operator_Stamp] [OperatorStamp],
	                                            [Date_Stamp] [DateStamp],
	                                            [Time_Stamp] [TimeStamp],
	                                            [Cost_Code_Notes] [CostCodeNotes],
	                                            [Cost_Code_File_Links] [CostCodeFileLinks]
	                                            FROM [JCM_MASTER__COST_CODE]";
    }
}
