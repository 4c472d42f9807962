/*
 * Maps a conformed Customer onto the service Client through three definition methods: one for
 * inserts only, one for updates only, and one shared by both. The shared method pairs name,
 * billing and shipping address, payment terms and notes. The insert path also fixes the client
 * status, fills ShortName and binds the salesperson from an Employee join. The update path builds
 * the same join, but it falls back to the client's current salesperson values through
 * DestinationTable.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using System;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedCustomerToClient : Sage100ContractorServiceRelationship<Customer, Models.Client>
	{
        public ConformedCustomerToClient(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions) { }
        public override void DefineObjectRelationshipForInsertsOnly()
		{
			base.DefineObjectRelationshipForInsertsOnly();
			// ClientStatusRef is forced to 1 only on insert, so updates leave the status as it is.
			DestinationField(src => src.ClientStatusRef, false).TransformsDirectlyTo(1);
		    // ShortName uses InternalName and falls back to Name when InternalName is null. It is
		    // set only on insert and is not marked for change compare.
		    SourceField(a => a.InternalName ?? a.Name).IsEqualTo(b => b.ShortName);

		    // The sales rep is matched by SalesRep_Id within the same organization.
		    var Employees = LeftJoin<Employee>()
		        .On<Customer>(SourceTable, (employee, customerConformed) => 
                    customerConformed.SalesRep_Id == employee.Id && 
                    customerConformed.Organization_Id == employee.Organization_Id);

		    var SdbEmployees = SdbTableFor<Models.Employee>(Employees);

            SourceField(SdbEmployees, y=>
                y.Id)
                .IsEqualTo(client=>
                    client.SalespersonRef)
                .IsUsedInChangeCompare();

            // Both the employee's Id and its ServiceDbId are written, into SalespersonRef and
            // SalespersonRef_ServiceId.
            SourceField(SdbEmployees, y=>
                    y.ServiceDbId)
                .IsEqualTo(client=>
                    client.SalespersonRef_ServiceId)
                .IsUsedInChangeCompare();
		}

		public override void DefineObjectRelationshipForUpdatesOnly()
		{
            base.DefineObjectRelationshipForUpdatesOnly();
		    var Employees = LeftJoin<Employee>()
		        .On<Customer>(SourceTable, (employee, customerConformed) =>
		            customerConformed.SalesRep_Id == employee.Id &&
		            customerConformed.Organization_Id == employee.Organization_Id);

		    var SdbEmployees = SdbTableFor<Models.Employee>(Employees);

            // On update, when no service employee is matched, sdbEmp.Id is null and the ?? keeps
            // the client's existing SalespersonRef rather than blanking it.
            SourceField(SdbEmployees, DestinationTable, (sdbEmp, client) =>
                    sdbEmp.Id ?? client.SalespersonRef)
		        .IsEqualTo(client=>
                    client.SalespersonRef)
		        .IsUsedInChangeCompare();

            SourceField(SdbEmployees, DestinationTable, (sdbEmp, client) =>
			        sdbEmp.ServiceDbId.ToString() ?? client.SalespersonRef_ServiceId.ToString())
		        .IsEqualTo(client=>
                    client.SalespersonRef_ServiceId)
		        .IsUsedInChangeCompare();

        }

        public override void DefineObjectRelationship()
		{
			base.DefineObjectRelationship();

			SourceField(a => a.Name)
				.IsEqualTo(b=>b.Name)
				.IsUsedInChangeCompare();

			SourceField(a => a.BillingAddress1)
				.IsEqualTo(b => b.BillingAddr1)
				.IsUsedInChangeCompare();

			SourceField(a => a.BillingAddress2)
				.IsEqualTo(b => b.BillingAddr2)
				.IsUsedInChangeCompare();

			SourceField(a => a.BillingCity)
				.IsEqualTo(b => b.BillingCity)
				.IsUsedInChangeCompare();

			// State is upper-cased before comparison, so a conformed "ca" is compared as "CA"
			// against BillingState. Shipping state below works the same way.
			SourceField(a => a.BillingState.ToUpper())
				.IsEqualTo(b => b.BillingState)
				.IsUsedInChangeCompare();

			SourceField(a => a.BillingZip)
				.IsEqualTo(b => b.BillingPostalCode)
				.IsUsedInChangeCompare();

			SourceField(a => a.ShippingAddress1)
				.IsEqualTo(b => b.ShippingAddr1)
				.IsUsedInChangeCompare();

			SourceField(a => a.ShippingAddress2)
				.IsEqualTo(b => b.ShippingAddr2)
				.IsUsedInChangeCompare();

			SourceField(a => a.ShippingCity)
				.IsEqualTo(b => b.ShippingCity)
				.IsUsedInChangeCompare();

			SourceField(a =>a.ShippingState.ToUpper())
				.IsEqualTo(b => b.ShippingState)
				.IsUsedInChangeCompare();

			SourceField(a => a.ShippingZip)
				.IsEqualTo(b => b.ShippingPostalCode)
				.IsUsedInChangeCompare();

			// PaymentTerms maps to the client's DueTerm, and below, Notes maps to Memo.
			SourceField(a => a.PaymentTerms)
				.IsEqualTo(b => b.DueTerm)
				.IsUsedInChangeCompare();

			SourceField(a => a.Notes)
				.IsEqualTo(b => b.Memo)
				.IsUsedInChangeCompare();
		}
	}
}
