/*
 * Records a customer receipt against a receivable invoice inside a transaction supplied by the
 * caller. RunScript validates the payment and two ledger accounts: the given one, and the
 * dedicated receivable account read from ledger setup. It applies the amounts to the invoice and
 * saves it. It then writes a ledger transaction header with a debit line on the given account and
 * a credit line on the dedicated one, adjusting each account's ending balance and period balance
 * rows. Finally it lowers the job's receivable balance, advances the given account's deposit
 * counter and inserts the payment row. Every read and write goes through one DatabaseGateway bound
 * to that connection and transaction, and nothing here commits or rolls back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.Commands;
using PriviNia.Partners.Sage100Contractor.Database.Queries;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class ArPaymentTransactionScript
    {
        private IDbConnection Connection { get; }

        /// <summary>
        /// The same transaction handed to the gateway, exposed so the caller can commit or roll it
        /// back after RunScript returns or throws.
        /// </summary>
        public IDbTransaction Transaction { get; }

        private DatabaseGateway Database { get; }

        private DatabaseService DatabaseService { get; }

        public ArPaymentTransactionScript(IDbConnection connection, IDbTransaction transaction)
        {
            Connection = connection;
            Transaction = transaction;
            // Binding the gateway to the caller's transaction makes every Execute below part of
            // one unit, so a failure partway leaves the rollback decision to the caller.
            Database = new DatabaseGateway(connection, transaction);
            DatabaseService = new DatabaseService(Database);
        }

        /// <summary>
        /// accountId is the record number of the ledger account that takes the debit. The result is
        /// a new ArPayment built from the input, not the input object itself. The ledger header
        /// must be inserted before its lines, because the lines need its Id and its stored
        /// RecordNum.
        /// </summary>
        public ArPayment RunScript(int accountId, ArPayment payment)
        {
            // Only the first setup row is used, and First throws when the setup table is empty.
            var ledgerSetupValues = Database.Execute(new GetAll<LedgerSetupValues>()).First();
            var dedicatedAccountNum = ledgerSetupValues.DedicatedARAccount;

            //Run validations
            if (!payment.AmountPaid.HasValue || payment.AmountPaid < 0)
            {
                // A null amount stops here, so AmountPaid always has a value below this point; an
                // amount of exactly zero passes this check.
                throw new Exception($"Invalid amount paid: {payment.AmountPaid}. Amount paid must be positive.");
            }

            if (!dedicatedAccountNum.HasValue)
            {
                throw new Exception("Unable to retrieve a ledger setup value with a matching Dedicated AR Account.");
            }

            var dedicatedAccountId = dedicatedAccountNum.Value;

            // Both accounts are looked up by record number, and a null result means no such
            // account row.
            var mainLedgerAccount = GetLedgerAccount(accountId);
            if (mainLedgerAccount == null)
            {
                throw new Exception($"Main ledger account {accountId} not found in the database.");
            }

            var dedicatedLedgerAccount = GetLedgerAccount(dedicatedAccountId);
            if (dedicatedLedgerAccount == null)
            {
                throw new Exception($"Default AR ledger account {dedicatedAccountNum} not found in the database.");
            }

            if (!payment.ArInvoiceRecNum.HasValue)
            {
                throw new Exception("Must have a payment must have a valid ArInvoice RecNumber");
            }

            // ArInvoiceRecNum was checked above, which the helper relies on because it reads
            // .Value directly.
            var relatedArInvoice = GetRelatedArInvoiceRecord(payment);
            if (relatedArInvoice == null || !relatedArInvoice.RecordNum.HasValue)
            {
                throw new Exception("ArInvoice did not return a valid rec num");
            }

            // This changes only the in-memory invoice; UpdateArInvoiceRecord then stores those
            // fields and returns a freshly reloaded copy.
            ApplyPaymentToInvoice(payment, relatedArInvoice);
            
            //now update the invoice since we have made the adjustments for the payment
            relatedArInvoice = UpdateArInvoiceRecord(relatedArInvoice);

            //Do ArPayment record and GlTransaction/GlTransLInes table to represent the payment for the ledgers
            var lastLedgerTrasaction = GetLastLedgerTransaction();
            // A transaction number supplied by the caller wins; otherwise it is the account's
            // LastDeposit plus one, so LastDeposit 41 gives "42". The same number goes into the
            // ledger header, the credit line's description and the payment row.
            var transactionNum = payment.TransactionNumber ?? GetNextTransactionNumber(accountId).ToString();

            // LinkNum is one above the highest LinkNum stored so far, so a current highest of 500
            // gives 501; that value later becomes the payment's LedgerReferenceNumber.
            var ledgerTransLine = new LedgerTransaction
            {
                Id = Guid.NewGuid(),
                TransactionNum = transactionNum,
                Date = payment.TransactionDate,
                Status = 1,
                Source = payment.PaymentType,
                Period = payment.Period,
                Entered = payment.TransactionDate,
                User = "VELRILIN",
                LinkNum = (lastLedgerTrasaction?.LinkNum ?? 0) + 1,
                Description = payment.Description,
                PostingYear = payment.PostingYear,
                Payee = payment.Payee,
                Notes = payment.Note
            };

            // The header is reloaded by Id because RecordNum is not among the inserted values and
            // must come from the stored row.
            var glTransRec = InsertAndReturnLedgerTransaction(ledgerTransLine);

            // This must run before UpdateLedgerAccountEndingBalance, because
            // UpdateAccountPeriodBalances measures the change against the ending balance still
            // stored in the database.
            var mainLedgerBalances = GetAllLedgerBalancesToUpdate(accountId, glTransRec);

            mainLedgerAccount.EndingBalance = mainLedgerAccount.EndingBalance + payment.AmountPaid;

            // With no period rows found, new rows run from the payment period through 12, each
            // holding the new ending balance; otherwise the existing rows are shifted by the
            // change.
            if (!mainLedgerBalances.Any())
            {
                 CreateAccountPeriodBalances(payment, mainLedgerAccount);
            }
            else
            {
                UpdateAccountPeriodBalances(mainLedgerAccount, mainLedgerBalances);
            } 

            // Storing the ending balance only after the period rows matters: once it is stored,
            // the change computed in UpdateAccountPeriodBalances would be zero.
            mainLedgerAccount = UpdateLedgerAccountEndingBalance(mainLedgerAccount);

            var ledgerTransLineMainAcct = new LedgerTransactionLine
            {
                LedgerTransId = glTransRec.Id,
                Id = Guid.NewGuid(),
                Account = mainLedgerAccount.AccountNum,
                Description = "Cash Receipts",
                RecordNum = glTransRec.RecordNum,
                LineNum = 1,
                DebitAmount = payment.AmountPaid,
                CreditAmount = 0m,
                Subaccount = payment.SubaccountNumber
            };

            InsertLedgerTransactionLine(ledgerTransLineMainAcct);

            var dedicatedLedgerBalances = GetAllLedgerBalancesToUpdate(dedicatedAccountId, glTransRec);

            dedicatedLedgerAccount.EndingBalance = dedicatedLedgerAccount.EndingBalance - payment.AmountPaid;

            // Unlike the given account, no period rows are created here when none are found; an
            // empty list leaves only the ending balance changed.
            UpdateAccountPeriodBalances(dedicatedLedgerAccount, dedicatedLedgerBalances);

            dedicatedLedgerAccount = UpdateLedgerAccountEndingBalance(dedicatedLedgerAccount);

            //Update AR Contract transaction record reflecting balance
            var jobTransRecord = Database.Execute(new GetByRecNumberOrDefault<ArTransactionRecord>(relatedArInvoice.JobId.Value));
            
            // This object carries only the JobNum key and the new balance for the update. The job
            // row is read by the invoice's JobId as a record number, so a current balance of
            // 10,000 less a payment of 950 stores 9,050.
            var updatedArTransactionRec = new ArTransactionRecord
            {
                JobNum = relatedArInvoice.JobId,
                CurrentBalance = jobTransRecord.CurrentBalance - payment.AmountPaid
            };

            UpdateArTransactionRecordBalance(updatedArTransactionRec);

            var ledgerTransLineDedicatedAcct = new LedgerTransactionLine
            {
                LedgerTransId = glTransRec.Id,
                Id = Guid.NewGuid(),
                Account = dedicatedAccountId,
                Description = $"Inv# {relatedArInvoice.InvoiceNumber}; Chk# {transactionNum}",
                RecordNum = glTransRec.RecordNum,
                LineNum = 2,
                DebitAmount = 0m,
                CreditAmount = payment.AmountPaid,
                Subaccount = payment.SubaccountNumber,
                
            };

            // The description is cut to its first 30 characters. For example, "Inv# 12345; Chk#
            // 67890" has 22 characters and is kept whole.
            if (ledgerTransLineDedicatedAcct.Description != null && ledgerTransLineDedicatedAcct.Description.Length > 30)
            {
                ledgerTransLineDedicatedAcct.Description = ledgerTransLineDedicatedAcct.Description.Substring(0, 30);
            }

            InsertLedgerTransactionLine(ledgerTransLineDedicatedAcct);

            //Update parent records
            mainLedgerAccount.LastDeposit = mainLedgerAccount.LastDeposit + 1;
            
            // The counter goes up by one even when the caller supplied a transaction number, so
            // the next generated number for this account is higher.
            UpdateParentLedgerAccountLastDeposit(mainLedgerAccount);

            // The invoice is read again only for its Id; if nothing is found, any reference the
            // caller put on the payment is kept.
            var invoiceRec = Database.Execute(new GetByRecNumberOrDefault<ArInvoice>(payment.ArInvoiceRecNum ?? -1));
            if (invoiceRec != null)
            {
                payment.AccountPaymentReference = invoiceRec.Id;
            }

            // LedgerReferenceNumber ties this row to the stored header through its LinkNum, and
            // ArInvoiceRecNum comes from the reloaded invoice.
            var arPayment = new ArPayment
            {
                Id = Guid.NewGuid(),
                AccountPaymentReference = payment.AccountPaymentReference,
                AmountPaid = payment.AmountPaid,
                AccountNumber = payment.AccountNumber,
                ArInvoiceRecNum = relatedArInvoice.RecordNum,
                Description = "Receipt",
                TransactionDate = payment.TransactionDate,
                TransactionNumber = transactionNum,
                Period = payment.Period,
                DiscountTaken = payment.DiscountTaken,
                CreditTaken = payment.CreditTaken,
                LedgerReferenceNumber = glTransRec.LinkNum,
                PostingYear = payment.PostingYear,
                PaymentType = payment.PaymentType,
                
            };

            InsertAccountPayment(arPayment);

            return arPayment;
        }

        /// <summary>
        /// Adds one balance row for each period from the payment's period through 12, so period 10
        /// gives rows for 10, 11 and 12. A null Period makes the loop condition false, so no rows
        /// are added.
        /// </summary>
        private void CreateAccountPeriodBalances(ArPayment payment,
            LedgerAccount mainLedgerAccount)
        {
            var maxBalanceNumber = Database.Execute(new GetAll<LedgerBalance>()).OrderByDescending(x => x.RecordNumber).Select(x => x.RecordNumber.Value).First();

            for (int? i = payment.Period; i <= 12; i++)
            {
                maxBalanceNumber += 1;

                var balance = new
                {
                    Id = Guid.NewGuid(),
                    Balance = mainLedgerAccount.EndingBalance,
                    LedgerAccount = mainLedgerAccount.AccountNum,
                    LedgerReference = mainLedgerAccount.Id,
                    Period = i,
                    PostYear = payment.PostingYear
                };
                Database.Execute(new InsertLedgerBalance(balance));
            }
        }

        /// <summary>
        /// Writes only CurrentBalance, to the row that matches JobNum.
        /// </summary>
        public void UpdateArTransactionRecordBalance(ArTransactionRecord rec)
        {
            Database.Execute(
                new UpdateArTransactionRecord(
                    new { rec.CurrentBalance },
                    new { rec.JobNum }));
        }

        private ArInvoice GetRelatedArInvoiceRecord(ArPayment payment)
        {
            return Database.Execute(new GetByRecNumberOrDefault<ArInvoice>(payment.ArInvoiceRecNum.Value));
        }

        /// <summary>
        /// accountId here is a record number, the same key UpdateLedgerAccountEndingBalance uses
        /// when it reloads by AccountNum.
        /// </summary>
        private LedgerAccount GetLedgerAccount(int accountId)
        {
            return Database.Execute(new GetByRecNumberOrDefault<LedgerAccount>(accountId));
        }

        /// <summary>
        /// Worked example with paid 950 and discount 50: Balance and NetDue drop by 950, PaidAmount
        /// rises by 950, TotalPaid rises by 1,000, and the available discount drops by 50. A null
        /// AmountPaid or DiscountTaken counts as 0 in the TotalPaid sum.
        /// </summary>
        static void ApplyPaymentToInvoice(ArPayment payment, ArInvoice invoice)
        {
            invoice.PaidAmount = invoice.PaidAmount + (payment.AmountPaid ?? 0m);
            invoice.DisccountAvailableAmount = invoice.DisccountAvailableAmount - (payment.DiscountTaken ?? 0m);
            invoice.DiscOrCreditAmount = invoice.DiscOrCreditAmount + (payment.DiscountTaken ?? 0m);
            invoice.Balance = invoice.Balance - (payment.AmountPaid ?? 0m);
            invoice.TotalPaid = invoice.TotalPaid + ((payment.AmountPaid ?? 0m) + (payment.DiscountTaken ?? 0m));
            invoice.NetDue = invoice.NetDue - (payment.AmountPaid ?? 0m);
            // A balance of zero or below marks the invoice Paid, so an overpayment also counts as
            // paid.
            invoice.Status = (int)(invoice.Balance <= 0 ? ArInvoiceStatus.Paid : ArInvoiceStatus.Active);
        }

        /// <summary>
        /// Seven fields are written, keyed on RecordNum, and the invoice is then reloaded so the
        /// caller works with what was stored.
        /// </summary>
        private ArInvoice UpdateArInvoiceRecord(ArInvoice invoice)
        {
            Database.Execute(
                new UpdateArInvoice(
                    new
                    {
                        disccountAvailableAmount = invoice.DisccountAvailableAmount,
                        paidAmount = invoice.PaidAmount,
                        discOrCreditAmount = invoice.DiscOrCreditAmount,
                        balance = invoice.Balance,
                        totalPaid = invoice.TotalPaid,
                        netDue = invoice.NetDue,
                        status = invoice.Status
                        },
                    new { invoice.RecordNum }));
            invoice = Database.Execute(new GetByRecNumberOrDefault<ArInvoice>(invoice.RecordNum.Value));
            return invoice;
        }

        private LedgerTransaction GetLastLedgerTransaction()
        {
            // Loads every ledger transaction and picks the highest LinkNum in memory; First throws
            // if the table is empty.
            return Database.Execute(new GetAll<LedgerTransaction>()).OrderByDescending(x => x.LinkNum).First();
        }

        private LedgerTransaction InsertAndReturnLedgerTransaction(LedgerTransaction record)
        {
            // A null Notes value is stored as an empty string.
            Database.Execute(
                new InsertLedgerTransaction(
                    new
                    {
                    id = record.Id,
                    transactionNum = record.TransactionNum,
                    date = record.Date,
                    description = record.Description,
                    status = record.Status,
                    source = record.Source,
                    period = record.Period,
                    entered = record.Entered,
                    user = record.User,
                    linkNum = record.LinkNum,
                    notes = record.Notes ?? string.Empty,
                    postingYear = record.PostingYear,
                    payee = record.Payee
                    }));
            return Database.Execute(new GetByIdnumOrDefault<LedgerTransaction>(record.Id.Value));
        }

        /// <summary>
        /// Finds the period statuses for the transaction's posting year from its period onward,
        /// then fetches the account's balance rows between the lowest and highest of those periods.
        /// For example, a period 4 transaction with statuses for periods 4 to 12 gives rows 4 to
        /// 12. No matching statuses gives an empty list.
        /// </summary>
        private IEnumerable<LedgerBalance> GetAllLedgerBalancesToUpdate(int accountId, LedgerTransaction ledgeTrans)
        {
            List<LedgerBalance> ledgerBalances = new List<LedgerBalance>();

            //Get the balances that are available to be updated
            var balances = Database.Execute(new GetAll<PeriodStatus>()).Where(x => x.PostingYear == ledgeTrans.PostingYear && x.Period >= ledgeTrans.Period)
                                   .Select(x => new { x.PostingYear, x.Period })
                                   .OrderBy(x => x.Period);

            if (balances.Count() > 0)
            {
                var maxPeriod = balances.Max(x => x.Period.Value);
                var minPeriod = balances.Min(x => x.Period.Value);

                ledgerBalances = Database.Execute(new GetLedgerBalancesInPeriodRange(accountId, ledgeTrans.PostingYear.Value, minPeriod, maxPeriod)).ToList();
            }

            return ledgerBalances;
        }

        private void UpdateAccountPeriodBalances(LedgerAccount ledgerAccount, IEnumerable<LedgerBalance> ledgerBalances)
        {
            // The stored account still has the old ending balance because the caller changed only
            // its in-memory copy. So stored 5,000 and new 5,950 add 950 to each row, and a null
            // row balance counts as 0.
            var storedAccount = GetLedgerAccount(ledgerAccount.AccountNum.Value);
            var change = ledgerAccount.EndingBalance - storedAccount.EndingBalance;
            foreach (var bal in ledgerBalances)
            {
                // Each row is adjusted by the change between the stored and the new ending
                // balance of the account.
                bal.Balance = (bal.Balance ?? 0m) + change;
                Database.Execute(
                    new UpdateLedgerBalance(
                        new { bal.Balance },
                        new { bal.RecordNumber }));
            }
        }

        /// <summary>
        /// Writes only EndingBalance, keyed on AccountNum, and returns the account reloaded from
        /// the database.
        /// </summary>
        private LedgerAccount UpdateLedgerAccountEndingBalance(LedgerAccount ledgerAccount)
        {
            Database.Execute(
                new UpdateLedgerAccount(
                    new { ledgerAccount.EndingBalance },
                    new { ledgerAccount.AccountNum }));
            return Database.Execute(new GetByRecNumberOrDefault<LedgerAccount>(ledgerAccount.AccountNum.Value));

        }

        /// <summary>
        /// UserDefined is passed as it is; RunScript never sets it on either line.
        /// </summary>
        private void InsertLedgerTransactionLine(LedgerTransactionLine line)
        {
            Database.Execute(
                new InsertLedgerTransactionLine(
                    new
                    {
                    id = line.Id,
                    ledgerTransId = line.LedgerTransId,
                    recordNum = line.RecordNum,
                    lineNum = line.LineNum,
                    description = line.Description,
                    account = line.Account,
                    subaccount = line.Subaccount,
                    debitAmount = line.DebitAmount,
                    creditAmount = line.CreditAmount,
                    userDefined = line.UserDefined
                    }));
        }

        private void UpdateParentLedgerAccountLastDeposit(LedgerAccount account)
        {
            Database.Execute(
                new UpdateLedgerAccount(
                    new { account.LastDeposit },
                    new { account.AccountNum }));
        }

        /// <summary>
        /// A missing transaction number is filled from the account's counter, but only when
        /// AccountNumber is non-zero; a null account number counts as 0 and skips this step.
        /// </summary>
        private void InsertAccountPayment(ArPayment payment)
        {
            var accountNumber = payment.AccountNumber.GetValueOrDefault();
            if (accountNumber != 0 && string.IsNullOrEmpty(payment.TransactionNumber))
            {
                payment.TransactionNumber = GetNextTransactionNumber(accountNumber).ToString();
            }

            Database.Execute(
                new InsertArPayment(
                    new
                     {
                          id = payment.Id,
                          accountPaymentReference = payment.AccountPaymentReference,
                          arInvoiceRecNum = payment.ArInvoiceRecNum,
                          description = payment.Description,
                          transactionNumber = payment.TransactionNumber,
                          transactionDate = payment.TransactionDate,
                          period = payment.Period,
                          amountPaid = payment.AmountPaid,
                          discountTaken = payment.DiscountTaken,
                          creditTaken = payment.CreditTaken,
                          ledgerReferenceNumber = payment.LedgerReferenceNumber,
                          postingYear = payment.PostingYear,
                          paymentType = payment.PaymentType,
                          accountNumber = payment.AccountNumber
                     }));
        }

        /// <summary>
        /// Returns the account's LastDeposit plus one, with null counted as 0, which gives 1. If no
        /// account is found, reading LastDeposit throws.
        /// </summary>
        private long GetNextTransactionNumber(int glNum)
        {
            return Database.Execute(new GetByRecNumberOrDefault<LedgerAccount>(glNum)).LastDeposit.GetValueOrDefault() + 1;
        }
    }
}
