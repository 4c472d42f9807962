/*
 * Writes a ledger transaction model to the database and keeps the balance tables in step with it.
 * RunScriptAsync inserts the lgrtrn header using ids it computes itself, then inserts one line per
 * model line item. For each line it adjusts lgrbal rows and, when a subaccount matches, subbal
 * rows. These rows run from the transaction's month through month 12 of its year. Every query and
 * write uses the connection and transaction given to the constructor, which the DatabaseGateway
 * shares.
 */
using Dapper;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor.Download
{
	public class LedgerTransactionScript
    {
		IDbConnection Connection { get; }
		public IDbTransaction Transaction { get; }
		DatabaseGateway DatabaseGateway { get; }

		public LedgerTransactionScript(IDbConnection connection, IDbTransaction transaction)
		{
			this.Connection = connection;
			this.Transaction = transaction; 
			// The gateway is built on the same connection and transaction, so its writes join the
			// raw queries in one unit of work.
			this.DatabaseGateway = new DatabaseGateway(connection, transaction);
		}

		/// <summary>
		/// Runs synchronously and returns a completed task holding the id string that the gateway's
		/// Insert returns for the header.
		/// </summary>
		public Task<string> RunScriptAsync(Models.LedgerTransaction ledgerTransaction)
		{
			var ledgerTransactionCreate = this.CreateLedgerTransactionDatabaseObject(ledgerTransaction);

			// Identity insert lets the header's explicit Id be written. SQL Server allows this on
			// only one table per session, so it is switched off right after the insert.
			this.Connection.Query("SET IDENTITY_INSERT lgrtrn ON", null, this.Transaction);

			var ledgerTransactionId = this.DatabaseGateway.Insert<Database.DatabaseModels.LedgerTransaction>(ledgerTransactionCreate);

			this.Connection.Query("SET IDENTITY_INSERT lgrtrn OFF", null, this.Transaction);

			// Deferred query that the loop below enumerates once. Each line links to the header
			// through its _idref and RecordNumber, and LineNum counts from 1. Account is the
			// subaccount's control account when one is set; otherwise it is Account.Id parsed as
			// an int, which throws if the value is not numeric.
			var costItems = ledgerTransaction.LineItems.Select((line, index) => new LedgerTransactionLine
			{
				Id = Guid.NewGuid(),
				LedgerTransId = ledgerTransactionCreate._idref,
				RecordNum = ledgerTransactionCreate.RecordNumber,
				LineNum = index + 1,
				Description = line.Description,
				Account = line.Subaccount?.ControlAccount ?? int.Parse(line.Account.Id),
				CreditAmount =  line.Type == JournalEntryLineItemType.Credit ? line.Amount : 0,
				DebitAmount =  line.Type == JournalEntryLineItemType.Debit ? line.Amount : 0,
				Subaccount = line.Subaccount?.RecordNumber
			});
			

			// Loaded once, so each line's lookups below run in memory.
			var allAccounts = this.DatabaseGateway.GetAll<LedgerAccount>().ToArray();
			var allSubAccounts = this.DatabaseGateway.GetAll<LedgerSubaccount>().ToArray();

			foreach (var line in costItems)
			{
				this.DatabaseGateway.Insert<LedgerTransactionLine>(this.GetTransactionLineAnon(line));

				// Single throws when zero or several accounts match. When no subaccount matches,
				// SingleOrDefault gives null and the subaccount update is skipped.
				var account = allAccounts.Single(s => s.AccountNum == line.Account);
				var subAccount = allSubAccounts.SingleOrDefault(s => s.ControlAccount == line.Account && s.RecordNumber == line.Subaccount);
				
					// Debits lower balances and credits raise them by the line amount; a line with zero
					// or negative amounts changes no balance.
					if (line.DebitAmount > 0)
					{
						this.UpdateBalances(account, ledgerTransaction.Date.Year, ledgerTransaction.Date.Month, line.DebitAmount);

						if (subAccount != null)
						{
							this.UpdateSubBalances(account, subAccount, ledgerTransaction.Date.Year, ledgerTransaction.Date.Month, line.DebitAmount);
						}
					}

					if (line.CreditAmount > 0)
					{
						this.UpdateBalances(account, ledgerTransaction.Date.Year, ledgerTransaction.Date.Month, -line.CreditAmount);

						if (subAccount != null)
						{
							this.UpdateSubBalances(account, subAccount, ledgerTransaction.Date.Year, ledgerTransaction.Date.Month, -line.CreditAmount);
						}
					}
				
			}

			return Task.FromResult(ledgerTransactionId);
		}

		private dynamic CreateLedgerTransactionDatabaseObject(Models.LedgerTransaction ledgerTransaction)
		{
			// New ids are one above the current maxima, read inside the same transaction. For
			// example, if max recnum is 41, the header gets Id 42 and, when no TransactionNumber
			// is given, TransNo "42".
			var newId = this.Connection.Query<int>("select max(recnum) from [dbo].[lgrtrn]", null, this.Transaction).Single() + 1;
			var newRefId = this.Connection.Query<int>("select max(lgrrec) from [dbo].[lgrtrn]", null, this.Transaction).Single() + 1;
			
			return new
			{
				Id=newId,
				_idref = Guid.NewGuid(),
				RecordNumber = newRefId,
				TransNo = ledgerTransaction.TransactionNumber ?? newId.ToString(),
				Date = ledgerTransaction.Date,
				Descrip = ledgerTransaction.Description,
				Notes = ledgerTransaction.Notes ?? String.Empty,
				Origin = 1,
				Month = ledgerTransaction.Date.Month,
				Post = ledgerTransaction.Date,
				Year = ledgerTransaction.Date.Year,
				JournalID = 3
			};
		}
		
		/// <summary>
		/// Projects the line onto the insert's column names, renaming Id to _idref.
		/// </summary>
		private object GetTransactionLineAnon(LedgerTransactionLine line)
		{
			return new
			{
				_idref = line.Id,
				line.LedgerTransId,
				line.RecordNum,
				line.LineNum,
				line.Description,
				line.Account,
				line.DebitAmount,
				line.CreditAmount,
				line.Subaccount
			};
		}

		/// <summary>
		/// Subtracts amountPaid from each lgrbal row for this account in the posting year whose
		/// period is between the given period and 12, then writes each row back by Id. For example,
		/// a debit of 100 dated in April lowers periods 4 through 12 by 100 each.
		/// </summary>
		private void UpdateBalances(LedgerAccount account, int? postingYear, int? period, decimal? amountPaid)
		{


			var curYearBalances = this.Connection.Query<LedgerBalance>(
				@"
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
				        ", new { lgract = account.AccountNum, postyr = postingYear, actprd = period, actprdMax = 12 },  this.Transaction);

			foreach (var balance in curYearBalances)
			{
				balance.Balance = balance.Balance - amountPaid;
                
                this.DatabaseGateway.Update<LedgerBalance>(
                    new { balance.Balance }, 
                    new { balance.Id });
                
            }
		}

		/// <summary>
		/// Makes the same adjustment in subbal, limited to rows for this control account and the
		/// subaccount's record number.
		/// </summary>
		private void UpdateSubBalances(LedgerAccount account, LedgerSubaccount subAccount, int? postingYear, int? period, decimal? amountPaid)
		{


			var curYearBalances = this.Connection.Query<LedgerSubBalance>(
				@"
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
				        ", new { ctract = account.AccountNum, subact = subAccount.RecordNumber, postyr = postingYear, actprd = period, actprdMax = 12 }, this.Transaction);

			foreach (var balance in curYearBalances)
			{
				
					balance.Balance = balance.Balance - amountPaid;

					this.DatabaseGateway.Update<LedgerSubBalance>(new { balance.Balance }, new { balance.Id });
				
			}
		}
	}
}
