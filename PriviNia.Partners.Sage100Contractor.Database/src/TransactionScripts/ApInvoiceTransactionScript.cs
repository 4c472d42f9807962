/*
 * Posts a new accounts-payable invoice and its lines to the Sage ledger tables inside one database
 * transaction. InsertObject reads the AP account, current period and fiscal year, assigns record
 * and line numbers, writes a ledger transaction with one debit line per invoice line and one AP
 * credit line, then updates ledger, subaccount, vendor and year-to-date balances. It writes the
 * invoice and line rows last, so they can carry the ledger link number and the final record
 * number. Any exception is caught and returned as a failed response rather than thrown, and no
 * writes are committed in that case.
 */
using AutoMapper;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
	public class ApInvoiceTransactionScript
	{
		/// <summary>
		/// Shared by every query in InsertObject; it must already be open, since BeginTransaction
		/// is called on it directly.
		/// </summary>
		protected IDbConnection Connection { get; }
		protected string CompanyName { get; }

		public ApInvoiceTransactionScript(IDbConnection connection, string companyName)
		{
			this.Connection = connection;
			this.CompanyName = companyName;
		}

		/// <summary>
		/// Guard used before a nullable record number is dereferenced with .Value, so a missing
		/// value stops the insert before later steps run.
		/// </summary>
		public void AssureNotNull(object obj, string name)
		{
			if (obj == null)
			{
				throw new ArgumentNullException($"When trying to insert an ApInvoice: {name} was null. {name} must have a value");
			}
		}		

		/// <summary>
		/// Returns a response holding the new invoice record number and, per line, its line number
		/// and generated Guid; on any failure Success is false and Exception holds the exception
		/// text.
		/// </summary>
		public InsertMasterResponse InsertObject(ApInvoice newApInvoice)
		{
			var response = new InsertMasterResponse();
			try
			{
				// Every query and gateway call below passes this transaction, so an exception
				// before Commit leaves nothing committed.
				using (var transaction = Connection.BeginTransaction())
				{
					var gw = new DatabaseGateway(Connection, transaction);
					var dbService = new DatabaseService(gw);

					#region Important Records
					int apAccountNumber = dbService.Accounts.DedicatedAccounts.AccountsPayable.AccountNumber.Value;
					var apAccount = gw.GetByRecnumOrDefault<LedgerAccount>(apAccountNumber);

					int apSourceNumber = dbService.Sources.ApInvoice.RecordNumber;
					// Line record numbers are taken past the highest recnum of both apivln and
					// lgrbal, because the same numbers are reused below as RecordNumber for new
					// lgrbal rows. For example, apivln max 40 and lgrbal max 99 give 41 and 100,
					// so three lines get 100, 101 and 102.
					var apinvMaxRecnum = Connection.Query<int>("select max(recnum) from [dbo].[apivln]", transaction: transaction).Single() + 1;
					var lgrbalMaxRecnum = Connection.Query<int>("select max(recnum) from [dbo].[lgrbal]", transaction: transaction).Single() + 1;
					// Single() needs exactly one lgrset row; the period and the year of the
					// fiscal-year date are stamped on every ledger, balance and invoice row
					// written below.
					int curprd = Connection.Query<int>("select [curprd] from lgrset", transaction: transaction).Single();
					int postyr = Connection.Query<DateTime>("select [fscyrd] from lgrset", transaction: transaction).Single().Year;

				var maxRecnum = Math.Max(apinvMaxRecnum, lgrbalMaxRecnum);
				// Lines without a positive LineNum are numbered after the highest existing one,
				// and the counter advances for every line. With LineNum values 3, null and 0, the
				// max is 3 and the counter starts at 4: the first line keeps 3, the second gets 5,
				// the third gets 6. An empty list gives a start of 1.
				var apinvLineMaxRecnum = (newApInvoice.ApInvoiceLineItems.Max(line => line.LineNum) ?? 0) + 1;
					foreach (var line in newApInvoice.ApInvoiceLineItems)
					{
						line.LineNum = line.LineNum > 0 ? line.LineNum : apinvLineMaxRecnum;
						line.RecordNum = maxRecnum;
						line.Id = Guid.NewGuid();

						apinvLineMaxRecnum++;
						maxRecnum++;
					}
					#endregion

					#region Setup what you need for the rest of the script
					// recnum and lgrrec are numbered separately, each one past its own current
					// maximum in lgrtrn.
					var lgrtrnMaxRecnum = Connection.Query<int>("select max(recnum) from [dbo].[lgrtrn]", transaction: transaction).Single() + 1;
					var lgrtrnMaxLgrRecnum = Connection.Query<int>("select max(lgrrec) from [dbo].[lgrtrn]", transaction: transaction).Single() + 1;

					var newLedgerTransaction = new LedgerTransaction
					{
						RecordNum = lgrtrnMaxRecnum,
						Id = Guid.NewGuid(),
						LinkNum = lgrtrnMaxLgrRecnum,
						TransactionNum = newApInvoice.InvoiceNumber ?? lgrtrnMaxRecnum.ToString(),
						Date = newApInvoice.InvoiceDate,
						Description = newApInvoice.Description,
						Status = 1,
						Source = apSourceNumber,
						Period = curprd,
						Entered = newApInvoice.EnteredDate,
						User = newApInvoice.UserName,
						PostingYear = postyr,
					};

					// Explicit recnum values need IDENTITY_INSERT on; SQL Server allows it on only
					// one table at a time per session, so each ON below is switched OFF before the
					// next table's ON.
					Connection.Query("SET IDENTITY_INSERT lgrtrn ON", null, transaction);
					gw.Insert<LedgerTransaction>(new {
						newLedgerTransaction.RecordNum,
						newLedgerTransaction.Id,
						newLedgerTransaction.LinkNum,
						newLedgerTransaction.TransactionNum,
						newLedgerTransaction.Date,
						newLedgerTransaction.Description,
						newLedgerTransaction.Status,
						newLedgerTransaction.Source,
						newLedgerTransaction.Period,
						newLedgerTransaction.Entered,
						newLedgerTransaction.User,
						newLedgerTransaction.PostingYear,
					});
					Connection.Query("SET IDENTITY_INSERT lgrtrn OFF", null, transaction);
					gw.GetAll<LedgerTransaction>();
					#endregion

					#region Ledger Balances
					// The ledger transaction is read back by its Guid, and the stored row is what
					// later steps use for Id, period, year, link number and transaction number.
					var lgrtrn = gw.GetByIdnumOrDefault<LedgerTransaction>(newLedgerTransaction.Id.Value);
					lgrtrn.LedgerTransactionLines = new List<LedgerTransactionLine>();

					// Each invoice line adds its Total to its own ledger account's balance for the
					// current period and posting year.
					Connection.Query("SET IDENTITY_INSERT lgrbal ON", null, transaction);
					foreach (var line in newApInvoice.ApInvoiceLineItems)
					{
						// Throws for the first line without a ledger account, which also protects
						// the .Value calls on the same field in the later loops.
						AssureNotNull(line.LedgerAccountRecnum, nameof(line.LedgerAccountRecnum));

						var apinvoiceLedgerAccount = gw.GetByRecnumOrDefault<LedgerAccount>(line.LedgerAccountRecnum.Value);
						gw.IncrementOrInsertLedgerBalance(new LedgerBalance
						{
							Id = Guid.NewGuid(),
							RecordNumber = line.RecordNum,
							LedgerReference = apinvoiceLedgerAccount.Id,
							LedgerAccount = apinvoiceLedgerAccount.AccountNum,
							PostYear = postyr,
							Period = curprd,
							Balance = line.Total,
						});
					}
					Connection.Query("SET IDENTITY_INSERT lgrbal OFF", null, transaction);

					// Loads the AP account's existing balance rows for the posting year from the
					// current period through period 12. Only periods that already have a row are
					// touched in the next loop.
					var lgrbals = Connection.Query<LedgerBalance>(@"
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
				        ", new { lgract = apAccount.AccountNum, postyr = lgrtrn.PostingYear, actprd = lgrtrn.Period, actprdMax = 12 }, transaction: transaction);

					Connection.Query("SET IDENTITY_INSERT lgrbal ON", null, transaction);
					foreach (var lgrbal in lgrbals)
					{
						// Adds the full invoice total to each AP balance period returned above. If
						// the query returns nothing, no AP balance row changes here.
						gw.IncrementOrInsertLedgerBalance(new LedgerBalance
						{
							Id = Guid.NewGuid(),
							LedgerReference = apAccount.Id,
							LedgerAccount = apAccount.AccountNum,
							PostYear = lgrtrn.PostingYear,
							Period = lgrbal.Period,
							Balance = newApInvoice.InvoiceTotal
						});
					}
					Connection.Query("SET IDENTITY_INSERT lgrbal OFF", null, transaction);
					#endregion

					#region For each line item
					// Builds the debit side of the ledger transaction: one line per invoice line,
					// with the same line number and the line Total as the debit amount.
					foreach (var line in newApInvoice.ApInvoiceLineItems)
					{
						var lgrtrnLine = new LedgerTransactionLine
						{
							Id = Guid.NewGuid(),
							LineNum = line.LineNum,
							LedgerTransId = lgrtrn.Id,
							Account = line.LedgerAccountRecnum,
							RecordNum = lgrtrn.RecordNum,
							Subaccount = line.Subaccount,
							DebitAmount = line.Total,
							CreditAmount = 0.0M,
							Description = line.PartDescription
						};

						gw.Insert<LedgerTransactionLine>(new LedgerTransactionLine
						{
							Id = lgrtrnLine.Id,
							LineNum = line.LineNum,
							LedgerTransId = lgrtrnLine.LedgerTransId,
							Account = lgrtrnLine.Account,
							RecordNum = lgrtrn.RecordNum,
							Subaccount = lgrtrnLine.Subaccount,
							DebitAmount = lgrtrnLine.DebitAmount,
							CreditAmount = lgrtrnLine.CreditAmount,
							Description = lgrtrnLine.Description,
						});

						lgrtrn.LedgerTransactionLines.Add(lgrtrnLine);

						// A job cost row is written only when a line has both a cost code and a
						// cost type. Its PostingFlag carries the ledger link number.
						if (line.CostCode != null && line.CostType != null)
						{
							var newJobCost = new
							{
								Id = Guid.NewGuid(),
								Status=0,
								Type=1,
								Period=lgrtrn.Period,
								Description = line.PartDescription,
								Amount = line.Total,
								Date=lgrtrn.Date,
								Job= newApInvoice.JobId,
								CostCode = line.CostCode,
								JobcostUnits=0,
								Reference = string.Empty,
								CostType = line.CostType,
								Alpha = string.Empty,
								Entered =lgrtrn.Entered,
								Invoiced=0,
								Quantity= line.Quantity,
								User = lgrtrn.User,
								Pay = 0,
								Revenue = line.Total,
								Vendor = newApInvoice.VendorId,
								CutOffDate=0,
								VoucherType=11,
								EntryType=1,
								CostFromEst = 1,
								CommericalTransactionType=0,
								ParentRecordType=0,
								ParentInvoiceTransId=0,
								SubcontractorInvoiceNumber=0,
								PostingFlag= lgrtrn.LinkNum,
								PhaseGroupID=0,
								JobIDReverse=0,
								JobCostTransferFlag=0,
								JobCostType=0,
								PostingYear=lgrtrn.PostingYear,
								BatchNumber= 0,
								InvoiceNumber = 0,
								TransactionNumber = lgrtrn.TransactionNum,
								Expense=0,
							};
							gw.Insert<JobCost>(newJobCost);
						}
						// The account is read again for each line, so two lines on the same
						// account each add their debit to the freshly read ending balance.
						var account = gw.GetByRecnumOrDefault<LedgerAccount>(line.LedgerAccountRecnum.Value);
						account.EndingBalance = account.EndingBalance + lgrtrnLine.DebitAmount;
						gw.Update<LedgerAccount>(new
						{
							account.EndingBalance
						}, new
						{
							account.AccountNum
						});
					}
					#endregion

					#region finish LedgerTransaction
					AssureNotNull(newApInvoice.VendorId, nameof(newApInvoice.VendorId));

					var vendor = gw.GetByRecnumOrDefault<ApAccountVendors>(newApInvoice.VendorId.Value);
					var lineNum = newApInvoice.ApInvoiceLineItems.Count() + 1;
					// The credit side of the ledger transaction: the full invoice total against
					// the AP account, with the vendor number as subaccount.
					var lgrtrnCreditLine = new LedgerTransactionLine
					{
						Id = Guid.NewGuid(),
						Description = "A/P Invoice",
						LineNum = lineNum,
						LedgerTransId = lgrtrn.Id,
						RecordNum = lgrtrn.RecordNum,
						Account = apAccountNumber,
						Subaccount = vendor.VendorNum,
						DebitAmount = 0.0M,
						CreditAmount = newApInvoice.InvoiceTotal,
					};
					gw.Insert<LedgerTransactionLine>(lgrtrnCreditLine);
					// The AP account's ending balance grows by the invoice total, matching the
					// credit line.
					apAccount.EndingBalance = apAccount.EndingBalance + newApInvoice.InvoiceTotal;
					gw.Update<LedgerAccount>(new
					{
						apAccount.EndingBalance
					}, new
					{
						apAccount.AccountNum
					});
					#endregion

					#region subaccounts
					// Only lines that name a subaccount update subaccount balances.
					foreach (var line in newApInvoice.ApInvoiceLineItems.Where(line => line.Subaccount.HasValue))
					{
						//update ledger subaccount while inserting/updating balance
						var ledgerSubaccount = Connection.Query<LedgerSubaccount>(@"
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
                        ", new { ParentAccountRecordNum = line.LedgerAccountRecnum, LineRecordNum = line.Subaccount }, transaction: transaction).Single();

						// Subaccount amounts here and in the subbal statement use Price times
						// Quantity, not the line Total used for ledger balances.
						ledgerSubaccount.EndingBalance = ledgerSubaccount.EndingBalance + (line.Price * line.Quantity);
						gw.Update<LedgerSubaccount>(new
						{
							ledgerSubaccount.EndingBalance
						}, new
						{
							ledgerSubaccount.RecordNumber,
							ledgerSubaccount.ControlAccount,
						});

						// Updates the subbal row for this subaccount, year and period when exactly
						// one exists. With zero rows, or with more than one, it inserts a new row
						// holding the amount and a zero budget.
						var sql = @"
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
						Connection.Query(sql, new {
							LedgerSubaccountIdNum = ledgerSubaccount.Id,
							ControllingAcountRecnum = ledgerSubaccount.ControlAccount,
							SubaccountRecnum = ledgerSubaccount.RecordNumber,
							PostingYear = postyr,
							PostingPeriod = curprd,
							Amount = line.Price * line.Quantity
						}, transaction: transaction);
					}
					#endregion

					#region AP Vendor
					// The vendor's current balance grows by the invoice total. The update is keyed
					// on the vendor number.
					vendor.CurrentBalance = vendor.CurrentBalance + newApInvoice.InvoiceTotal;
					gw.Update<ApAccountVendors>(new
					{
						vendor.CurrentBalance
					}, new
					{
						vendor.VendorNum
					});
					#endregion

					#region insert vendorsYtd record
					// Adds the invoice total to the vendor's invoice activity for the fiscal year.
					gw.IncrementOrInsertVendorYearToDate(new VendorYearToDate
					{
						Id = Guid.NewGuid(),
						FiscalYear = postyr,
						VendorNumber = vendor.VendorNum,
						InvoiceActivity = newApInvoice.InvoiceTotal,
					});
					#endregion

					// Caller-supplied Id and RecordNumber are kept. Otherwise a new Guid and the
					// next acpinv recnum are used, and null money fields default to zero.
					newApInvoice.Id = newApInvoice.Id ?? Guid.NewGuid();
					newApInvoice.RecordNumber = newApInvoice.RecordNumber ?? Connection.Query<int>("select max(recnum) from [dbo].[acpinv]", transaction: transaction).Single() + 1;
					// Links the invoice to the ledger transaction written above through its link
					// number.
					newApInvoice.LinkNumber = lgrtrn.LinkNum;
					newApInvoice.SetToPay = newApInvoice.SetToPay ?? 0.0M;
					newApInvoice.AmountPaid = newApInvoice.AmountPaid ?? 0.0M;
					newApInvoice.TotalPaid = newApInvoice.TotalPaid ?? 0.0M;
					newApInvoice.InvoiceBalance = newApInvoice.InvoiceBalance ?? 0.0M;
					newApInvoice.NetDue = newApInvoice.NetDue ?? 0.0M;
					newApInvoice.Period = curprd;
					newApInvoice.PostingYear = postyr;
					newApInvoice.Notes = newApInvoice.Notes ?? "";

					#region ApInvoice
					Connection.Query("SET IDENTITY_INSERT acpinv ON", null, transaction);
					gw.Insert<ApInvoice>(new
					{
						newApInvoice.ApInvoiceLineItems,
						newApInvoice.Id,
						newApInvoice.RecordNumber,
						newApInvoice.InvoiceNumber,
						newApInvoice.OrderNumber,
						newApInvoice.SubcontractNumber,
						newApInvoice.VendorId,
						newApInvoice.JobId,
						newApInvoice.PhaseId,
						newApInvoice.Description,
						newApInvoice.InvoiceDate,
						newApInvoice.DueDate,
						newApInvoice.ReferenceNumber,
						newApInvoice.DiscountDate,
						newApInvoice.Type,
						newApInvoice.Status,
						newApInvoice.SecondaryPayee,
						newApInvoice.UserDefinedField1,
						newApInvoice.UserDefinedField2,
						newApInvoice.Discount,
						newApInvoice.Retention,
						newApInvoice.SetToPay,
						newApInvoice.AmountPaid,
						newApInvoice.DiscCredit,
						newApInvoice.InvoiceTotal,
						newApInvoice.Variance,
						newApInvoice.Freight,
						newApInvoice.TotalPaid,
						newApInvoice.InvoiceBalance,
						newApInvoice.NetDue,
						newApInvoice.Period,
						newApInvoice.EnteredDate,
						newApInvoice.LinkNumber,
						newApInvoice.UserName,
						newApInvoice.BatchNumber,
						newApInvoice.HotList,
						newApInvoice.ShippingNumber,
						newApInvoice.WorkComp,
						newApInvoice.UseTaxRate,
						newApInvoice.Notes,
						newApInvoice.EditVoidRef,
						newApInvoice.SubTotal,
						newApInvoice.HoldbackAmount,
						newApInvoice.HoldBackBilled,
						newApInvoice.HoldBackRemainder,
						newApInvoice.ProvincialSalesTax,
						newApInvoice.QuebecSalesTax,
						newApInvoice.GoodsAndServicesTax,
						newApInvoice.HarmonizedSalesTax,
						newApInvoice.InvoiceAmount,
						newApInvoice.GstOverHstTax,
						newApInvoice.PostingYear,
						newApInvoice.TaxCode,
						newApInvoice.RecieptAmount,
					});
					Connection.Query("SET IDENTITY_INSERT acpinv OFF", null, transaction);

					var lineItems = newApInvoice.ApInvoiceLineItems;
					// The invoice is read back by Id, and its line items are taken from the
					// in-memory list, since the freshly read object is given that list here.
					newApInvoice = gw.GetByIdnumOrDefault<ApInvoice>(newApInvoice.Id.Value);
					newApInvoice.ApInvoiceLineItems = lineItems;
					foreach (var line in newApInvoice.ApInvoiceLineItems)
					{
						// Each line's RecordNum is replaced with the invoice's record number
						// before the line row is inserted. The per-line numbers set earlier were
						// used only for lgrbal rows.
						line.ApInvoiceId = newApInvoice.Id;
						line.RecordNum = newApInvoice.RecordNumber;
						gw.Insert<ApInvoiceLineItem>(new
						{
							line.Id,
							line.ApInvoiceId,
							line.RecordNum,
							line.LineNum,
							line.PartNum,
							line.PartDescription,
							line.AlphaPartNum,
							line.Unit,
							line.Quantity,
							line.Price,
							line.Total,
							line.Holdback,
							line.InvoiceAmount,
							line.TaxCode,
							line.GSTAmount,
							line.PSTAmount,
							line.HSTAmount,
							line.LedgerAccountRecnum,
							line.Subaccount,
							line.Location,
							line.PartSerialNum,
							line.UserDefined,
							line.SubjecttoGST,
							line.GSTAmountOverriden,
							line.SubjecttoPST,
							line.PSTAmountOverriden,
							line.SubjecttoHST,
							line.HSTAmountOverriden,
							line.HoldbackOverriden,
							line.SubcontractLineReferenceNum,
							line.RelatedInvoiceRecordNum,
							line.InsertUser,
						});
					}
					#endregion

					// Commit is the last database step; everything before it can still fail and
					// leave no changes.
					transaction.Commit();

					response.NewId = newApInvoice.RecordNumber.GetValueOrDefault();
					foreach (var line in newApInvoice.ApInvoiceLineItems)
					{
						// LineId echoes the line number, and NewId is the line Guid as 32
						// lowercase hex digits without hyphens.
						response.LineResponses.Add(new InsertLineResponse { LineId = line.LineNum.GetValueOrDefault(), NewId = line.Id.Value.ToString("N").ToLower() });
					}
					return response;
				}
			}
			catch (Exception e)
			{
				response.Success = false;
				response.Exception = new XElement("Exception", e.ToString());
				return response;
			}
		}
	}
}
