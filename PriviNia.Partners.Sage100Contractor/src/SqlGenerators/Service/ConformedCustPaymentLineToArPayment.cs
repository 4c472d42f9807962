/*
 * Maps conformed customer payment line items onto Sage 100 Contractor AR payment rows. Each line
 * is tied through its parent payment to a Sage payment header, through the customer to a Sage
 * client, and to a Sage AR invoice and ledger accounts. The header, customer and invoice joins are
 * inner joins, while the chart-of-account lookups are left joins. Every mapped field is flagged
 * for change comparison, and the Sage payment type is picked by a CASE over the conformed payment
 * type.
 */
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.Sage100Contractor.Models;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using static PriviNia.Partners.Sage100Contractor.Models.ArPayment;
using ArInvoice = PriviNia.Core.ConformedDbModels.ArInvoice;

namespace PriviNia.Partners.Sage100Contractor.SqlGenerators.Service
{
	public class ConformedCustPaymentLineToArPayment : Sage100ContractorServiceRelationship <CustomerPaymentLineItem, ArPayment>
	{
		public ConformedCustPaymentLineToArPayment (int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions)
		{
		}

		public override void DefineObjectRelationship ()
		{
			// Runs the base class's definitions before the joins and fields below are added.
			base.DefineObjectRelationship ();

			// This payment join is limited to the current organization and feeds only the payment
			// header lookup.
			TableJoinWithPredicate<CustomerPayment, CustomerPaymentLineItem> customerPaymentJoinedWithline =
				InnerJoin<CustomerPayment> ()
				.On<CustomerPaymentLineItem> (SourceTable, (customerPmt, customerPmtLineItem)
					=> customerPmt.Id == customerPmtLineItem.CustomerPayment_Id
					&& customerPmt.Organization_Id == this.OrganizationId);



			// JoinType.Inner is passed here, unlike the default used for the ledger tables further
			// down.
			ITable<ArPaymentHeader> arPaymentHeader =
				SdbTableFor<ArPaymentHeader>(customerPaymentJoinedWithline, JoinType.Inner);

			SourceField(arPaymentHeader,
				pmts => pmts.ServiceDbId)
				.IsEqualTo (paymentLine => paymentLine.ArPaymentHeaderSbdId)
				.IsUsedInChangeCompare();

			// A second payment join with no organization test; the client, note, number, date,
			// description and payment type mappings all read from it.
			TableJoinWithPredicate<CustomerPayment, CustomerPaymentLineItem> customerPaymentJoinedWithLineItem =
				InnerJoin<CustomerPayment> ()
				.On<CustomerPaymentLineItem> (SourceTable, (custpay, custline)
					=> custline.CustomerPayment_Id == custpay.Id);

			// The customer is reached through the payment, not the line, because the line holds no
			// customer reference.
			TableJoinWithPredicate<Customer, CustomerPayment> customerJoinedWithCustPay =
				InnerJoin<Customer> ()
				.On<CustomerPayment> (customerPaymentJoinedWithLineItem, (cust, custPmt)
					=> custPmt.Customer_Id == cust.Id);

			ITable<Client> clientTable =
				SdbTableFor<Client>(customerJoinedWithCustPay);

			SourceField (clientTable,
				x => x.ServiceDbId)
				.IsEqualTo (b => b.ClientSdbId)
				.IsUsedInChangeCompare();

			SourceField (customerPaymentJoinedWithLineItem,
				x => x.Note)
				.IsEqualTo (b => b.Note)
				.IsUsedInChangeCompare();

			TableJoinWithPredicate<ArInvoice, CustomerPaymentLineItem> arInvoiceJoinedWithLine =
				InnerJoin<ArInvoice> ()
				.On<CustomerPaymentLineItem> (SourceTable, (arInvoice, custline)
					=> custline.ArInvoice_Id == arInvoice.Id);

			// The Sage invoice table supplies both ArInvoiceSdbId and ArInvoiceRecNum below.
			ITable<Models.ArInvoice> arInvoiceTable =
				SdbTableFor<Models.ArInvoice> (arInvoiceJoinedWithLine, JoinType.Inner);

			// A left join, so a payment with no chart of account still produces a row, with the
			// ledger fields taken from absent rows.
			TableJoinWithPredicate<ChartOfAccount, CustomerPayment> chartOfAccount =
				LeftJoin<ChartOfAccount> ()
				.On<CustomerPayment> (customerPaymentJoinedWithLineItem, (account, customerPayment)
					=> customerPayment.ChartOfAccount_Id == account.Id);

			ITable<LedgerSubaccount> ledgerSubAccount =
				SdbTableFor<LedgerSubaccount>(chartOfAccount);

			ITable<LedgerAccount> ledgerAccountTable =
				SdbTableFor<LedgerAccount>(chartOfAccount);

			// Links a ledger account to the subaccount's control account, compared as text and
			// within the same organization, so an account can still be found when the chart entry
			// maps only to a subaccount.
			TableJoinWithPredicate<LedgerAccount, LedgerSubaccount> ledgerSubAccWithAccount =
				LeftJoin<LedgerAccount>()
				.On(ledgerSubAccount, (account, subaccount)
					=> account.Id == subaccount.ControlAccount.ToString()
					&& account.OrganizationId == subaccount.OrganizationId);

			SourceField (ledgerSubAccount,
				ledger => ledger.ServiceDbId)
				.IsEqualTo (ledgerTransactionLineItem => ledgerTransactionLineItem.LedgerSubaccountSdbId)
				.IsUsedInChangeCompare();

			// Uses the account reached directly from the chart of account; when that row is null
			// it falls back to the control account of the subaccount, so chart entry X mapped only
			// to subaccount S with ControlAccount 4000 gives the ServiceDbId of account "4000".
			SourceField (ledgerAccountTable, ledgerSubAccWithAccount,
				(account, ledgerAccount) => account == null ? ledgerAccount.ServiceDbId : account.ServiceDbId)
				.IsEqualTo (ledgerTransactionLineItem => ledgerTransactionLineItem.LedgerAccountSdbId)
				.IsUsedInChangeCompare();

			SourceField (customerPaymentJoinedWithLineItem,
				x => x.Number)
				.IsEqualTo (b => b.TransactionNumber)
				.IsUsedInChangeCompare();

			// Amount is part of the change compare, so a change to it alone is treated as
			// a change.
			SourceField (x => x.Amount)
				.IsEqualTo (b => b.AmountPaid)
				.IsUsedInChangeCompare();

			// The line's own description is preferred; a line with a null Description and a
			// payment described "Deposit" maps to "Deposit".
			SourceField (customerPaymentJoinedWithLineItem, SourceTable, (payment, line) => (line.Description ?? payment.Description))
				.IsEqualTo (b => b.Description)
				.IsUsedInChangeCompare();
			
			SourceField (arInvoiceTable,
				x => x.ServiceDbId)
				.IsEqualTo (b => b.ArInvoiceSdbId)
				.IsUsedInChangeCompare();

			SourceField (customerPaymentJoinedWithLineItem,
				x => x.PaymentDate)
				.IsEqualTo (b => b.TransactionDate)
				.IsUsedInChangeCompare();

			SourceField (arInvoiceTable,
				x => x.Id)
				.IsEqualTo (b => b.ArInvoiceRecNum)
				.IsUsedInChangeCompare();

			SourceField (x => x.DiscountTaken)
				.IsEqualTo (b => b.DiscountTaken)
				.IsUsedInChangeCompare();

			SourceField (x => x.CreditTaken)
				.IsEqualTo (b => b.CreditTaken)
				.IsUsedInChangeCompare();

			// Check, CreditCard and Electronic map to the same Sage type; Wire and any other value
			// fall through to Check.
			DestinationField (dest => dest.PaymentType, false)
				.Case()
				.When<CustomerPayment> (
					customerPaymentJoinedWithLineItem,
					item => item.PaymentType == CustomerPayment.ConformedPaymentType.Check)
				.Then (Sage100PaymentType.Check)
				.When<CustomerPayment> (
					customerPaymentJoinedWithLineItem,
					item => item.PaymentType == CustomerPayment.ConformedPaymentType.CreditCard)
				.Then (Sage100PaymentType.CreditCard)
				.When<CustomerPayment> (
					customerPaymentJoinedWithLineItem,
					item => item.PaymentType == CustomerPayment.ConformedPaymentType.Electronic)
				.Then (Sage100PaymentType.Electronic)
				.When<CustomerPayment> (
					customerPaymentJoinedWithLineItem,
					item => item.PaymentType == CustomerPayment.ConformedPaymentType.Wire)
				.Then (Sage100PaymentType.Check)
				.Else (Sage100PaymentType.Check);
		}
	}
}
