/*
 * Pairs each field of a conformed ScaleTicket with its partner-side Models.ScaleTicket property
 * for the SeltaZa service relationship base. The constructor forwards its arguments unchanged. The
 * override first runs the base definitions, then registers twenty-eight source-to-target pairs,
 * each flagged with IsUsedInChangeCompare.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using System.Data.SqlClient;
using PriviNia.Core;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    /// <summary>
    /// The source is the conformed ScaleTicket from the core models, and the target is the partner
    /// Models.ScaleTicket.
    /// </summary>
    public class ConformedScaleTicketToScaleTicketSdb : SeltaZaServiceRelationshipBase<ScaleTicket, Models.ScaleTicket>
    {
        /// <summary>
        /// Has no fields of its own: all four arguments pass to the base, and confContext is null
        /// when it is omitted.
        /// </summary>
        public ConformedScaleTicketToScaleTicketSdb(int serviceId, int organizationId, SyncOptions options, AccountDbContext confContext = null) : base(serviceId, organizationId, options, confContext)
        {
        }

        public override void DefineObjectRelationship()
        {
            // The base definitions run before this class adds its pairs, so anything the base
            // registers is already in place before the first SourceField call below.
            base.DefineObjectRelationship();
            // The left lambda picks the conformed property and the right lambda picks the partner
            // property it is set equal to. Every following line repeats this same chain with a
            // different pair.
            this.SourceField(a => a.CustomerCode).IsEqualTo(b => b.Customer_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.JobNumber).IsEqualTo(b => b.Job_Number).IsUsedInChangeCompare();
            this.SourceField(a => a.PhaseCode).IsEqualTo(b => b.Phase_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.ItemCode).IsEqualTo(b => b.Item_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.TicketDate).IsEqualTo(b => b.Ticket_Date).IsUsedInChangeCompare();
            this.SourceField(a => a.Plant).IsEqualTo(b => b.Plant_Id).IsUsedInChangeCompare();
            this.SourceField(a => a.TruckCode).IsEqualTo(b => b.Truck_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.HaulerCode).IsEqualTo(b => b.Hauler_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.SellPrice).IsEqualTo(b => b.Sell_Price).IsUsedInChangeCompare();
            // The three weights map to target names ending in _Wt: NetWeight to Ticket_Net_Wt, and
            // the truck gross and tare weights to Truck_Gross_Wt and Truck_Tare_Wt.
            this.SourceField(a => a.NetWeight).IsEqualTo(b => b.Ticket_Net_Wt).IsUsedInChangeCompare();
            this.SourceField(a => a.TruckGrossWeight).IsEqualTo(b => b.Truck_Gross_Wt).IsUsedInChangeCompare();
            this.SourceField(a => a.TruckTareWeight).IsEqualTo(b => b.Truck_Tare_Wt).IsUsedInChangeCompare();
            this.SourceField(a => a.CostType).IsEqualTo(b => b.Cost_Type).IsUsedInChangeCompare();
            this.SourceField(a => a.Number).IsEqualTo(b => b.Ticket_Number).IsUsedInChangeCompare();
            this.SourceField(a => a.Area).IsEqualTo(b => b.Area).IsUsedInChangeCompare();
            this.SourceField(a => a.FreightCost).IsEqualTo(b => b.Freight_Cost).IsUsedInChangeCompare();
            this.SourceField(a => a.FreightHaulRate).IsEqualTo(b => b.Freight_Haul_Rate).IsUsedInChangeCompare();
            this.SourceField(a => a.FreightCharges).IsEqualTo(b => b.Freight_Charges).IsUsedInChangeCompare();
            this.SourceField(a => a.MiscCharges).IsEqualTo(b => b.Misc_Charges).IsUsedInChangeCompare();
            this.SourceField(a => a.SalesTaxCode).IsEqualTo(b => b.Sales_Tax_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.SalesTaxAmount).IsEqualTo(b => b.Sales_Tax_Amount).IsUsedInChangeCompare();
            this.SourceField(a => a.BatchCode).IsEqualTo(b => b.Batch_Code).IsUsedInChangeCompare();
            this.SourceField(a => a.PurchaseOrderNumber).IsEqualTo(b => b.Purchase_Order_No).IsUsedInChangeCompare();
            this.SourceField(a => a.Message).IsEqualTo(b => b.Message_Line).IsUsedInChangeCompare();
            this.SourceField(a => a.CashOnDemand).IsEqualTo(b => b.COD_Flag).IsUsedInChangeCompare();
            this.SourceField(a => a.Total).IsEqualTo(b => b.Ticket_Total).IsUsedInChangeCompare();
            this.SourceField(a => a.ToWarehouse).IsEqualTo(b => b.To_Warehouse).IsUsedInChangeCompare();
            this.SourceField(a => a.OrderNumber).IsEqualTo(b => b.Order_Number).IsUsedInChangeCompare();
        }
    }
}
