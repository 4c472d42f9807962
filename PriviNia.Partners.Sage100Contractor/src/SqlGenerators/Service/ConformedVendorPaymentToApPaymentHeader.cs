/*
 * Maps conformed VendorPayment rows onto Sage 100 Contractor ApPaymentHeader records with Download
 * set to true. Inserts are limited to payments whose ApPayment row has no ServiceDbId yet.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedVendorPaymentToApPaymentHeader :
        Sage100ContractorServiceRelationship<VendorPayment, ApPaymentHeader>
    {
        public ConformedVendorPaymentToApPaymentHeader(int serviceId, int organizationId, SyncOptions syncOptions) : base(
            serviceId, organizationId, syncOptions)
        {
        }

        public override void DefineObjectRelationshipForInsertsOnly()
        {

            base.DefineObjectRelationshipForInsertsOnly();

            // The inner join drops payments that have no matching service-database ApPayment row,
            // and the filter then keeps only rows whose ServiceDbId is still null.
            var apPaymentsJoined = SdbTableFor<ApPayment>(SourceTable, SqlGenerator.FieldRelationships.Joins.JoinType.Inner);
            Where(apPaymentsJoined, li => li.ServiceDbId == null);
        }

        /// <summary>
        /// Does not call the base; it sets the same Download flag directly.
        /// </summary>
        public override void DefineObjectRelationship()
        {
            DestinationField(dest => dest.Download)
                .TransformsDirectlyTo(true);
        }
}
}
