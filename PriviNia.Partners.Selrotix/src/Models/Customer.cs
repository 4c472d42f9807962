/*
 * Customer record whose QueryString builds the SQL that reads customers from bARCM, renaming each
 * column to the name of the value it fills and turning Y/N flags into 1/0. CompanyString names
 * CustGroup, the same column that the optional WHERE clause filters on.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Selrotix.Models
{
	public class Customer : BusinessBuddy
	{
		/// <summary>
		/// Stored as one fixed char and required, so an empty or longer value fails validation.
		/// </summary>
		[MaxLength(1)]
		[Column(TypeName = "char")]
		[Required]
		public string Status { get; set; }

		public int? ReceivablesType { get; set; }
		public string MiscDistCode { get; set; }

		[MaxLength(1)]
		[Column(TypeName = "char")]
		[Required]
		public string FinanceChargeType { get; set; }
		public decimal FinanceChagePercent { get; set; }
		public bool FinanceChargeExcludeContractInvs { get; set; }
		public decimal CreditLimit { get; set; }
		public decimal MarkupDiscountRate { get; set; }
		public bool CreateMiscDistribsOnInvoice { get; set; }
		public bool CreateMiscDistribsOnPayment { get; set; }
		public string CustomerNotes { get; set; }


		/// <summary>
		/// Each CASE turns 'Y' into 1 and anything else, NULL included, into 0, so a flag comes out
		/// false unless its source is exactly 'Y'.
		/// </summary>
		public static string QueryString(bool includeWhereClause = true)
		{
			// Aliases such as BillingAddress_City and ShippingAddress_City end in Address property
			// names. Phone and Fax are read once per prefix, so both addresses get the same
			// numbers. Each alias must match its property name exactly as spelled.
			string query = @"SELECT CustGroup [Group]
,Customer [Code]
,Name [Name]
,Contact [ContactName]
,BillAddress [BillingAddress_Address1]
,BillAddress2 [BillingAddress_Address2]
,BillCity [BillingAddress_City]
,BillState [BillingAddress_State]
,BillZip [BillingAddress_ZipCode]
,Phone [BillingAddress_Phone]
,Fax [BillingAddress_Fax]
,BillCountry [BillingAddress_Country]
,Address [ShippingAddress_Address1]
,Address2 [ShippingAddress_Address2]
,City [ShippingAddress_City]
,State [ShippingAddress_State]
,Zip [ShippingAddress_ZipCode]
,Phone [ShippingAddress_Phone]
,Fax [ShippingAddress_Fax]
,Country [ShippingAddress_Country]
,URL [URL]
,EMail [ContactEmail]
,PayTerms [PaymentTerms]
,TaxCode [TaxCode]
, CASE WHEN TempYN = 'Y' THEN 1 ELSE 0 END [IsTemporary]
, CASE WHEN SelPurge = 'Y' THEN 1 ELSE 0 END [DontPurge]
,Status [Status]
,RecType [ReceivablesType]
,MiscDistCode [MiscDistCode]
,FCType [FinanceChargeType]
,FCPct [FinanceChagePercent]
, CASE WHEN ExclContFromFC = 'Y' THEN 1 ELSE 0 END [FinanceChargeExcludeContractInvs]
,MarkupDiscPct [MarkupDiscountRate]
, CASE WHEN MiscOnInv = 'Y' THEN 1 ELSE 0 END [CreateMiscDistribsOnInvoice]
, CASE WHEN MiscOnPay = 'Y' THEN 1 ELSE 0 END [CreateMiscDistribsOnPayment]
,Notes [CustomerNotes]
,KeyID [KeyId]
                FROM bARCM ";

			// The caller must bind CustomerGroups; without the clause every row of bARCM is
			// returned.
			if (includeWhereClause)
				query += @" WHERE CustGroup IN @CustomerGroups";

			return query;
		}

		public static string CompanyString()
		{
			return @"CustGroup";
		}
	}
}
