/*
 * Declares four ways to apply a transaction total to ledger balances for a posting year and
 * period, for a whole account or for one subaccount under it, each with a plain and a SinglePeriod
 * form.
 */
namespace Velrilin.Attachments.Sage100.SystemInterfaces.gl._2.ledger_balances
{
    public interface ILedgerBalancesDataWriter
    {
        /// <summary>
        /// The caller supplies the open connection and transaction, so the balance change commits
        /// or rolls back together with the caller's other writes.
        /// </summary>
        void SettleLedgerBalances(System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans, int postYear, int postPeriod, long accountId, decimal transactionTotal);
        void SettleLedgerBalancesSinglePeriod(System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans, int postYear, int postPeriod, long accountId, decimal transactionTotal);
        void SettleSubaccountLedgerBalances(System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans, int postYear, int postPeriod, long accountId, long subaccountId, decimal transactionTotal);
        void SettleSubaccountLedgerBalancesSinglePeriod(System.Data.SqlClient.SqlConnection conn, System.Data.SqlClient.SqlTransaction trans, int postYear, int postPeriod, long accountId, long subaccountId, decimal transactionTotal);
    }
}
