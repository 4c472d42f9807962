/*
 * Builds a JCCB material usage record from a conformed AP invoice line. The factory first
 * validates the line. It then opens a SqlConnection and resolves the job, phase and material to
 * target-system values through FindViewpointObject. Last, it copies quantity, cost and GL account
 * across.
 */
using System;
using System.Linq;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Extensions;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses
{
    public class JCCBRecord : VpRecord
    {
        public string Material { get; set; }
        public string JobNumber { get; set; }
        public int JobCompany { get; set; }
        public string PhaseNumber { get; set; }
        public int CostType { get; set; }
        public string OffsetAccount { get; set; }
        public string TransactionAccount { get; set; }
        public string Location { get; set; }
        public decimal Units { get; set; }
        public string UnitOfMeasure { get; set; }
        public decimal TotalCost { get; set; }

        /// <summary>
        /// Private, so instances come only from CreateFromConformedRecord. The base Id is the
        /// invoice's Id, read through invoiceLine.Invoice, and the source service id comes from the
        /// line.
        /// </summary>
        private JCCBRecord(int company, ApInvoiceLine invoiceLine) : base(company, ViewpointBillType.JCCB, invoiceLine.Invoice.Id, invoiceLine.OriginalSourceServiceId) { }

        public static JCCBRecord CreateFromConformedRecord(ApInvoiceLine invoiceLine, int company, int costType,
            string connectionString, System.Collections.Generic.IEnumerable<int> viewpopriviNiaiceIds)
        {
            if (invoiceLine == null)
            {
                throw new System.ArgumentNullException("invoiceLine", "Error creating Material Usage record: missing Invoice Line");
            }

            // The line's own Model comes first; the item's model is used only when the line has
            // none.
            var material = invoiceLine.Model ?? invoiceLine.Item?.Model;
            var record = new JCCBRecord(company, invoiceLine);

            var modelType = material?.ModelType;
            // A null material gives a null model type, so a missing material is also rejected at
            // this check.
            if (modelType != ModelType.Material)
            {
                throw new ArgumentOutOfRangeException("Error creating Material Usage record: " + $"Invalid LineType: '{modelType}'", "invoiceLine");
            }

            if (invoiceLine.CostCenter == null || string.IsNullOrWhiteSpace(invoiceLine.CostCenter.Number))
            {
                throw new System.ArgumentException("Error creating Material Usage record: Missing Job", "invoiceLine");
            }

            if (invoiceLine.CostCode == null || string.IsNullOrWhiteSpace(invoiceLine.CostCode.Number))
            {
                throw new System.ArgumentException("Error creating Material Usage record: Missing Phase", "invoiceLine");
            }

            if (material == null)
            {
                throw new System.ArgumentException("Error creating Material Usage record: Missing Material", "invoiceLine");
            }

            // Cost types must be 1 or higher; 0, the default of an unset int, is rejected.
            if (costType < 1)
            {
                throw new ArgumentOutOfRangeException(
                    $"Error creating Material Usage record: Invalid CostType: {costType}");
            }

            // Open up connection and look up proper values for several fields

            using (var conn = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                // Materializes the ids once so the three lookups below share one array; an array
                // that is already an int[] is reused as it is.
                var sids = viewpopriviNiaiceIds as int[] ?? viewpopriviNiaiceIds.ToArray();

                // A failed job lookup is not caught and goes up to the caller. JobCompany and
                // JobNumber come from the JCCo and Job of the matched row, so JobCompany can
                // differ from the record's Company.
                dynamic vpCostCenter = conn.FindViewpointObject(invoiceLine.CostCenter, sids);
                record.JobCompany = vpCostCenter.JCCo;
                record.JobNumber = vpCostCenter.Job;
                
                // Only the phase lookup has a fallback: when it throws ConformedRecordException,
                // the conformed cost code number is used directly.
                try
                {
                    dynamic vpCostCode = conn.FindViewpointObject(invoiceLine.CostCode, sids);
                    record.PhaseNumber = vpCostCode.Phase;
                }
                catch (ConformedRecordException)
                {
                    record.PhaseNumber = invoiceLine.CostCode?.Number;
                }

                if (material != null)
                {
                    dynamic vpMaterial = conn.FindViewpointObject(material, sids);
                    record.Material = vpMaterial.Material;
                }
            }

            // Units come from QuantityShipped and TotalCost from ExtendedPrice; OffsetAccount and
            // Location are not assigned here.
            record.UnitOfMeasure = invoiceLine.UnitOfMeasure;
            record.Units = invoiceLine.QuantityShipped;
            record.TotalCost = invoiceLine.ExtendedPrice;
            record.TransactionAccount = invoiceLine.GLAccount;

            record.CostType = costType;
            return record;
        }
    }
}
