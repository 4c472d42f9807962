/*
 * Records an accounts receivable invoice in a SQL Server accounting database within a single
 * transaction. It writes a ledger transaction with one debit line to the receivables account and
 * one credit line per account/subaccount pair, raises ledger, subaccount and job balances, then
 * stores the invoice header, its detail lines and per-entity tax rows. Record numbers for new rows
 * are taken as the current column maximum plus one and written explicitly, with IDENTITY_INSERT
 * switched on around each such insert. The caller's invoice object and its lines are filled in
 * place as the work proceeds. Every query and gateway call shares one connection and transaction,
 * committed only after the last tax row; any exception becomes a failed response instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using Dapper;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    /// <summary>
    /// Holds the connection that all of InsertObject's raw queries and gateway calls share;
    /// BeginTransaction is called on it directly, so it is expected to be open already.
    /// </summary>
    public class ArInvoiceTransactionScript
    {
        protected IDbConnection Connection { get; }
        protected string CompanyName { get; }

        /// <summary>
        /// Stores both values as given; a null connection only surfaces when InsertObject calls
        /// BeginTransaction, and that exception ends up in the failed response.
        /// </summary>
        public ArInvoiceTransactionScript(IDbConnection connection, string companyName)
        {
            Connection = connection;
            CompanyName = companyName;
        }

        /// <summary>
        /// Guard that throws ArgumentNullException with an ArInvoice-specific sentence naming the
        /// missing value when obj is null, and does nothing otherwise.
        /// </summary>
        public static void AssureNotNull(object obj, string name)
        {
            if (obj == null)
            {
                throw new ArgumentNullException($"When trying to insert an ArInvoice: {name} was null. {name} must have a value");
            }
        }

        /// <summary>
        /// Returns a response rather than throwing: on success it carries the new invoice record
        /// number and one entry per line; on failure Success is false and Exception holds the
        /// exception text. The argument is changed in place, so after a failure its lines may
        /// already carry new numbers and ids and the invoice may carry computed totals, even though
        /// nothing was committed.
        /// </summary>
        public InsertMasterResponse InsertObject(ArInvoice newArInvoice)
        {
            var response = new InsertMasterResponse();
            try
            {
                // Commit is reached only at the end of this block; if anything throws first,
                // control leaves without it and the disposed transaction discards the writes
                // already made.
                using (var transaction = Connection.BeginTransaction())
                {
                    // Gateway and service are built on the same connection and transaction, so
                    // their reads and writes take part in the same unit of work as the raw queries
                    // below.
                    var database = new DatabaseGateway(Connection, transaction);
                    var databaseService = new DatabaseService(database);

                    // get ledger ids for properties to be used to create new ledger transaction
                    var accountsreceivableAccountNumber = databaseService.Accounts.DedicatedAccounts.AccountsReceivable.AccountNumber.Value;
                    // The receivables ledger account is loaded by record number; its AccountNum
                    // and Id feed the debit line and the receivable balance rows, and its
                    // EndingBalance is raised further down.
                    var accountsreceivable = database.GetByRecnumOrDefault<LedgerAccount>(accountsreceivableAccountNumber);
                    // Record number of the ledger source for A/R invoices, stamped on the new
                    // ledger transaction.
                    var sourceid = databaseService.Sources.ArInvoice.RecordNumber;

                    // Max over nullable line numbers skips nulls and yields null for an empty list
                    // or all-null numbers, which GetValueOrDefault turns into 0, so numbering then
                    // starts at 1.
                    var maxLineNumber = newArInvoice.ArInvoiceLines.Select(line => line.LineNum).Max().GetValueOrDefault();
                    var lineNumber = maxLineNumber + 1;

                    // Single throws unless lgrset holds exactly one row. Each query passes the
                    // transaction because a connection with a pending local transaction does not
                    // accept commands outside it, and buffered reads drain each result before the
                    // next command runs.
                    var period = Connection.Query<int>(@"select [curprd] from lgrset", transaction: transaction, buffered: true).Single();
                    var previousPeriodEnd = Connection.Query<DateTime>(@"select [fscyrd] from lgrset", transaction: transaction, buffered: true).Single();
                    // Only the year part of the fscyrd date is kept; it is the posting year used
                    // for the transaction, every balance row and the invoice.
                    var postingYear = previousPeriodEnd.Year;

                    // Positive line numbers are kept; null or non-positive ones take the running
                    // counter, which advances on every line whether used or not. Example: numbers
                    // 3, null, 0 have max 3, the counter starts at 4, and the lines end up 3, 5,
                    // 6.
                    foreach (var line in newArInvoice.ArInvoiceLines)
                    {
                        line.LineNum = line.LineNum > 0 ? line.LineNum : lineNumber;
                        // Each line gets a fresh Id here; the same Ids are written when the detail
                        // rows are inserted near the end.
                        line.Id = Guid.NewGuid();
                        lineNumber++;
                    }
                    // get recordnum for new transaction
                    var transactionRecordNumber = Connection.Query<int>("select max(recnum) from [dbo].[lgrtrn]", transaction: transaction, buffered: true).Single() + 1;
                    var linkNum = Connection.Query<int>("select max(lgrrec) from [dbo].[lgrtrn]", transaction: transaction, buffered: true).Single() + 1;

                    // create new ledger transaction and insert into database gateway
                    var newTrans = new LedgerTransaction
                    {
                        RecordNum = transactionRecordNumber,
                        Id = Guid.NewGuid(),
                        LinkNum = linkNum,
                        TransactionNum = newArInvoice.InvoiceNumber ?? transactionRecordNumber.ToString(),
                        Date = newArInvoice.InvoiceDate,
                        Description = newArInvoice.Description,
                        Status = newArInvoice.Status,
                        Source = sourceid,
                        Period = period,
                        Entered = newArInvoice.EnteredDate,
                        User = newArInvoice.UserName,
                        PostingYear = postingYear
                    };

                    // An explicit recnum can be written only while IDENTITY_INSERT is on, and SQL
                    // Server allows it on just one table per session, so each table is switched
                    // off before the next one is switched on.
                    Connection.Query("SET IDENTITY_INSERT lgrtrn ON", transaction: transaction, buffered: true);
                    // Only the properties listed in the anonymous object are supplied to the
                    // insert.
                    database.Insert<LedgerTransaction>(new
                    {
                        newTrans.RecordNum,
                        newTrans.Id,
                        newTrans.LinkNum,
                        newTrans.TransactionNum,
                        newTrans.Date,
                        newTrans.Description,
                        newTrans.Status,
                        newTrans.Source,
                        newTrans.Period,
                        newTrans.Entered,
                        newTrans.User,
                        newTrans.PostingYear
                    });
                    Connection.Query("SET IDENTITY_INSERT lgrtrn OFF", transaction: transaction, buffered: true);

                    //attempt to solve database locking issue
                    var temp = database.GetAll<LedgerTransaction>();

                    //get transaction from database to access identity string
                    var parentTransaction = database.GetByIdnumOrDefault<LedgerTransaction>(newTrans.Id.Value);
                    // The reloaded transaction starts with an empty line list; the debit and
                    // credit lines are added to it in memory as they are inserted.
                    parentTransaction.LedgerTransactionLines = new List<LedgerTransactionLine>();

                    //consolidate all lines with common accounts and insert new balances
                    //enter balances into database while consolidation into LedgerTransaction and LedgerSubaccount
                    Connection.Query("SET IDENTITY_INSERT lgrbal ON", transaction: transaction, buffered: true);
                    var consolidatedLines = newArInvoice.ArInvoiceLines
                        .GroupBy(l => new { l.LedgerAccount, l.LedgerSubAccount })
                        .Select(g => new { g.Key.LedgerAccount, g.Key.LedgerSubAccount, Description = g.Count() > 1 ? "Consolidated" : newArInvoice.ArInvoiceLines.FirstOrDefault(l => l.LedgerAccount == g.Key.LedgerAccount && l.LedgerSubAccount == g.Key.LedgerSubAccount).Description, Total = g.Sum(l => l.Quantity * l.Price) });

                    // Computed once before the loop, so every group passes the same candidate
                    // record number to IncrementOrInsertLedgerBalance.
                    var balanceRecordNumber = Connection.Query<int>("select max(recnum) from [dbo].[lgrbal]", transaction: transaction, buffered: true).Single() + 1;
                    foreach (var line in consolidatedLines)
                    {
                        // A line's LedgerAccount is a ledger account record number; .Value throws
                        // when it is null, which aborts the whole insert.
                        var ledgerAccount = database.GetByRecnumOrDefault<LedgerAccount>(line.LedgerAccount.Value);
                        // Each group is handed over with its Total as the amount, keyed by the
                        // account's Id and number, the posting year and the current period.
                        database.IncrementOrInsertLedgerBalance(new LedgerBalance
                        {
                            Id = Guid.NewGuid(),
                            RecordNumber = balanceRecordNumber,
                            LedgerReference = ledgerAccount.Id,
                            LedgerAccount = ledgerAccount.AccountNum,
                            PostYear = postingYear,
                            Period = period,
                            Balance = line.Total,
                        });
                    }
                    Connection.Query("SET IDENTITY_INSERT lgrbal OFF", transaction: transaction, buffered: true);

                    // create and fill balance date for accounts receivable
                    var accountsReceivableAccountBalances = Connection.Query<LedgerBalance>(@"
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
				        ", new { lgract = accountsreceivable.AccountNum, postyr = parentTransaction.PostingYear, actprd = parentTransaction.Period, actprdMax = 12 }, transaction: transaction, buffered: true);

                    // Existing receivables balance rows for the posting year from the current
                    // period through period 12 each get InvoiceTotal; with current period 3, rows
                    // for periods 3 to 12 are touched, and a period with no row gets nothing.
                    // InvoiceTotal here is still the amount passed in, since sales tax is added to
                    // it only further down.
                    Connection.Query("SET IDENTITY_INSERT lgrbal ON", transaction: transaction, buffered: true);
                    foreach (var balance in accountsReceivableAccountBalances)
                    {
                        database.IncrementOrInsertLedgerBalance(new LedgerBalance
                        {
                            Id = Guid.NewGuid(),
                            LedgerReference = accountsreceivable.Id,
                            LedgerAccount = accountsreceivable.AccountNum,
                            PostYear = parentTransaction.PostingYear,
                            Period = balance.Period,
                            Balance = newArInvoice.InvoiceTotal
                        });
                    }
                    Connection.Query("SET IDENTITY_INSERT lgrbal OFF", transaction: transaction, buffered: true);

                    // create and insert ledger fills for accounts receivable
                    var lineNum = 1;

                    // debit accounts receivable
                    var accountsReceivableLine = new LedgerTransactionLine
                    {
                        Id = Guid.NewGuid(),
                        LineNum = lineNum,
                        LedgerTransId = parentTransaction.Id,
                        Account = accountsreceivable.AccountNum,
                        RecordNum = parentTransaction.RecordNum,
                        Subaccount = 1,
                        DebitAmount = newArInvoice.InvoiceTotal,
                        CreditAmount = 0,
                        Description = "A/R Invoice"
                    };
                    // The debit line is number 1 on subaccount 1 for the full InvoiceTotal; credit
                    // lines follow from 2 upward in group order.
                    var arLine = accountsReceivableLine;
                    // A copy is inserted while the original goes into the in-memory line list;
                    // both carry the same Id.
                    database.Insert<LedgerTransactionLine>(new LedgerTransactionLine
                    {
                        Id = arLine.Id,
                        LineNum = arLine.LineNum,
                        LedgerTransId = arLine.LedgerTransId,
                        Account = arLine.Account,
                        RecordNum = parentTransaction.RecordNum,
                        Subaccount = arLine.Subaccount,
                        DebitAmount = arLine.DebitAmount,
                        CreditAmount = arLine.CreditAmount,
                        Description = arLine.Description
                    });
                    parentTransaction.LedgerTransactionLines.Add(arLine);

                    // account is the same object as accountsreceivable, so raising its
                    // EndingBalance here is what the update on the next line writes.
                    var account = accountsreceivable;
                    account.EndingBalance = account.EndingBalance + newArInvoice.InvoiceTotal;
                    // The update matches the ledger account by AccountNum and writes only
                    // EndingBalance.
                    database.Update<LedgerAccount>(new { EndingBalance = accountsreceivable.EndingBalance }, new { AccountNum = accountsreceivable.AccountNum });

                    // credit lines
                    foreach (var detail in consolidatedLines)
                    {
                        // Each group becomes one credit line for its Total. The debit equals the
                        // sum of the credits only when InvoiceTotal matches the summed Quantity
                        // times Price of the lines.
                        var arInvoiceLine = new LedgerTransactionLine
                        {
                            Id = Guid.NewGuid(),
                            LineNum = ++lineNum,
                            LedgerTransId = parentTransaction.Id,
                            Account = detail.LedgerAccount,
                            RecordNum = parentTransaction.RecordNum,
                            Subaccount = detail.LedgerSubAccount,
                            DebitAmount = 0,
                            CreditAmount = detail.Total,
                            Description = detail.Description
                        };
                        var line = arInvoiceLine;
                        database.Insert<LedgerTransactionLine>(new LedgerTransactionLine
                        {
                            Id = line.Id,
                            LineNum = line.LineNum,
                            LedgerTransId = line.LedgerTransId,
                            Account = line.Account,
                            RecordNum = line.RecordNum,
                            Subaccount = line.Subaccount,
                            DebitAmount = line.DebitAmount,
                            CreditAmount = line.CreditAmount,
                            Description = line.Description
                        });

                        //store lgrtxs original class objects that are directly associated with lgrtrn
                        parentTransaction.LedgerTransactionLines.Add(line);

                        // update overall account balance and insert values as needed

                        var ledger = database.GetByRecnumOrDefault<LedgerAccount>(detail.LedgerAccount.Value);
                        // The credited account's EndingBalance is raised by the credit amount, in
                        // the same direction as the receivables account above, and written back by
                        // AccountNum.
                        ledger.EndingBalance = ledger.EndingBalance + arInvoiceLine.CreditAmount;
                        database.Update<LedgerAccount>(new { EndingBalance = ledger.EndingBalance }, new { AccountNum = ledger.AccountNum });
                    }


                    //create and insert subsidiary subaccount fills
                    foreach (var detail in consolidatedLines)
                    {
                        // Groups without a subaccount skip this bookkeeping; the rest must match
                        // exactly one lgrsub row under their control account, or Single throws and
                        // the insert fails.
                        if (detail.LedgerSubAccount != null)
                        {
                            var subAccount = Connection.Query<LedgerSubaccount>(@"
                            select
								_idnum Id,
								recnum RecordNumber,
								shtnme ShortName,
								lngnme LongName,
								ctract ControlAccount,
								begbal BeginningBalance,
								endbal EndingBalance,
								strbal StartingBalance,
								ntetxt Notes
                            from dbo.lgrsub
                            where 
	                            ctract = @ParentAccountRecordNum
	                            and
	                            recnum = @LineRecordNum
                        ", new { ParentAccountRecordNum = detail.LedgerAccount, LineRecordNum = detail.LedgerSubAccount }, transaction, true).Single();

                            // Subaccount EndingBalance grows by the group Total and is written
                            // back keyed by record number and control account together.
                            subAccount.EndingBalance = subAccount.EndingBalance + detail.Total;
                            database.Update<LedgerSubaccount>(new { EndingBalance = subAccount.EndingBalance }, new { RecordNumber = subAccount.RecordNumber, ControlAccount = subAccount.ControlAccount });

                            // The script adds Amount to the subbal row for this subaccount, year
                            // and period when exactly one such row exists; any other count, zero
                            // or several, takes the insert branch and adds a new row with a zero
                            // budget. For a group of 130 in period 3, either the existing period-3
                            // row rises by 130 or a new row holding 130 appears.
                            var checkSubAccBalanceScript =
                                @"
                            declare @numRecords int = 0;
                            select 
	                            @numRecords = count(*) 
                            from dbo.subbal
                            where
	                            ctract = @ControllingAcountRecnum
	                            and
	                            subbal._idref = @LedgerSubaccountIdNum
	                            and
	                            subact = @SubaccountRecnum
	                            and
	                            postyr = @PostingYear
	                            and
	                            actprd = @PostingPeriod
                            -- order by postyr, actprd, subact

                            if @numRecords = 1
	                            update dbo.subbal
		                            set balnce = balnce + @Amount
	                            from dbo.subbal
	                            where
		                            ctract = @ControllingAcountRecnum
		                            and
		                            subbal._idref = @LedgerSubaccountIdNum
		                            and
		                            subact = @SubaccountRecnum
		                            and
		                            postyr = @PostingYear
		                            and
		                            actprd = @PostingPeriod
                            else
	                            insert into [dbo].[subbal]
			                               ([_idnum]
			                               ,[_idref]
			                               ,[ctract]
			                               ,[subact]
			                               ,[postyr]
			                               ,[actprd]
			                               ,[balnce]
			                               ,[budget])
		                             values
		                            (
			                            newid(),
			                            @LedgerSubaccountIdNum,
			                            @ControllingAcountRecnum,
			                            @SubaccountRecnum,
			                            @PostingYear,
			                            @PostingPeriod,
			                            @Amount,
			                            0.0
		                            )
                        ";
                            // The subaccount Id becomes _idref in the script, and the posting year
                            // and current period pick the row to raise or create.
                            Connection.Query(checkSubAccBalanceScript, new { LedgerSubaccountIdNum = subAccount.Id, ControllingAcountRecnum = subAccount.ControlAccount, SubaccountRecnum = subAccount.RecordNumber, PostingYear = postingYear, PostingPeriod = period, Amount = detail.Total }, transaction: transaction, buffered: true);
                        }
                    }

                    // update job
                    var job = database.GetByRecnumOrDefault<Job>(newArInvoice.JobId.Value);
                    // JobId must be set, since its .Value is read above; the job's EndingBalance
                    // rises by InvoiceTotal, still without sales tax, and is written back by
                    // Recnum.
                    job.EndingBalance += newArInvoice.InvoiceTotal;
                    database.Update<Job>(new { EndingBalance = job.EndingBalance }, new { Recnum = job.Recnum });

                    // create armain fills for ARInvoice, ARInvoicedetail, and ARInvoicetax, as well as any other tables needed to be filled
                    //get currently un-accounted for object fields
                    newArInvoice.Id = newArInvoice.Id ?? Guid.NewGuid();

                    // A caller-supplied RecordNum is kept; otherwise the next acrinv number is the
                    // column maximum plus one.
                    newArInvoice.RecordNum = newArInvoice.RecordNum ?? Connection.Query<int>("select max(recnum) from [dbo].[acrinv]", transaction: transaction, buffered: true).Single() + 1;
                    // Sharing the ledger transaction's link number ties the invoice header to the
                    // posting created above.
                    newArInvoice.LinkNum = parentTransaction.LinkNum;
                    newArInvoice.PhaseId = newArInvoice.PhaseId ?? 0;

                    // Null text fields are replaced with empty strings so the insert supplies a
                    // string for each of these columns.
                    newArInvoice.ClientPoNum = string.IsNullOrEmpty(newArInvoice.ClientPoNum) ? string.Empty : newArInvoice.ClientPoNum;
                    newArInvoice.ReferenceNum = string.IsNullOrEmpty(newArInvoice.ReferenceNum) ? string.Empty : newArInvoice.ReferenceNum;
                    newArInvoice.UserDefined1 = string.IsNullOrEmpty(newArInvoice.UserDefined1) ? string.Empty : newArInvoice.UserDefined1;
                    newArInvoice.UserDefined2 = string.IsNullOrEmpty(newArInvoice.UserDefined2) ? string.Empty : newArInvoice.UserDefined2;
                    newArInvoice.Notes = string.IsNullOrEmpty(newArInvoice.Notes) ? string.Empty : newArInvoice.Notes;
                    newArInvoice.ImageFile = string.IsNullOrEmpty(newArInvoice.ImageFile) ? string.Empty : newArInvoice.ImageFile;

                    // Period and posting year are overwritten with the ledger settings read at the
                    // start, whatever the caller set.
                    newArInvoice.Period = period;
                    newArInvoice.PostingYear = postingYear;

                    TaxDistrict dist = null;
                    // Sales tax is recalculated only when a tax district is given; otherwise
                    // SalesTax keeps the caller's value.
                    if (newArInvoice.TaxDistrict != null)
                    {
                        // The district's TaxEntity1 to TaxEntity5 values are used again after the
                        // invoice is stored, to build the per-entity tax rows.
                        dist =
                            Connection.Query<TaxDistrict>(
                                @"
							select
								[_idnum] Id,
								[recnum] DistrictNum,
								[dstnme] DistrictName,
								[entty1] TaxEntity1,
								[entty2] TaxEntity2,
								[entty3] TaxEntity3,
								[entty4] TaxEntity4,
								[entty5] TaxEntity5,
								[mattax] MaterialTax,
								[labtax] LaborTax,
								[eqptax] EquipmentTax,
								[subtax] Subcontract,
								[othtax] OtherTax,
								[usrcs6] UserDefType6,
								[usrcs7] UserDefType7,
								[usrcs8] UserDefType8,
								[usrcs9] UserDefType9,
								[pfttax] Profit,
								[ntetxt] Notes,
								[sumrte] TotalTaxRate
							from dbo.taxdst
							where recnum = @DistNum
						",
                                new { DistNum = newArInvoice.TaxDistrict },
                                transaction: transaction, buffered: true).Single();
                        if (dist == null)
                        {
                            throw new KeyNotFoundException(String.Format("Tax district specified by recnum {0} not found.", newArInvoice.TaxDistrict));
                        }

                        // TotalTaxRate is a percentage applied to InvoiceTotal without rounding;
                        // 1000 at 7.25 gives 72.5.
                        newArInvoice.SalesTax = newArInvoice.InvoiceTotal * (dist.TotalTaxRate * 0.01m);
                    }

                    // Continuing the example, InvoiceTotal becomes 1072.5, Balance starts equal to
                    // it, and with Retention 50 NetDue is 1022.5. The ledger, job and receivable
                    // amounts above were posted before this addition.
                    newArInvoice.InvoiceTotal += newArInvoice.SalesTax;
                    newArInvoice.Balance = newArInvoice.InvoiceTotal;
                    newArInvoice.NetDue = newArInvoice.Balance - newArInvoice.Retention;

                    // Same IDENTITY_INSERT pattern as the ledger tables, so the chosen RecordNum
                    // is written as the acrinv recnum.
                    Connection.Query("SET IDENTITY_INSERT acRinv ON", transaction: transaction, buffered: true);
                    database.Insert<ArInvoice>(new
                    {
                        newArInvoice.Id,
                        newArInvoice.RecordNum,
                        newArInvoice.InvoiceNumber,
                        newArInvoice.InvoiceDate,
                        newArInvoice.JobId,
                        newArInvoice.PhaseId,
                        newArInvoice.Description,
                        newArInvoice.TaxDistrict,
                        newArInvoice.ClientPoNum,
                        newArInvoice.DueDate,
                        newArInvoice.ReferenceNum,
                        newArInvoice.DiscountDate,
                        newArInvoice.Type,
                        newArInvoice.Status,
                        newArInvoice.UserDefined1,
                        newArInvoice.UserDefined2,
                        newArInvoice.DisccountAvailableAmount,
                        newArInvoice.Retention,
                        newArInvoice.SalesTax,
                        newArInvoice.PaidAmount,
                        newArInvoice.DiscOrCreditAmount,
                        newArInvoice.InvoiceTotal,
                        newArInvoice.Balance,
                        newArInvoice.NetDue,
                        newArInvoice.Taxable,
                        newArInvoice.Period,
                        newArInvoice.LinkNum,
                        newArInvoice.NonTaxAmount,
                        newArInvoice.EnteredDate,
                        newArInvoice.TotalPaid,
                        newArInvoice.UserName,
                        newArInvoice.HotList,
                        newArInvoice.Notes,
                        newArInvoice.ImageFile,
                        newArInvoice.EditVoidRef,
                        newArInvoice.Total,
                        newArInvoice.Holdback,
                        newArInvoice.HbBilled,
                        newArInvoice.HbRemainingAmount,
                        newArInvoice.PstTaxableAmount,
                        newArInvoice.PstTotalAmount,
                        newArInvoice.GstTaxableAmount,
                        newArInvoice.GstTotalAmount,
                        newArInvoice.HstTaxableAmount,
                        newArInvoice.HstTotalAmount,
                        newArInvoice.InvoiceAmount,
                        newArInvoice.PostingYear
                    });

                    Connection.Query("SET IDENTITY_INSERT acRinv OFF", transaction: transaction, buffered: true);

                    // From here on newArInvoice refers to the row read back by Id rather than the
                    // caller's object, so the lines are held aside and attached to it; the
                    // response numbers come from this reloaded object.
                    var lines = newArInvoice.ArInvoiceLines;
                    newArInvoice = database.GetByIdnumOrDefault<ArInvoice>(newArInvoice.Id.Value);
                    newArInvoice.ArInvoiceLines = lines;

                    foreach (var line in newArInvoice.ArInvoiceLines)
                    {
                        // Each detail row is tied to the header by both Id and record number;
                        // RelatedInvoiceRecordNum is written as 0 for every line.
                        line.ArInvoiceId = newArInvoice.Id;
                        line.RecordNum = newArInvoice.RecordNum;
										line.RelatedInvoiceRecordNum = 0;

                        // Line text fields get the same null-to-empty treatment as the header
                        // before insertion.
                        line.AlphaPartNum = string.IsNullOrEmpty(line.AlphaPartNum) ? string.Empty : line.AlphaPartNum;
                        line.Unit = string.IsNullOrEmpty(line.Unit) ? string.Empty : line.Unit;
                        line.Taxable = string.IsNullOrEmpty(line.Taxable) ? string.Empty : line.Taxable;
                        line.SubjecttoGST = string.IsNullOrEmpty(line.SubjecttoGST) ? string.Empty : line.SubjecttoGST;
                        line.SubjecttoPST = string.IsNullOrEmpty(line.SubjecttoPST) ? string.Empty : line.SubjecttoPST;
                        line.SubjecttoHST = string.IsNullOrEmpty(line.SubjecttoHST) ? string.Empty : line.SubjecttoHST;
                        line.UserDef1 = string.IsNullOrEmpty(line.UserDef1) ? string.Empty : line.UserDef1;
                        line.Notes = string.IsNullOrEmpty(line.Notes) ? string.Empty : line.Notes;

                        database.Insert<ArInvoiceLineItem>(
                        new
                        {
                            line.Id,
                            line.ArInvoiceId,
                            line.RecordNum,
                            line.LineNum,
                            line.PartNum,
                            line.Description,
                            line.AlphaPartNum,
                            line.Unit,
                            line.Quantity,
                            line.Price,
                            line.ExtendedPrice,
                            line.Taxable,
                            line.HoldRate,
                            line.HoldAmount,
                            line.BillAmount,
                            line.SubjecttoGST,
                            line.GSTAmount,
                            line.SubjecttoPST,
                            line.PSTAmount,
                            line.SubjecttoHST,
                            line.HSTAmount,
                            line.LedgerAccount,
                            line.LedgerSubAccount,
                            line.CostCode,
                            line.UserDef1,
                            line.Notes,
                            line.RelatedInvoiceRecordNum
                        });
                    }


                    // Tax detail rows are written only when a district was loaded; its five entity
                    // slots are read by reflection on the TaxEntity1 to TaxEntity5 properties.
                    if (dist != null)
                    {
                        for (var index = 1; index <= 5; index++)
                        {
                            var entityIdx = typeof(TaxDistrict).GetProperty($"TaxEntity{index}")
                                .GetValue(dist, null);
                            // Only slots whose value is an int are processed; a null value fails
                            // the test and that slot is skipped.
                            if (entityIdx is int)
                            {
                                var entityId = (int) entityIdx;
                                // Single throws if the referenced taxent row is missing, failing
                                // the whole insert.
                                var entity = Connection.Query<TaxEntity>(@"
								select
									[_idnum] Id,
									[recnum] TaxEntityNum,
									[entnme] EntityName,
									[paynme] RemitTo,
									[addrs1] Address1,
									[addrs2] Address2,
									[ctynme] City,
									[state_] State,
									[zipcde] Zip,
									[taxrt1] TaxRate,
									[limit1] BillingLimit,
									[lmtyp1] LimitType,
									[ntetxt] Notes
								from taxent
								where recnum = @EntityId
							",
                                    new {EntityId = entityId},
                                    transaction: transaction, buffered: true).Single();
                                ArInvoiceTaxDetails details = null;
                                // Looks for an artxdt row for this invoice record number and
                                // entity; SingleOrDefault gives null when none exists and throws
                                // when there are several.
                                details = Connection.Query<ArInvoiceTaxDetails>(@"
								select
									[_idnum] Id,
									[_idref] ArInvoiceId,
									[recnum] RecordNum,
									[taxent] TaxEntityId,
									[sbjtax] SubjectToTax,
									[taxrte] TaxRate,
									[taxamt] TaxAmount
								from dbo.artxdt
								where recnum = @InvoiceId
								and taxent = @TaxEntityId
							",
                                    new {InvoiceId = newArInvoice.RecordNum, TaxEntityId = entityId},
                                    transaction: transaction, buffered: true).SingleOrDefault();
                                // An existing row keeps its own TaxRate; only SubjectToTax and the
                                // recomputed TaxAmount are written, in two updates by Id. Amounts
                                // are rounded to 2 places with midpoints away from zero, so 246.90
                                // at 5 gives 12.345 and is stored as 12.35.
                                if (details != null)
                                {
                                    details.SubjectToTax = newArInvoice.Taxable;
                                    var total = newArInvoice.Taxable * (details.TaxRate * 0.01m);
                                    details.TaxAmount = Math.Round(total.Value, 2, MidpointRounding.AwayFromZero);

                                    database.Update<ArInvoiceTaxDetails>(new
                                    {
                                        details.SubjectToTax
                                    }, new
                                    {
                                        details.Id
                                    });
                                    database.Update<ArInvoiceTaxDetails>(new
                                    {
                                        details.TaxAmount
                                    }, new
                                    {
                                        details.Id
                                    });
                                }
                                else
                                {
                                    // A new row takes the entity's TaxRate; Taxable 333.33 at 7.5
                                    // gives 24.99975, stored as 25.00.
                                    var total = newArInvoice.Taxable * (entity.TaxRate * 0.01m);
                                    details = new ArInvoiceTaxDetails
                                    {
                                        Id = Guid.NewGuid(),
                                        ArInvoiceId = newArInvoice.Id,
                                        RecordNum = newArInvoice.RecordNum,
                                        TaxEntityId = entityId,
                                        SubjectToTax = newArInvoice.Taxable,
                                        TaxRate = entity.TaxRate,
                                        TaxAmount = Math.Round(total.Value, 2, MidpointRounding.AwayFromZero)
                                    };
                                    database.Insert<ArInvoiceTaxDetails>(new
                                    {
                                        details.Id,
                                        details.ArInvoiceId,
                                        details.RecordNum,
                                        details.TaxEntityId,
                                        details.SubjectToTax,
                                        details.TaxRate,
                                        details.TaxAmount
                                    });
                                }
                            }
                        }
                    }

                    // Reached only when every step succeeded; all the inserts and updates above
                    // become visible together.
                    transaction.Commit();

                    // NewId is the invoice record number; each line reports its line number and an
                    // id formed as record number, hyphen, line number, such as 812-3.
                    response.NewId = newArInvoice.RecordNum.GetValueOrDefault();
                    foreach (var line in newArInvoice.ArInvoiceLines)
                    {
                        response.LineResponses.Add(new InsertLineResponse() { LineId = line.LineNum.GetValueOrDefault(), NewId = $"{newArInvoice.RecordNum}-{line.LineNum}" });
                    }
                }
                return response;
            }
            catch (Exception e)
            {
                // Any failure, including a lookup that throws, lands here; e.ToString() carries
                // the message, stack trace and inner exceptions into the response, and any
                // transaction that was started has already been disposed uncommitted.
                response.Success = false;
                response.Exception = new XElement("Exception", e.ToString());
                return response;
            }
        }
    }
}
