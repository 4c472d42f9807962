/*
 * Builds an inventory PO line. It fills the GL account from bspINGlacctDflt through
 * GlAccountGetter, then, only if the line has no ECM, reads the material's LastECM at the line's
 * location from bINMT.
 */
using System;
using System.Data.SqlClient;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.PoBatchEntryActionHandler.LineItemTypes
{
    public partial class Inventory
    {
        /// <summary>
        /// Fills the line's GL account from the location and material (bspINGlacctDflt) and, when
        /// the line has none, its ECM from the material's last ECM at the location (bINMT).
        /// </summary>
        public PurchaseOrderEntryLineItem GetPurchaseOrderLineItem(PurchaseOrderEntry purchaseOrder, PurchaseOrderEntryLineItem poEntryLineItem, SqlConnection conn, SqlTransaction trans)
        {
            // A null IN company on the line falls back to the PO header company; the same value
            // feeds both the procedure and the bINMT query.
            var inCo = poEntryLineItem.InCo ?? purchaseOrder.Co;
            var parameters = new
            {
                inCo,
                location = poEntryLineItem.Loc,
                material = poEntryLineItem.Material,
                matlGroup = poEntryLineItem.MatlGroup,
                glType = "N"
            };

            poEntryLineItem.GlAcct = GlAccountGetter.Get("bspINGlacctDflt", new DynamicParameters(parameters), conn, trans);

            // A null, empty or whitespace ECM counts as missing, and an ECM already on the line is
            // kept. If no bINMT row matches, OrigEcm becomes null.
            if (string.IsNullOrWhiteSpace(poEntryLineItem.OrigEcm))
            {
                poEntryLineItem.OrigEcm = conn.ExecuteScalar<string>(@"SELECT LastECM
                        FROM bINMT
                        WHERE INCo = @inCo
                        AND Loc = @location
                        AND MatlGroup = @matlGroup
                        AND Material = @material",
                    new { inCo, location = poEntryLineItem.Loc, matlGroup = poEntryLineItem.MatlGroup, material = poEntryLineItem.Material }, trans);
            }

            return poEntryLineItem;
        }
    }
}
