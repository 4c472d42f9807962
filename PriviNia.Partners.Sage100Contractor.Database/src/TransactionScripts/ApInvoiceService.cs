/*
 * Reads and writes ledger, payables, job cost and invoice tables through Dapper on a connection
 * the caller passes in. Most inserts put a new Guid in _idnum, run the INSERT, then select the row
 * back by that _idnum, so the returned object holds what the database stored. The two balance
 * updates add an amount to endbal and return the balance before and after the change. No method
 * opens or closes the connection or starts a transaction, so the caller owns both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class ApInvoiceService
    {
        private string ConnectionString { get; set; }
        public ApInvoiceService(
            string connectionString
        )
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Single() throws when recnum matches no actpay row or more than one, so callers must pass
        /// an existing record number.
        /// </summary>
        public AccountPayable GetAccountPayableByRecNum(
            IDbConnection conn,
            long recnum
        )
        {
            return conn.Query<AccountPayable>(@"
				SELECT * FROM [dbo].[actpay]
				WHERE recnum = @recnum
            ", new { recnum }).Single();
        }

        public LedgerAccount GetLedgerAccountByRecNum(
            IDbConnection conn,
            long recnum
        )
        {
            // Like the payables lookup, this throws unless exactly one LgrAct row has this recnum.
            return conn.Query<LedgerAccount>(@"
				SELECT * FROM [dbo].[LgrAct]
				WHERE recnum = @recnum
			",new { recnum }).Single();
        }

        public LedgerTransaction InsertLedgerTransaction(
            IDbConnection conn, 
            LedgerTransaction ledgerTransaction
        )
        {
            // Unlike the other inserts, this one does not set _idnum, so the caller must fill it
            // in; otherwise the trailing SELECT cannot find the new row.
            var sql = @"
			Insert Into lgrtrn 
				(_idnum,trnnum,trndte,pchord,dscrpt,status,srcnum,actprd,entdte,usrnme,lgrrec,ntetxt,postyr) 
				values
				(
					@_idnum,
					@trnnum,
					@trndte,
					@pchord,
					@dscrpt,
					@status,
					@srcnum,
					@actprd,
					@entdte,
					@usrnme,
					@lgrrec,
					@ntetxt,
					@postyr
				);
		
				SELECT 
					*
				FROM [lgrtrn] 
				WHERE [_idnum] = @_idnum
			";

            // Takes the highest existing lgrrec and assigns one above it, or
            // 1 when lgrtrn is empty.
            var ids = conn.Query<long>(@"Select top 1 lgrtrn.lgrrec from lgrtrn Order By lgrrec desc").ToList();

            // TOP 1 returns at most one row, so Single() is safe here; for example, a highest
            // lgrrec of 41 gives 42.
            var recnum = ids.Any() ? ids.Single() + 1 : 1;

            // This changes the caller's object, so after the call it also carries the assigned
            // lgrrec.
            ledgerTransaction.lgrrec = recnum;

            // Dapper binds each @name in the SQL to the property of the same name on
            // ledgerTransaction.
            return conn.Query<LedgerTransaction>(sql, ledgerTransaction).Single();
        }

        public LedgerBalance InsertLedgerBalanceRecord(
            IDbConnection conn, 
            LedgerBalance ledgerBalance
        )
        {
            // Any _idnum the caller set is replaced, so the returned row is always the one just
            // inserted.
            ledgerBalance._idnum = Guid.NewGuid();
            var sql = @"
				Insert Into lgrbal (_idnum,_idref,lgract,postyr,actprd,balnce,budget) values(
					@_idnum,
					@_idref,
					@lgract,
					@postyr,
					@actprd,
					@balnce,
					@budget
				); 
				SELECT * FROM [lgrbal] WHERE [_idnum] = @_idnum
			";

            return conn.Query<LedgerBalance>(sql, ledgerBalance).Single();
        }

        public LedgerTransactionLine InsertLedgerTransactionLine(
            IDbConnection conn, 
            LedgerTransactionLine ledgerTransactionLine
        )
        {
            // A fresh Guid keys the follow-up select, the same way as in the other inserts.
            ledgerTransactionLine._idnum = Guid.NewGuid();
            var sql = @"
				Insert Into lgtnln (_idnum,_idref,recnum,linnum,dscrpt,lgract,subact,dbtamt,crdamt,usrdf1) 
				values
				(
					@_idnum,
					@_idref,
					@recnum,
					@linnum,
					@dscrpt,
					@lgract,
					@subact,
					@dbtamt,
					@crdamt,
					@usrdf1
				)

				select * from lgtnln where _idnum = @_idnum
			";

            return conn.Query<LedgerTransactionLine>(sql, ledgerTransactionLine).Single();
        }

        public IEnumerable<LedgerBalance> GetBalancesToUpdate(
            IDbConnection conn, 
            long lgract, 
            int postyr, 
            int actprd, 
            int actprdMax
        )
        {
            var kvps = new { lgract, postyr, actprd, actprdMax };

            // Both period bounds are inclusive: actprd 3 and actprdMax 12 return periods 3 through
            // 12 of postyr for the account, in recnum order.
            var sql = @"
				Select *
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
			";

            return conn.Query<LedgerBalance>(sql, kvps);
        }

        public BalanceChange UpdateLedgerAccountBalance(
            IDbConnection conn,
            LedgerAccount account,
            decimal amountToAdd
        )
        {
            // The call uses account.recnum, so a null account throws before any SQL runs.
            return UpdateLedgerAccountBalance(conn, account.recnum, amountToAdd);
        }

        public BalanceChange UpdateLedgerAccountBalance(
            IDbConnection conn,
            long accountNum,
            decimal amountToAdd
        )
        {
            var kvps = new { amountToAdd, recnum = accountNum };

            // The balance is read, changed and read again in one batch. For example, endbal 100.00
            // with amountToAdd -25.50 gives StartBalance 100.00 and EndBalance 74.50. If no row
            // has this recnum, both variables stay NULL.
            var sql = @"
				declare @startingBalance decimal(12,2);
				declare @endingBalance decimal(12,2);

				select
					@startingBalance = endbal
				from lgract
				where (recnum = @recnum)

				UPDATE lgract 
				SET 
					endbal = endbal + @amountToAdd 
				WHERE (recnum = @recnum)

				select
					@endingBalance = endbal
				from lgract
				where (recnum = @recnum)

				select StartBalance = @startingBalance, EndBalance = @endingBalance
			";

            return conn.Query<BalanceChange>(sql, kvps).Single();
        }

        public BalanceChange UpdateVendorEndBalance(IDbConnection conn,
            AccountPayable account,
            decimal amountToAdd
        )
        {
            return UpdateVendorEndBalance(conn, account.recnum, amountToAdd);
        }

        public BalanceChange UpdateVendorEndBalance(IDbConnection conn,
            long accountNum,
            decimal amountToAdd
        )
        {
            // The anonymous members must keep the names endbal and recnum1, because the SQL refers
            // to @endbal and @recnum1.
            var kvps = new { endbal = amountToAdd, recnum1 = accountNum };

            // This works like the ledger account update but on actpay. A negative amount lowers
            // the vendor balance.
            var sql = @"
				declare @startingBalance decimal(12,2);
				declare @endingBalance decimal(12,2);

				select
					@startingBalance = endbal
				from actpay
				where (recnum = @recnum1)

				UPDATE actpay 
					SET endbal = endbal + @endbal 
				WHERE (recnum = @recnum1)

				select
					@endingBalance = endbal
				from actpay
				where (recnum = @recnum1)

				select StartBalance = @startingBalance, EndBalance = @endingBalance
			";

            return conn.Query<BalanceChange>(sql, kvps).Single();
        }

        public Guid GetVendorIdFromRecNum(IDbConnection conn, long recnum1)
        {
            const string sql = @"
				Select 
					_idnum 
				From actpay 
				WHERE (recnum = @recnum1)
			";

            // Throws unless exactly one actpay row matches, so the caller always gets a real
            // vendor Guid.
            return conn.Query<Guid>(sql, new { recnum1 }).Single();
        }

        /// <summary>
        /// _idnum comes from the caller here and is not generated.
        /// </summary>
        public decimal InsertVendorYearEndTotal(
            IDbConnection conn, 
            VendorYearToDate vendorYearEndTotal
        )
        {
            var sql = @"
				Insert Into vndytd (_idnum,_idref,vndnum,fscyer,ytdact) 
				values
				(
					@_idnum,
					@_idref,
					@vndnum,
					@fscyer,
					@ytdact
				)
			";

            // Execute returns the number of rows affected, widened to decimal. It is not a
            // balance.
            return conn.Execute(sql, vendorYearEndTotal);
        }

        public JobCost InsertJobCost(
            IDbConnection conn,
            JobCost jobCost
        )
        {
            // The new Guid both keys the insert and lets the SELECT return this exact job cost
            // row.
            jobCost._idnum = Guid.NewGuid();
            var sql = @"
				Insert Into jobcst 
				(
					_idnum,wrkord,jobnum,trnnum,dscrpt,trndte,entdte,actprd,
					srcnum,status,bllsts,phsnum,cstcde,csttyp,vndnum,cstamt,
					blgamt,lgrrec,usrnme,ntetxt,postyr
				) 
				values
				(
					@_idnum, @wrkord, @jobnum ,@trnnum, @dscrpt, @trndte, @entdte, 
					@actprd, @srcnum, @status, @bllsts, @phsnum, @cstcde, @csttyp, 
					@vndnum, @cstamt, @blgamt, @lgrrec, @usrnme, @ntetxt, @postyr
				);

				SELECT * FROM [jobcst] WHERE [_idnum] = @_idnum
			";

            return conn.Query<JobCost>(sql, jobCost).Single();
        }

        public ApInvoice InsertApInvoice(
            IDbConnection conn,
            ApInvoice apInvoice
        )
        {
            // Overwrites any caller _idnum so the following SELECT returns just this invoice.
            apInvoice._idnum = Guid.NewGuid();
            var sql = @"
				Insert Into acpinv 
				(
					_idnum,invnum,pchord,ctcnum,vndnum,jobnum,phsnum,dscrpt,invdte,duedte,refnum,
					dscdte,invtyp,status,usrdf1,usrdf2,dscavl,retain,setpay,amtpad,dsctkn,invttl,
					adjust,freigh,ttlpad,invbal,invnet,actper,entdte,lgrrec,usrnme,btcnum,hotlst,
					shpnum,cmpamt,usetax,ntetxt,vodrec,subttl,hldamt,hldbll,hldrem,pstamt,qstamt,
					gstamt,hstamt,invamt,slstax,postyr,taxcde,rcpamt
				) 
				values
				(
					@_idnum,@invnum,@pchord,@ctcnum,@vndnum,@jobnum,@phsnum,@dscrpt,@invdte,@duedte,
					@refnum,@dscdte,@invtyp,@status,@usrdf1,@usrdf2,@dscavl,@retain,@setpay,@amtpad,
					@dsctkn,@invttl,@adjust,@freigh,@ttlpad,@invbal,@invnet,@actper,@entdte,@lgrrec,
					@usrnme,@btcnum,@hotlst,@shpnum,@cmpamt,@usetax,@ntetxt,@vodrec,@subttl,@hldamt,
					@hldbll,@hldrem,@pstamt,@qstamt,@gstamt,@hstamt,@invamt,@slstax,@postyr,@taxcde,
					@rcpamt
				); 

				SELECT * FROM [acpinv] WHERE [_idnum] = @_idnum
			";

            // The returned ApInvoice comes from the database row, so its columns hold what was
            // stored.
            return conn.Query<ApInvoice>(sql, apInvoice).Single();
        }
    }

    
}
