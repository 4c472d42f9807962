/*
 * Maps conformed customer payments onto Sage 100 Contractor AR payment header rows. For inserts,
 * it left-joins the service-side ArPayment table and keeps only source rows whose joined
 * ServiceDbId is null. The general relationship sets Download to true.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System.Linq.Expressions;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
    public class ConformedCustPaymentToArPaymentHeader : Sage100ContractorServiceRelationship<CustomerPayment, ArPaymentHeader>
    {
        public ConformedCustPaymentToArPaymentHeader(int serviceId, int organizationId, SyncOptions syncOptions)
            : base(serviceId, organizationId, syncOptions)
        { }

        public override void DefineObjectRelationshipForInsertsOnly()
        {
            base.DefineObjectRelationshipForInsertsOnly();

            var arPayment = SdbTableFor<ArPayment>(SourceTable, JoinType.Left);
            // With the left join, a null ServiceDbId covers both payments with no ArPayment row
            // and payments whose row has no service id yet. Either kind is still eligible for
            // insert.
            Where(arPayment, li => li.ServiceDbId == null);
        }

        public override void DefineObjectRelationship()
        {
            DestinationField(dest => dest.Download, false)
                .TransformsDirectlyTo(true);
        }

    }
}
