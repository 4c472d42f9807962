/*
 * Describes a contract item read from bJCCI together with its contract header in bJCCM.
 * SqlQuery(bool) builds the select, adding an optional contract filter, and maps each bJCCI column
 * onto a same-named property through its alias. The header's KeyID arrives in MasterContractKeyId,
 * and MasterContractSdbId is the nullable foreign key behind the MasterContract link.
 * CleanContract and CleanItemNumber are not selected; each one's attribute names the code property
 * it is paired with.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
    public class ContractItem : ViewpointBaseWithCompany
    {
        public string ContractCode { get; set; }
        [ViewpointTrimCode(nameof(ContractCode))]
        public string CleanContract { get; set; }
        public string ItemNumber { get; set; }
        [ViewpointTrimCode(nameof(ItemNumber))]
        public string CleanItemNumber { get; set; }
        public string Description { get; set; }
        public string Department { get; set; }
        public decimal OrigContractAmt { get; set; }
        public decimal OrigContractUnits { get; set; }
        public decimal OrigUnitPrice { get; set; }
        public decimal ContractAmt { get; set; }
        public decimal ContractUnits { get; set; }
        public decimal CurrentRetainageAmount { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal BilledAmt { get; set; }
        public decimal BilledUnits { get; set; }
        public decimal ReceivedAmt { get; set; }
        public string BillDescription { get; set; }
        public decimal BillOriginalUnits { get; set; }
        public decimal BillOriginalAmt { get; set; }
        public decimal BillCurrentUnits { get; set; }
        public decimal BillUnitPrice { get; set; }
        public decimal BillCurrentAmount { get; set; }
        public decimal RetainagePercentage { get; set; }
        public decimal MarkUpRate { get; set; }
        public string UniqueAttchId { get; set; }
        public System.DateTime StartMonth { get; set; }
        public string TaxCode { get; set; }
        public int? TaxGroup { get; set; }
        public string UnitOfMeasure { get; set; }
        public string Notes { get; set; }
        public string BillType { get; set; }
        public string BillGroup { get; set; }
        public string StandardItemRegion { get; set; }
        public string StandardItemCode { get; set; }

        [ForeignKey(nameof(MasterContractSdbId))]
        public MasterContract MasterContract { get; set; }
        /// <summary>
        /// Nullable, so the link to MasterContract is optional in the model, unlike the required
        /// Sdb keys of the change-order classes.
        /// </summary>
        public int? MasterContractSdbId { get; set; }
        [ViewpointWeakForeignEntity(typeof(MasterContract))]
        public int? MasterContractKeyId { get; set; }

        public static string SqlQuery(bool useContractSQL)
        {
            // Contracts with ContractStatus 0 are excluded whatever the flag is.
            string joins = "WHERE m.ContractStatus != 0 AND m.JCCo IN @Companies";
            if (useContractSQL)
            {
                // Example: with true the clause becomes WHERE m.ContractStatus != 0 AND m.JCCo IN
                // @Companies AND m.Contract IN @Contracts.
                joins += " AND m.Contract IN @Contracts";
            }
            // NOLOCK on both tables reads without taking shared locks, so rows being changed at
            // the same moment can be seen before they are committed. UniqueAttchID is cast to
            // nvarchar(max) so it reaches the string property as text. The WHERE clause is
            // appended right after the ON line, and the trailing whitespace in the literal keeps
            // the two apart.
            return @"
        SELECT i.[JCCo] Company
      ,i.[Contract] ContractCode
      ,i.[Item] ItemNumber
      ,i.[Description] Description
      ,i.[Department] Department
      ,i.[TaxGroup] TaxGroup
      ,i.[TaxCode] TaxCode
      ,i.[UM] UnitOfMeasure
      ,i.[SIRegion] StandardItemRegion
      ,i.[SICode] StandardItemCode
      ,i.[RetainPCT] RetainagePercentage
      ,i.[OrigContractAmt] OrigContractAmt
      ,i.[OrigContractUnits] OrigContractUnits
      ,i.[OrigUnitPrice] OrigUnitPrice
      ,i.[ContractAmt] ContractAmt
      ,i.[ContractUnits] ContractUnits
      ,i.[UnitPrice] UnitPrice
      ,i.[BilledAmt] BilledAmt
      ,i.[BilledUnits] BilledUnits
      ,i.[ReceivedAmt] ReceivedAmt
      ,i.[CurrentRetainAmt] CurrentRetainageAmount
      ,i.[BillType] BillType
      ,i.[BillGroup] BillGroup
      ,i.[BillDescription] BillDescription
      ,i.[BillOriginalUnits] BillOriginalUnits
      ,i.[BillOriginalAmt] BillOriginalAmt
      ,i.[BillCurrentUnits] BillCurrentUnits
      ,i.[BillCurrentAmt] BillCurrentAmount
      ,i.[BillUnitPrice] BillUnitPrice
      ,i.[Notes] Notes
      ,CAST(i.[UniqueAttchID] as nvarchar(max)) UniqueAttchId
      ,i.[StartMonth] StartMonth
      ,i.[MarkUpRate] MarkUpRate
      ,i.[KeyID] KeyId
      ,m.[KeyID]  MasterContractKeyId
        FROM [bJCCM] m (NOLOCK)
        INNER JOIN [bJCCI] i (NOLOCK)
        ON i.JCCo = m.JCCo AND i.Contract = m.Contract
         " + joins;
        }
    }
}
