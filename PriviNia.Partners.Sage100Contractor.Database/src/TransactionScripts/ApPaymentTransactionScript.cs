/*
 * Posts one accounts-payable payment against an existing AP invoice, inside a connection and
 * transaction supplied by the caller, and never commits. RunScript first adjusts in-memory copies
 * of the payment ledger account, the AP account, an optional subaccount and the invoice. It then
 * inserts a ledger transaction header and reads it back, so its Id, posting year, period and link
 * number feed the two ledger lines, the period-balance roll-forward and the payment record. All
 * changed rows are written last, and the new ledger transaction record number is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class ApPaymentTransactionScript
    {
        /// <summary>
        /// Only DedicatedApAccount, CheckPayment and AchPayment are referenced below. The account
        /// constant is matched against AccountName, and the other two are matched against the
        /// payment's type and description strings.
        /// </summary>
        private const string GeneralCheckingAccount = "General Checking";
        private const string CreditCardAccount = "American Express";
        private const string DedicatedApAccount = "Trade Accounts Payable";
        private const string CheckPayment = "Check";
        private const string AchPayment = "ACH Payment";

        /// <summary>
        /// Every query and gateway call goes through this connection with Transaction attached, so
        /// all reads and writes join the caller's transaction. That lets the max(recnum) lookups
        /// see rows inserted earlier in the same run.
        /// </summary>
        private IDbConnection Connection { get; }
        public IDbTransaction Transaction { get; }

        private DatabaseGateway DatabaseGateway { get; }
        private DatabaseService DatabaseService { get; }

        /// <summary>
        /// The gateway and the service share the caller's connection and transaction. Disposing
        /// them, and committing or rolling back, stays with the caller.
        /// </summary>
        public ApPaymentTransactionScript(IDbConnection connection, IDbTransaction transaction)
        {
            Connection = connection;
            Transaction = transaction;

            DatabaseGateway = new DatabaseGateway(connection, transaction);
            DatabaseService = new DatabaseService(DatabaseGateway);
        }

        /// <summary>
        /// Returns the record number given to the new lgrtrn row. Any exception thrown part way
        /// through leaves earlier writes inside the caller's transaction, so the caller must roll
        /// it back.
        /// </summary>
        public int? RunScript(ApPayment apPayment)
        {
            decimal? paymentAmount = apPayment.AmountPaid;
            var paymentSubAcct = apPayment.SubaccountNumber;

            // A null amount passes this check, because a lifted comparison with null is false.
            if (paymentAmount < 0)
                throw new Exception($"Invalid amount paid: {paymentAmount}. Amount paid must be positive.");

            //Required for lgrtrn, lgrlin and lgrbal Ids
            apPayment.Id = Guid.NewGuid();

            // Update the GL accounts and the AP Invoices
            var accounts = DatabaseGateway.GetAll<LedgerAccount>().ToArray();
            // First throws if no ledger account has the payment's account number. The balance
            // change here is in memory only and is written at the end.
            var paymentAccount =
                accounts.First(l => l.AccountNum == apPayment.AccountNumber); //General Checking Ledger Account

            paymentAccount.EndingBalance -= apPayment.AmountPaid;
            // The AP ledger account is found by its fixed name. First throws if no account has
            // that name, and if several do, it uses the first one.
            var apAccount = accounts.First(l => l.AccountName == DedicatedApAccount);

            apAccount.EndingBalance -= apPayment.AmountPaid;

            LedgerSubaccount paymentAccountSubaccount = null;
            if (paymentSubAcct != null)
            {
                // SingleOrDefault throws if two subaccounts match. Null is turned into a
                // descriptive exception just below, so a given subaccount number must belong to
                // the payment account.
                paymentAccountSubaccount =
                    DatabaseGateway.GetAll<LedgerSubaccount>().SingleOrDefault(l => l.RecordNumber == paymentSubAcct && l.ControlAccount == paymentAccount.AccountNum);
                if (paymentAccountSubaccount == null)
                    throw new InvalidOperationException($"No subaccount with number {paymentSubAcct} exists for parent account {paymentAccount.AccountNum}");
                paymentAccountSubaccount.EndingBalance -= apPayment.AmountPaid;
            }

            var apInvoice = DatabaseGateway.GetByRecnumOrDefault<ApInvoice>(apPayment.ApInvoiceRecNum);

            if (apInvoice == null)
                throw new Exception($"ApInvoice could not be found for recnum {apPayment.ApInvoiceRecNum}.");

            // Checks are tagged with the GL check source, and every other payment type is tagged
            // with the AP invoice source.
            var glSource = apPayment.PaymentType == CheckPayment
                ? DatabaseService.Sources.GlCheck.RecordNumber
                : DatabaseService.Sources.ApInvoice.RecordNumber;

            apInvoice.AmountPaid = apPayment.AmountPaid;
            apInvoice.Status = 4;
            apInvoice.AmountPaid = apPayment.AmountPaid;
            apInvoice.TotalPaid += apPayment.AmountPaid;
            apInvoice.InvoiceBalance -= apPayment.AmountPaid;
            // NetDue is clamped at zero. For example, NetDue 100 paid 30 becomes 70, while NetDue
            // 100 paid 150 becomes 0, as does a null NetDue, because a null comparison is false.
            apInvoice.NetDue = apInvoice.NetDue > apPayment.AmountPaid
                ? apInvoice.NetDue - apPayment.AmountPaid
                : 0;

            // This compares Description, not PaymentType, against the ACH text.
            if (apPayment.Description == AchPayment)
                apInvoice.SetToPay -= apPayment.AmountPaid;

            // GL Transaction Process: Check first to use General Ledger Accoount that has been changed to reflect checks 
            // rather than what is in the loaded Ledger Accounts collection

            // Sql Anywhere Apreg trigger translated into C#
            // aptdsc=atxdsc
            // apttrm=atxtrm
            // aptdat=atxdat
            // aptdue=atxdue
            // aptdtp=atxdtp

            long? atxrec;
            // Single throws unless exactly one vendor row has the invoice's vendor number.
            var vendorAccount = Connection.Query<ApAccountVendors>(
                @"
                select  [_idnum] Id,
                        [endbal] CurrentBalance,
                        [recnum] VendorNum,
                        [vndnme] VendorName,
                        [addrs1] Address1,
                        [addrs2] Address2,
                        [ctynme] City,
                        [state_] State,
                        [zipcde] Zip
                from [dbo].[actpay] 
                where [recnum] = @vendorNum", new { vendorNum = apInvoice.VendorId }, Transaction)
                .Single();

            // The next record number is taken as max plus one, so 500 gives 501. It is read inside
            // the same transaction and is used for the header, both lines and the return value.
            var lastTransactionRec = Connection.Query<int>("select max(recnum) from [dbo].[lgrtrn]", transaction: Transaction).Single() + 1;
            atxrec = null; //Required for transNumber later

            // A check uses the account's current LastCheck as its number, and the counter is
            // advanced. For example, LastCheck 1042 gives check 1042 and leaves 1043, which is
            // persisted with the account's ending balance.
            if (apPayment.PaymentType == CheckPayment)
            {
                if (paymentAccount.LastCheck != null)
                {
                    atxrec = paymentAccount.LastCheck;
                    paymentAccount.LastCheck = paymentAccount.LastCheck + 1;
                }
            }

            // If the LedgerRefNumber is not null and no ledgertransaction exists with matching lgrrec reference
            if (paymentAmount != null)
            {
                // A supplied LedgerRefNumber is reused as the link number only if no lgrtrn row
                // already carries it. If it is already taken, or no number was supplied,
                // max(lgrrec) plus one is used instead.
                var updateTransactionLine = false;
                var lastTransactionLinkRecord = 0;
                if(apPayment.LedgerRefNumber != null)
                {
                    updateTransactionLine = Connection.Query<int>("select count(*) from [dbo].[lgrtrn] where lgrrec = @lgrrec", new { lgrrec = apPayment.LedgerRefNumber }, transaction: Transaction).Single() > 0;
                }

                if(updateTransactionLine || apPayment.LedgerRefNumber == null)
                {
                    //Ledger Transaction Link number
                    lastTransactionLinkRecord = Connection.Query<int>("select max(lgrrec) from [dbo].[lgrtrn]", transaction: Transaction).Single() + 1;
                }
                else
                {
                    lastTransactionLinkRecord = apPayment.LedgerRefNumber.Value;
                }

                // Sql Anywhere Lgrtrn Insert trigger translated into C# and reversed with the Apreg update trigger to set
                // lgrsrc=atxsrc
                // lgrprd=atxprd
                // lgrenter=atxdat
                // lgrvndnum=vndrec
                // lgrpayee=vndnme
                // lgradd1=addrs1
                // lgradd2=addrs2
                // lgrcity=ctynme
                // lgrstat=state_
                // lgrzip=zipcde
                // lgruser=apreg.aptusr
                // lgrpostyr=aptpyr
                // lgr1099amt=actual payment amount
                // lgrchkamt=0

                LedgerTransaction ledgerTransaction = new LedgerTransaction()
                {
                    RecordNum = lastTransactionRec,
                    Id = Guid.NewGuid(),
                    LinkNum = lastTransactionLinkRecord,
                    Notes = apPayment.Note,
                    TransactionNum = apPayment.TransNumber ?? (atxrec != null ? atxrec.ToString() : lastTransactionRec.ToString()),
                    Date = apPayment.Date,
                    Description = apPayment.Description,
                    Status = 1,
                    Source = glSource,
                    Period = apInvoice.Period,
                    Entered = apInvoice.EnteredDate,
                    Vendor = vendorAccount.VendorNum,
                    Payee = vendorAccount.VendorName?.Truncate(30),
                    Address1 = vendorAccount.Address1?.Truncate(30),
                    Address2 = vendorAccount.Address2?.Truncate(30),
                    City = vendorAccount.City?.Truncate(25),
                    State = vendorAccount.State,
                    Zip = vendorAccount.Zip,
                    User = apInvoice.UserName,
                    PostingYear = apInvoice.PostingYear,
                    CheckAmount = atxrec == null ? 0 : paymentAmount,
                    Amount1099 = atxrec == null ? paymentAmount : 0
                };

                //Required when setting Id
                Connection.Query(@"SET IDENTITY_INSERT lgrtrn ON", transaction: Transaction);

                // The insert passes an anonymous object, so only these listed columns are written.
                DatabaseGateway.Insert<LedgerTransaction>(
                    new
                    {
                        ledgerTransaction.RecordNum,
                        ledgerTransaction.Id,
                        ledgerTransaction.LinkNum,
                        ledgerTransaction.Notes,
                        ledgerTransaction.TransactionNum,
                        ledgerTransaction.Date,
                        ledgerTransaction.Description,
                        ledgerTransaction.Status,
                        ledgerTransaction.Source,
                        ledgerTransaction.Period,
                        ledgerTransaction.Entered,
                        ledgerTransaction.Vendor,
                        ledgerTransaction.Payee,
                        ledgerTransaction.Address1,
                        ledgerTransaction.Address2,
                        ledgerTransaction.City,
                        ledgerTransaction.State,
                        ledgerTransaction.Zip,
                        ledgerTransaction.User,
                        ledgerTransaction.PostingYear,
                        ledgerTransaction.CheckAmount,
                        ledgerTransaction.Amount1099
                    });
            }

            // The header is read back so that the lines, balances and payment record use the row
            // as stored. If paymentAmount was null, nothing was inserted above, and this depends
            // on a row already existing at that record number.
            var transactionType = DatabaseGateway.GetByRecnumOrDefault<LedgerTransaction>(lastTransactionRec);

            //Update the GL Ledgers

            //LgrtrnLineInsert
            if (paymentAmount != null)
            {
                transactionType.LedgerTransactionLines = new List<LedgerTransactionLine>();

                var creditedAccount = new LedgerTransactionLine()
                {
                    Id = Guid.NewGuid(),
                    LedgerTransId = transactionType.Id,
                    RecordNum = lastTransactionRec,
                    LineNum = 2,
                    Description = apPayment.PaymentType,
                    Account = apAccount.AccountNum,
                    DebitAmount = paymentAmount,
                    CreditAmount = 0
                };
                // The anonymous projection keeps the empty LedgerTransactionLines list and any
                // other model members out of the insert.
                DatabaseGateway.Insert<LedgerTransactionLine>(GetTransactionLineAnon(creditedAccount));

                var debitedAccount = new LedgerTransactionLine()
                {
                    Id = Guid.NewGuid(),
                    LedgerTransId = transactionType.Id,
                    RecordNum = lastTransactionRec,
                    LineNum = 1,
                    Description = apPayment.PaymentType,
                    Account = paymentAccount.AccountNum,
                    DebitAmount = 0,
                    CreditAmount = paymentAmount,
                    Subaccount = apPayment.SubaccountNumber
                };
                DatabaseGateway.Insert<LedgerTransactionLine>(GetTransactionLineAnon(debitedAccount));
                
            }

            // The period balances for the payment account and the AP account each drop by the paid
            // amount, from the transaction's period through period 12 of its posting year.
            UpdateBalances(paymentAccount, transactionType.PostingYear, transactionType.Period, apPayment.AmountPaid);
            UpdateBalances(apAccount, transactionType.PostingYear, transactionType.Period, apPayment.AmountPaid);
            if (paymentAccountSubaccount != null)
            {
                UpdateSubBalances(paymentAccount, paymentAccountSubaccount, transactionType.PostingYear, transactionType.Period, apPayment.AmountPaid);
            }

            // This write includes SetToPay, and it is the only place the ACH reduction is
            // persisted.
            DatabaseGateway.Update<ApInvoice>(
                new
                {
                    apInvoice.Status,
                    apInvoice.AmountPaid,
                    apInvoice.TotalPaid,
                    apInvoice.InvoiceBalance,
                    apInvoice.NetDue,
                    apInvoice.SetToPay
                },
                new {apInvoice.Id});

            // LastCheck is written together with the ending balance, so the check number taken
            // above is saved even when it didn't change.
            DatabaseGateway.Update<LedgerAccount>(new {paymentAccount.EndingBalance, paymentAccount.LastCheck}, new {paymentAccount.Id});

            // Both branches write the same AP ending balance, so the check path and the non-check
            // path persist the AP account identically.
            if (atxrec != null)
                DatabaseGateway.Update<LedgerAccount>(new {apAccount.EndingBalance}, new {apAccount.Id});
            else
                DatabaseGateway.Update<LedgerAccount>(new { apAccount.EndingBalance }, new { apAccount.Id });

            if (paymentAccountSubaccount != null)
                DatabaseGateway.Update<LedgerSubaccount>(new {paymentAccountSubaccount.EndingBalance}, new {paymentAccountSubaccount.Id});

            // The vendor's running balance in actpay is reduced by the same amount as the ledger
            // accounts.
            vendorAccount.CurrentBalance -= apPayment.AmountPaid;

            DatabaseGateway.Update<ApAccountVendors>(new {vendorAccount.CurrentBalance}, new {vendorAccount.Id});

            apPayment.AccountPaymentReference = apInvoice.Id;
            apPayment.Period = apInvoice.Period;
            // Taking LinkNum from the stored header ties the payment row to the ledger
            // transaction, even when a new link number replaced the supplied one.
            apPayment.LedgerRefNumber = transactionType.LinkNum;
            apPayment.PostingYear = apInvoice.PostingYear;

            //Adding Account Payment Record
            DatabaseGateway.Insert<ApPayment>(
                new
                {
                    apPayment.Id,
                    apPayment.AccountPaymentReference,
                    apInvoice.RecordNumber,
                    apPayment.PaymentType,
                    TransNumber = apPayment.TransNumber ?? (atxrec != null ? atxrec.ToString() : lastTransactionRec.ToString()),
                    apPayment.Date,
                    apPayment.Period,
                    apPayment.AmountPaid,
                    apPayment.DiscountTaken,
                    apPayment.CreditTaken,
                    apPayment.LedgerRefNumber,
                    apPayment.AchPaymentBatchNumber,
                    apPayment.PostingYear
                });

            // This repeats the earlier invoice write without SetToPay, using the same in-memory
            // values.
            DatabaseGateway.Update<ApInvoice>(
                new
                {
                    apInvoice.Status,
                    apInvoice.AmountPaid,
                    apInvoice.TotalPaid,
                    apInvoice.InvoiceBalance,
                    apInvoice.NetDue
                },
                new {apInvoice.Id});

            return lastTransactionRec;
        }

        /// <summary>
        /// Limits the line insert to these nine properties.
        /// </summary>
        private object GetTransactionLineAnon(LedgerTransactionLine line) =>
            new
            {
                line.Id, line.LedgerTransId, line.RecordNum, line.LineNum, line.Description, line.Account,
                line.DebitAmount, line.CreditAmount, line.Subaccount
            };

        /// <summary>
        /// Each lgrbal row for the account and posting year whose period lies between the given
        /// period and 12 is reduced by the amount. For example, period 3 touches periods 3 to 12,
        /// so balances carried into later periods stay consistent. If no rows match, or the period
        /// is null, nothing is changed.
        /// </summary>
        private void UpdateBalances(LedgerAccount account, int? postingYear, int? period, decimal? amountPaid)
        {
            foreach (var exAccbal in Connection.Query<LedgerBalance>(@"
					        Select 
                                [_idnum] Id,
                                [_idref] LedgerReference,
                                [recnum] RecordNumber,
                                [lgract] LedgerAccount,
                                [postyr] PostYear,
                                [actprd] Period,
                                [balnce] Balance,
                                [budget] Budget
					        from lgrbal 
					        Where 
						        (lgract = @lgract) 
						        AND 
						        (postyr = @postyr) 
						        AND 
						        (actprd >= @actprd) 
						        AND 
						        (actprd <= @actprdMax) 
					        ORDER BY lgrbal.recnum
				        ", new { lgract = account.AccountNum, postyr = postingYear, actprd = period, actprdMax = 12 }, Transaction))
            {
                exAccbal.Balance -= amountPaid;
                DatabaseGateway.Update<LedgerBalance>(new { exAccbal.Balance }, new { exAccbal.Id });
            }
        }

        /// <summary>
        /// This works the same way as UpdateBalances, but on subbal rows keyed by both the control
        /// account and the subaccount record number. It is only called when the payment names a
        /// subaccount.
        /// </summary>
        private void UpdateSubBalances(LedgerAccount account, LedgerSubaccount subAccount, int? postingYear, int? period, decimal? amountPaid)
        {
            foreach (var exAccbal in Connection.Query<LedgerSubBalance>(@"
					        Select 
                                [_idnum] Id,
                                [_idref] LedgerReference,
                                [recnum] RecordNumber,
                                [ctract] LedgerAccount,
                                [subact] LedgerSubAccount,
                                [postyr] PostYear,
                                [actprd] Period,
                                [balnce] Balance,
                                [budget] Budget
					        from subbal 
					        Where 
						        (ctract = @ctract) 
						        AND
                                (subact = @subact)
                                AND
						        (postyr = @postyr) 
						        AND 
						        (actprd >= @actprd) 
						        AND 
						        (actprd <= @actprdMax) 
					        ORDER BY subbal.recnum
				        ", new {ctract = account.AccountNum, subact = subAccount.RecordNumber, postyr = postingYear, actprd = period, actprdMax = 12 }, Transaction))
            {
                exAccbal.Balance -= amountPaid;
                
                DatabaseGateway.Update<LedgerSubBalance>(new { exAccbal.Balance }, new { exAccbal.Id });
            }
        }
    }
}
