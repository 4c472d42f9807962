/*
 * Builds an equipment-usage record of the EMBF bill type from a conformed AP invoice line. The
 * static factory is the only way to create one. It rejects a null line or a line whose item is not
 * a Tool, then copies account, unit of measure, price and quantity onto the record. When a list of
 * ids is supplied, it opens one SQL connection and resolves the job, phase and equipment codes
 * through FindViewpointObject. Without that list, those fields keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Extensions;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses
{
    public class EMBFRecord : VpRecord
    {
        public string Revenuecode { get; set; }
        public int Employee { get; set; }
        public int? JCCostType { get; set; }
        public char EMTransType { get; set; }
        public int EMCostType { get; set; }
        public decimal RevenueRate { get; set; }
        public decimal RevenueDollars { get; set; }
        public double PreviousOdometer { get; set; }
        public string TimeUnitOfMeasure { get; set; }
        public string UnitOfMeasure { get; set; }
        public string RevUsedOnEquip { get; set; }
        public int ComponentTypeCode { get; set; }
        public string Component { get; set; }
        public string WorkOrder { get; set; }
        public int WorkOrderItem { get; set; }
        public string CostCode { get; set; }
        public decimal RevenueWorkUnits { get; set; }
        public decimal CurrentHours { get; set; }
        public decimal PreviousHours { get; set; }
        public string Equipment { get; set; }
        public string JobNumber { get; set; }
        public int JobCompany { get; set; }
        public string PhaseNumber { get; set; }
        public int PhaseGroup { get; set; }
        public string Description { get; set; }
        public string ActualDate { get; set; }
        public string OffsetAccount { get; set; }
        public decimal RevenueTimeUnits { get; set; }
        public decimal CurrentOdometer { get; set; }

        /// <summary>
        /// The base receives the company, the EMBF bill type, the invoice id and the source service
        /// id; invoiceLine.Invoice is dereferenced here, so a line without an invoice throws before
        /// any field is set.
        /// </summary>
        private EMBFRecord(ApInvoiceLine invoiceLine, int company) : base(company, ViewpointBillType.EMBF, invoiceLine.Invoice.Id, invoiceLine.OriginalSourceServiceId)
        {
        }

        /// <summary>
        /// The organization argument is not read here, and costType is copied as given, so a null
        /// cost type leaves JCCostType null.
        /// </summary>
        public static EMBFRecord CreateFromConformedRecord(ApInvoiceLine line, int company, int? costType, Organization organization, string connectionString, IEnumerable<int> viewpopriviNiaiceIds)
        {
            if (line == null)
                throw new ArgumentNullException(nameof(line),
                    "Error converting Ap Invoice Line to Equipment Usage record: Invoice Line is null. Don't be silly.");
            var retRecord = new EMBFRecord(line, company);

            // The null-conditional chain turns a missing Item or Model into null, and null is not
            // Tool, so such lines fail the check below as well.
            ModelType? lineType = line.Item?.Model?.ModelType;
            if (lineType != ModelType.Tool)
            {
                throw new ArgumentOutOfRangeException(
                    "Error converting Ap Invoice Line to Equipment Usage record: " +
                    $"Invalid Line Type: '{lineType}'");
            }

            retRecord.OffsetAccount = line.GLAccount;
            retRecord.UnitOfMeasure = line.UnitOfMeasure;
            // Time unit of measure always mirrors the line's unit of measure; no separate time
            // unit is taken from the line.
            retRecord.TimeUnitOfMeasure = retRecord.UnitOfMeasure;
            retRecord.RevenueRate = line.UnitPrice;
            retRecord.RevenueDollars = line.ExtendedPrice;
            // Quantity shipped becomes the revenue time units, while RevenueWorkUnits, hours and
            // odometer fields keep their defaults.
            retRecord.RevenueTimeUnits = line.QuantityShipped;
            retRecord.JCCostType = costType;

            // With no id list, no connection is opened, and JobNumber, PhaseNumber and Equipment
            // stay null while JobCompany and PhaseGroup stay 0.
            if (viewpopriviNiaiceIds != null)
            {
                // An existing IList is reused as is, so the sequence is enumerated at most once
                // more when it has to be copied.
                IList<int> vpIdList = viewpopriviNiaiceIds as IList<int> ?? viewpopriviNiaiceIds.ToList();
                using (var conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    if (line.CostCenter != null)
                    {
                        // Unlike the phase lookup below, a failing job lookup is not caught, so
                        // any exception ends the whole conversion.
                        var job = conn.FindViewpointObject(line.CostCenter, vpIdList);
                        retRecord.JobCompany = job.JCCo;
                        retRecord.JobNumber = job.Job;
                    }
                    if (line.CostCode != null)
                    {
                        try
                        {
                            var phase = conn.FindViewpointObject(line.CostCode, vpIdList);
                            retRecord.PhaseNumber = phase.Phase;
                            retRecord.PhaseGroup = phase.PhaseGroup;
                        }
                        catch (ConformedRecordException)
                        {
                            // if we couldn't find a phase with this code, see if a phase already exists with that number
                            retRecord.PhaseNumber = line.CostCode.Number;
                        }
                    }
                    if (line.Item != null)
                    {
                        // Item is already known to be non-null here because the Tool check above
                        // requires it.
                        var item = conn.FindViewpointObject(line.Item, "EMEM", vpIdList);
                        retRecord.Equipment = item.Equipment;
                    }
                }
            }

            return retRecord;
        }
    }
}
