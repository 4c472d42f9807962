/*
 * Applies a posted amount to the ledger's balance tables: per-period rows in lgrbal for accounts
 * and in subbal for subaccounts, plus the running endbal on the lgract or lgrsub row. Each of the
 * four methods first reads and locks the account or subaccount row, then inserts or updates the
 * row for the given year and period, and finishes by adding the amount to endbal. The two methods
 * without SinglePeriod in their name also seed a newly created row from the latest earlier row,
 * and add the amount to later rows of the same year. Every statement runs on the caller's
 * connection and transaction and none commits, so the caller decides whether the whole posting
 * stands.
 */
using Velrilin.Attachments.Sage100.ConfigModels;
using Dapper;
using System.Linq;
using System.Data.SqlClient;
using GnetLogger;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.gl._2.ledger_balances
{
    /// <summary>
    /// Declares no fields of its own; each method works only through the connection and transaction
    /// passed to it.
    /// </summary>
    public class LedgerBalancesDataWriter : DataWriterBase, ILedgerBalancesDataWriter
    {




        /// <summary>
        /// Passes the system config and logger to DataWriterBase and sets nothing else.
        /// </summary>
        public LedgerBalancesDataWriter(Sage100SystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// The batch inserts the row and then selects its recnum by the new _idnum, cast to bigint
        /// so ExecuteScalar&lt;long&gt; can read it; that key is what later updates pass as
        /// recnum1.
        /// </summary>
        private const string CreateLedgerBalanceRecordSql = @"Insert Into lgrbal (_idnum,_idref,lgract,postyr,actprd,balnce,budget) 
              values(@_idnum,@_idref,@lgract,@postyr,@actprd,@balnce,@budget);
              SELECT CAST([recnum] as bigint) FROM [lgrbal] WHERE [_idnum] = @_idnum";
        /// <summary>
        /// Changes only balnce, leaving budget and the other columns as inserted; recnum1 is the
        /// key of the row to change.
        /// </summary>
        private const string UpdateLedgerBalanceSql = @"UPDATE lgrbal SET balnce = @balnce WHERE (recnum = @recnum1)";
        /// <summary>
        /// Same pattern as the account insert, with ctract holding the account id and subact the
        /// subaccount id, so a balance row belongs to one account and subaccount pair.
        /// </summary>
        private const string CreateSubaccountLedgerBalanceRecordSql = @"Insert Into subbal (_idnum,_idref,ctract,subact,postyr,actprd,balnce,budget)
              values(@_idnum,@_idref,@ctract,@subact,@postyr,@actprd,@balnce,@budget);
              SELECT CAST([recnum] as bigint) FROM [subbal] WHERE [_idnum] = @_idnum";
        private const string UpdateSubaccountLedgerBalanceSql = @"UPDATE subbal SET balnce = @balnce WHERE (recnum = @recnum1)";

        /// <summary>
        /// Adds transactionTotal to one period's row only, with no look at earlier or later
        /// periods. With a total of 100 and endbal 500, a missing row is inserted with balnce 100,
        /// an existing row at 250 becomes 350, and endbal becomes 600 either way.
        /// </summary>
        public void SettleLedgerBalancesSinglePeriod(SqlConnection conn, SqlTransaction trans, int postYear, int postPeriod, long accountId, decimal transactionTotal)
        {
            // QuerySingle throws when the account does not exist, so nothing is written for an
            // unknown accountId. The account row stays locked until the transaction ends, so
            // concurrent postings to it wait and read the balances it leaves.
            var account = conn.QuerySingle("SELECT * FROM lgract WITH (UPDLOCK, HOLDLOCK) WHERE recnum = @account", new { account = accountId }, transaction: trans);

            // get the lgr account prefix to use with specific balance record
            var lgrPrefix = account._idnum.ToString();
            // find ledger balance row
            var lgrBalance = conn.QuerySingleOrDefault("SELECT * FROM lgrbal WHERE lgract = @account AND postyr = @postYear and actprd = @postPeriod", new { account = accountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
            // A null result means no row exists yet for this account, year and period.
            if (lgrBalance == null)
            {
                // insert new record
                
                var newIdNum = GetNewIdNum(conn, trans);
                // The new row starts at transactionTotal alone; the returned recnum is not used
                // further in this method.
                var newLgrBalanceId = conn.ExecuteScalar<long>(CreateLedgerBalanceRecordSql, new
                {
                    _idnum = newIdNum,
                    _idref = lgrPrefix,
                    lgract = accountId, postyr = postYear, actprd = postPeriod,
                    balnce = transactionTotal, budget = 0.00m
                }, transaction: trans);

            }
            else
            {
                // update
                var updatedBalance = decimal.Parse(lgrBalance.balnce.ToString()) + transactionTotal;
                
                // recnum comes back as a dynamic value, so it goes through its text form to become
                // a long parameter, just as balnce does to become a decimal.
                conn.Execute(UpdateLedgerBalanceSql, new
                {
                    balnce = updatedBalance,
                    recnum1 = long.Parse(lgrBalance.recnum.ToString())
                }, transaction: trans);
            }
            // get the current ending balance
            var currentEndingBalance = decimal.Parse(account.endbal.ToString()) + transactionTotal;

            // update the account record
            conn.Execute("UPDATE lgract SET endbal = @endbal WHERE (recnum = @accountId)",
                new { endbal = currentEndingBalance, accountId }, transaction: trans);
        }

        /// <summary>
        /// Same flow as SettleLedgerBalances for one subaccount of an account: lock the lgrsub row,
        /// create or raise the period row in subbal, raise later rows of the same year, then add to
        /// endbal.
        /// </summary>
        public void SettleSubaccountLedgerBalances(SqlConnection conn, SqlTransaction trans, int postYear, int postPeriod, long accountId, long subaccountId, decimal transactionTotal)
        {
            // The row must match both subaccountId and accountId; QuerySingle throws if that pair
            // has no row, so nothing is written, and the lock holds other postings to this
            // subaccount until the transaction ends.
            var subaccount = conn.QuerySingle("SELECT * FROM lgrsub WITH (UPDLOCK, HOLDLOCK) WHERE recnum = @subaccountId AND ctract = @accountId", new { subaccountId = subaccountId, accountId = accountId }, transaction: trans);
            // get the lgr account prefix to use with specific balance record
            var lgrPrefix = subaccount._idnum.ToString();
            // find ledger balance row
            var subBalance = conn.QuerySingleOrDefault("SELECT * FROM subbal WHERE ctract = @account AND subact = @subaccountId AND postyr = @postYear and actprd = @postPeriod", new { account = accountId, subaccountId = subaccountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
            if (subBalance == null)
            {
                // create new record
                
                var newIdNum = GetNewIdNum(conn, trans);
                // Inserted with a zero balance first; the returned recnum identifies the row to
                // set once the earlier balance row is found below.
                var newLgrBalanceId = conn.ExecuteScalar<long>(CreateSubaccountLedgerBalanceRecordSql, new
                {
                    _idnum = newIdNum,
                    _idref = lgrPrefix,
                    ctract = accountId, subact = subaccountId, postyr = postYear, actprd = postPeriod,
                    balnce = 0.00m, budget = 0.00m
                }, transaction: trans);

                //fix DTS issue - first balance record for a new subaccount does not respect previous ending balance - need to update subaccount beginning balance for initial balance record
                var previousBalance = conn.QuerySingleOrDefault("SELECT TOP (1) * FROM subbal WHERE ctract = @account AND subact = @subaccountId AND (postyr < @postYear OR (postyr = @postYear AND actprd < @postPeriod)) ORDER BY postyr DESC, actprd DESC", new { account =  accountId, subaccountId = subaccountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
                // With no earlier row for this subaccount, the new row carries only this posting's
                // amount.
                if (previousBalance == null)
                {
                    // update newly added record
                    conn.Execute(UpdateSubaccountLedgerBalanceSql, new { balnce = transactionTotal, recnum1 = newLgrBalanceId}, transaction: trans);
                }
                else
                {
                    // Otherwise the new row continues from the closest earlier period: a period 2
                    // row at 400 and a total of 100 give 500 for a new period 3 row.
                    conn.Execute(UpdateSubaccountLedgerBalanceSql, new
                    {
                        balnce = (decimal.Parse(previousBalance.balnce.ToString()) + transactionTotal),
                        recnum1 = newLgrBalanceId
                    }, transaction: trans);
                }
            }
            else
            {
                // update
                var updatedBalance = decimal.Parse(subBalance.balnce.ToString()) + transactionTotal;
                // An existing row already reflects earlier periods, so the amount is simply added
                // to it.
                conn.Execute(UpdateSubaccountLedgerBalanceSql, new { balnce = updatedBalance, recnum1 = long.Parse(subBalance.recnum.ToString()) },
                    transaction: trans);
            }

            // update all future records
            var subaccountBalances = conn.Query("SELECT * FROM subbal WHERE ctract = @account AND subact = @subaccountId AND  postyr = @postYear and actprd > @postPeriod", new { account = accountId, subaccountId = subaccountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
            // Only periods postPeriod+1 through 12 of the same postYear are visited; when
            // postPeriod is 12 or more the loop runs zero times, and fetched rows with actprd
            // above 12 are left unchanged.
            for (int period = postPeriod + 1; period <= 12; period++)
            {
                // SingleOrDefault throws if two rows share a period, which stops the posting
                // before the remaining later periods change; a period with no row is simply
                // skipped.
                var futureBalance = subaccountBalances.SingleOrDefault(b => b.actprd == period);
                if (futureBalance != null)
                {
                    // Each later row rises by the same amount: rows for periods 5 and 7 at 600 and
                    // 650 become 700 and 750 after a total of 100 is posted to period 3.
                    conn.Execute(UpdateSubaccountLedgerBalanceSql, new { balnce = futureBalance.balnce + transactionTotal, recnum1 = futureBalance.recnum }, transaction: trans);
                }
            }
            // update the subaccount record
            var currentSubaccountEndingBalance = decimal.Parse(subaccount.endbal.ToString()) + transactionTotal;

            // endbal was read under the lock at the start, so adding the amount to it builds on
            // the value other postings to this subaccount have to wait behind.
            conn.Execute("UPDATE lgrsub SET endbal = @endbal WHERE (recnum = @subaccountId) AND (ctract = @accountId)", new { endbal = currentSubaccountEndingBalance, subaccountId = subaccountId, accountId = accountId }, transaction: trans);
        }

        /// <summary>
        /// Single-period counterpart for a subaccount: only the subbal row for postYear and
        /// postPeriod and the endbal on lgrsub change; a new row starts at transactionTotal, with
        /// no earlier-row lookup and no change to later periods.
        /// </summary>
        public void SettleSubaccountLedgerBalancesSinglePeriod(SqlConnection conn, SqlTransaction trans, int postYear, int postPeriod, long accountId, long subaccountId, decimal transactionTotal)
        {
            // Same lookup and lock as in SettleSubaccountLedgerBalances; a missing account and
            // subaccount pair throws before any write.
            var subaccount = conn.QuerySingle("SELECT * FROM lgrsub WITH (UPDLOCK, HOLDLOCK) WHERE recnum = @subaccountId AND ctract = @accountId", new { subaccountId = subaccountId, accountId = accountId }, transaction: trans);
            // get the lgr account prefix to use with specific balance record
            var lgrPrefix = subaccount._idnum.ToString();
            // find ledger balance row
            var subBalance = conn.QuerySingleOrDefault("SELECT * FROM subbal WHERE ctract = @account AND subact = @subaccountId AND postyr = @postYear and actprd = @postPeriod", new { account = accountId, subaccountId = subaccountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
            // A null result means no subbal row yet for this subaccount, year and period.
            if (subBalance == null)
            {
                // create new record
                
                var newIdNum = GetNewIdNum(conn, trans);
                // Created holding only this posting's amount.
                var newLgrBalanceId = conn.ExecuteScalar<long>(CreateSubaccountLedgerBalanceRecordSql, new
                {
                    _idnum = newIdNum,
                    _idref = lgrPrefix,
                    ctract = accountId, subact = subaccountId, postyr = postYear, actprd = postPeriod,
                    balnce = transactionTotal, budget = 0.00m
                }, transaction: trans);
            }
            else
            {
                // update
                var updatedBalance = decimal.Parse(subBalance.balnce.ToString()) + transactionTotal;
                // Adds to the existing period balance; recnum goes through its text form to become
                // a long key.
                conn.Execute(UpdateSubaccountLedgerBalanceSql, new
                {
                    balnce = updatedBalance,
                    recnum1 = long.Parse(subBalance.recnum.ToString())
                }, transaction: trans);
            }
            // update the subaccount record
            var currentSubaccountEndingBalance = decimal.Parse(subaccount.endbal.ToString()) + transactionTotal;

            // endbal grows by the amount whichever branch ran above.
            conn.Execute("UPDATE lgrsub SET endbal = @endbal WHERE (recnum = @subaccountId) AND (ctract = @accountId)", new { endbal = currentSubaccountEndingBalance, subaccountId = subaccountId, accountId = accountId }, transaction: trans);
        }

        /// <summary>
        /// Posts to an account while keeping its period balances cumulative. With endbal 500, a
        /// total of 100 to period 3, no period 3 row and a period 2 row at 400: the new row gets
        /// 500, later rows of the same year each rise by 100, and endbal becomes 600.
        /// </summary>
        public void SettleLedgerBalances(SqlConnection conn, SqlTransaction trans, int postYear, int postPeriod, long accountId, decimal transactionTotal)
        {
            // The endbal read here under the lock is the base for the final update at the end of
            // the method.
            var account = conn.QuerySingle("SELECT * FROM lgract WITH (UPDLOCK, HOLDLOCK) WHERE recnum = @account", new { account = accountId }, transaction: trans);

            // get the lgr account prefix to use with specific balance record
            var lgrPrefix = account._idnum.ToString();
            // find ledger balance row
            var lgrBalance = conn.QuerySingleOrDefault("SELECT * FROM lgrbal WHERE lgract = @account AND postyr = @postYear and actprd = @postPeriod", new { account = accountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
            if (lgrBalance == null)
            {
                // insert new record
                
                var newIdNum = GetNewIdNum(conn, trans);
                // The row is inserted with balnce 0 and set in a second step, using the recnum
                // of the new row once the row before it is found.
                var newLgrBalanceId = conn.ExecuteScalar<long>(CreateLedgerBalanceRecordSql, new
                {
                    _idnum = newIdNum,
                    _idref = lgrPrefix,
                    lgract = accountId, postyr = postYear, actprd = postPeriod,
                    balnce = 0.00m, budget = 0.00m
                }, transaction: trans);
                
                //fix DTS issue - first balance record for a new account does not respect previous ending balance - need to update account beginning balance for initial balance record
                var previousBalance = conn.QuerySingleOrDefault("SELECT TOP (1) * FROM lgrbal WHERE lgract = @account AND (postyr < @postYear OR (postyr = @postYear AND actprd < @postPeriod)) ORDER BY postyr DESC, actprd DESC", new { account = accountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
                // When the account has no row before this year and period, the new row holds just
                // transactionTotal.
                if (previousBalance == null)
                {
                    // update newly added record
                    conn.Execute(UpdateLedgerBalanceSql, new { balnce = transactionTotal, recnum1 = newLgrBalanceId}, transaction: trans);
                }
                else
                {
                    // The earlier row is the latest by year and then period, so a row from an
                    // earlier year is used when the current year has none before postPeriod.
                    conn.Execute(UpdateLedgerBalanceSql, new
                    {
                        balnce = (decimal.Parse(previousBalance.balnce.ToString()) + transactionTotal),
                        recnum1 = newLgrBalanceId
                    }, transaction: trans);
                }
            }
            else
            {
                // update
                var updatedBalance = decimal.Parse(lgrBalance.balnce.ToString()) + transactionTotal;
                
                conn.Execute(UpdateLedgerBalanceSql, new
                {
                    balnce = updatedBalance,
                    recnum1 = long.Parse(lgrBalance.recnum.ToString())
                }, transaction: trans);
            }

            // Reads every later row of the same year in one query; the loop below matches them to
            // periods in memory.
            var accountBalances = conn.Query("SELECT * FROM lgrbal WHERE lgract = @account AND postyr = @postYear and actprd > @postPeriod", new { account = accountId, postYear = postYear, postPeriod = postPeriod }, transaction: trans);
            for (int period = postPeriod + 1; period <= 12; period++)
            {
                var futureBalance = accountBalances.SingleOrDefault(b => b.actprd == period);
                if (futureBalance != null)
                {

                    // Each matched later row rises by transactionTotal, so the running totals stay
                    // in step with the period just changed.
                    conn.Execute(UpdateLedgerBalanceSql, new { balnce = futureBalance.balnce + transactionTotal, recnum1 = futureBalance.recnum }, transaction: trans);
                }
            }

            // get the current ending balance
            var currentEndingBalance = decimal.Parse(account.endbal.ToString()) + transactionTotal;

            // update the account record
            conn.Execute("UPDATE lgract SET endbal = @endbal WHERE (recnum = @accountId)", new { endbal = currentEndingBalance, accountId = accountId }, transaction: trans);
        }
    }
    
}
