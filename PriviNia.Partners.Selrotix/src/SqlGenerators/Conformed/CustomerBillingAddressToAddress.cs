/*
 * Maps a source customer's billing address and, separately, its shipping address onto conformed
 * address rows, with one definition class for each address kind. Both classes send five source
 * fields through TrimsTo into the matching address columns and mark each as part of the business
 * key. Address1, Address2, City, State and Zip together therefore decide which conformed address a
 * customer's address corresponds to. Country is not mapped by either class.
 */
using System.Linq;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Core;
using PriviNia.Core.SqlGenerator;
using SqlGenerator;

namespace PriviNia.Partners.Selrotix.SqlGenerators.Conformed
{
	/// <summary>
	/// Every key field uses NullValuesAreConsideredEqual, so a null on both sides, such as an empty
	/// Address2, is treated as equal rather than as a mismatch.
	/// </summary>
	public class CustomerBillingAddressToAddress : ViewpointAddressToConformedBase<PriviNia.Partners.Selrotix.Models.Customer>
	{
		public CustomerBillingAddressToAddress(int organizationId,AccountDbContext conformedContext = null ) : base(organizationId, conformedContext)
		{
		}

		public override void DefineObjectRelationship()
		{
			SourceField(s => s.BillingAddress_Address1).TrimsTo(address => address.Address1)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);

			SourceField(s => s.BillingAddress_Address2).TrimsTo(address => address.Address2)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(s => s.BillingAddress_City).TrimsTo(address => address.City)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(s => s.BillingAddress_State).TrimsTo(address => address.State)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(s => s.BillingAddress_ZipCode).TrimsTo(address => address.Zip)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
		}
	}	public class CustomerShippingAddressToAddress : ViewpointAddressToConformedBase<PriviNia.Partners.Selrotix.Models.Customer>
	{
		public CustomerShippingAddressToAddress(int organizationId,AccountDbContext conformedContext = null ) : base(organizationId, conformedContext)
		{
		}

		/// <summary>
		/// Uses the same five-field key as the billing mapping but reads the ShippingAddress_
		/// columns, so a customer whose billing and shipping values are identical yields the same
		/// key from both classes.
		/// </summary>
		public override void DefineObjectRelationship()
		{
			SourceField(customer => customer.ShippingAddress_Address1)
				.TrimsTo(address => address.Address1)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(customer => customer.ShippingAddress_Address2)
				.TrimsTo(address => address.Address2)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(customer => customer.ShippingAddress_City)
				.TrimsTo(address => address.City)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(customer => customer.ShippingAddress_State)
				.TrimsTo(address => address.State)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
			SourceField(customer => customer.ShippingAddress_ZipCode)
				.TrimsTo(address => address.Zip)
				.IsPartOfBusinessKey(EqualitySetting.NullValuesAreConsideredEqual, CaseSensitivitySetting.Normal);
		}
	}
}
