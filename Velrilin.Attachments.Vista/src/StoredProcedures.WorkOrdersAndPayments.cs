/*
 * Calls SQL Server stored procedures for work order numbering, an equipment check, AR payment
 * detail, PO change cost, and AP batch validation and posting. Each method follows one pattern: it
 * fills a Dapper DynamicParameters bag with typed inputs and declares output and return-value
 * slots. It then runs the procedure on the connection of the transaction the caller passes in, and
 * reads those slots back into a string or tuple. The methods share no state; the caller owns the
 * transaction and decides when to commit or roll back.
 */
using Dapper;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista
{
    internal partial class StoredProcedures
    {
        /// <summary>
        /// Returns the procedure's RETURN code, its message and the work order number output.
        /// </summary>
        public static (int rcode, string msg, int? wonumber) bspEMWOAutoSeq(int emco, object shop, object equipment, string autoopt, IDbTransaction tran)
        {
            var p = new DynamicParameters();
            p.Add("@emco", emco, DbType.Int32, ParameterDirection.Input);
            p.Add("@shop", shop, DbType.String, ParameterDirection.Input);
            // The form status is always sent as the fixed value "Y"; callers have no way to change
            // it.
            p.Add("@formstatus", "Y", DbType.String, ParameterDirection.Input);
            p.Add("@autoopt", autoopt, DbType.String, ParameterDirection.Input);
            // A null equipment becomes an empty string, so with equipment null the procedure
            // receives @equipnum = "" rather than a NULL parameter.
            p.Add("@equipnum", equipment ?? string.Empty, DbType.String, ParameterDirection.Input);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            // Read back as int? below, so a NULL output comes back as null instead of failing the
            // read.
            p.Add("@wonumber", null, DbType.Int32, ParameterDirection.Output);

            var conn = tran.Connection;

            // The transaction must be passed as well as its connection, because SqlClient refuses
            // to run a command without it on a connection that has a pending local transaction.
            conn.Execute("bspEMWOAutoSeq", p, tran, commandType: CommandType.StoredProcedure);

            // Output and return-value slots are filled only once Execute has returned, so these
            // reads must stay after the call.
            return (
                p.Get<int>("@rcode"),
                p.Get<string>("@msg"),p.Get<int?>("@wonumber"));
        }



        // =========================================================================
        // EQUIPMENT CHECK (Can this equipment be placed in this work order?)
        // =========================================================================
        internal static string vspEMWHEquipChangeOK(object emco, object workorder, object equipment, IDbTransaction tran)
        {
            // Only the error message comes back; no return-code slot is declared, so the result
            // depends solely on what the procedure writes to @errmsg.
            var p = new DynamicParameters();
            // emco arrives as object but is sent as Int32, so the value must be convertible to an
            // integer by the provider or the call fails.
            p.Add("@emco", emco, DbType.Int32, ParameterDirection.Input);
            // workorder and equipment are also untyped objects sent as strings; unlike
            // bspEMWOAutoSeq, a null equipment is not replaced with an empty string here.
            p.Add("@workorder", workorder, DbType.String, ParameterDirection.Input);
            p.Add("@equip", equipment, DbType.String, ParameterDirection.Input);
            p.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);

            var conn = tran.Connection;

            conn.Execute("vspEMWHEquipChangeOK", p, tran, commandType: CommandType.StoredProcedure);

            return p.Get<string>("@errmsg");
        }

        // procedure [dbo].[bspARPmtDetailUpdate]
        internal static string bspARPmtDetailUpdate(
            int co,
            string mth,
            int batchId,
            int batchSeq,
            int arLine,
            decimal amount,
            decimal taxAmount,
            decimal retainage,
            decimal financeChg,
            decimal discTaken,
            decimal taxDisc,
            string applyMth,
            int applyTrans,
            int applyLine,
            int retgTax,
            IDbTransaction tran)
        {
            // Each argument maps one to one onto a named procedure parameter. Only @errmsg is read
            // back, and no return-value slot is declared, so the procedure's return code is not
            // visible to the caller.
            var p = new DynamicParameters();
            p.Add("@Co", co, DbType.Int32, ParameterDirection.Input);
            // The month is passed as a string here and in vspARPmtDetailApplyTotals, while the PO
            // and AP methods send it as DateTime; the string's format is the caller's
            // responsibility.
            p.Add("@Mth", mth, DbType.String, ParameterDirection.Input);
            p.Add("@BatchId", batchId, DbType.Int32, ParameterDirection.Input);
            p.Add("@BatchSeq", batchSeq, DbType.Int32, ParameterDirection.Input);
            p.Add("@ARLine", arLine, DbType.Int32, ParameterDirection.Input);
            p.Add("@Amount", amount, DbType.Decimal, ParameterDirection.Input);
            p.Add("@TaxAmount", taxAmount, DbType.Decimal, ParameterDirection.Input);
            p.Add("@Retainage", retainage, DbType.Decimal, ParameterDirection.Input);
            p.Add("@FinanceChg", financeChg, DbType.Decimal, ParameterDirection.Input);
            p.Add("@DiscTaken", discTaken, DbType.Decimal, ParameterDirection.Input);
            p.Add("@TaxDisc", taxDisc, DbType.Decimal, ParameterDirection.Input);
            p.Add("@ApplyMth", applyMth, DbType.String, ParameterDirection.Input);
            p.Add("@ApplyTrans", applyTrans, DbType.Int32, ParameterDirection.Input);
            p.Add("@ApplyLine", applyLine, DbType.Int32, ParameterDirection.Input);
            p.Add("@RetgTax", retgTax, DbType.Int32, ParameterDirection.Input);

            // The output message is declared with a size of 60 characters, the same capacity used
            // by every message output in this class.
            p.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);

            var conn = tran.Connection;

            conn.Execute("bspARPmtDetailUpdate", p, tran, commandType: CommandType.StoredProcedure);

            return p.Get<string>("@errmsg");
        }


        // procedure [dbo].[vspARPmtDetailApplyTotals]
        // Returns the invoice totals applied in the current batch:
        // total, tax, discount taken, tax discount, retainage and finance charge.
        internal static (int rcode, decimal invtotapp, decimal invtaxapp, decimal invdisctaken, decimal invtaxdisc, decimal invretgapp, decimal invfcapp)
            vspARPmtDetailApplyTotals(int arco, string batchmth, int batchid, int batchseq, string applymth, int applytrans, IDbTransaction tran)
        {
            // Six inputs identify the batch entry and the invoice it applies to; the procedure's
            // answer comes back entirely through the return code and six Currency outputs.
            var p = new DynamicParameters();
            p.Add("@arco", arco, DbType.Int32, ParameterDirection.Input);
            p.Add("@batchmth", batchmth, DbType.String, ParameterDirection.Input);
            p.Add("@batchid", batchid, DbType.Int32, ParameterDirection.Input);
            p.Add("@batchseq", batchseq, DbType.Int32, ParameterDirection.Input);
            p.Add("@applymth", applymth, DbType.String, ParameterDirection.Input);
            p.Add("@applytrans", applytrans, DbType.Int32, ParameterDirection.Input);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            // Currency outputs are read back with Get<decimal>, and Dapper cannot place a NULL
            // into a non-nullable decimal, so a NULL output makes the read throw instead of
            // yielding zero.
            p.Add("@invtotapp", null, DbType.Currency, ParameterDirection.Output);
            p.Add("@invtaxapp", null, DbType.Currency, ParameterDirection.Output);
            p.Add("@invdisctaken", null, DbType.Currency, ParameterDirection.Output);
            p.Add("@invtaxdisc", null, DbType.Currency, ParameterDirection.Output);
            p.Add("@invretgapp", null, DbType.Currency, ParameterDirection.Output);
            p.Add("@invfcapp", null, DbType.Currency, ParameterDirection.Output);

            var conn = tran.Connection;

            conn.Execute("vspARPmtDetailApplyTotals", p, tran, commandType: CommandType.StoredProcedure);

            return (
                p.Get<int>("@rcode"),
                p.Get<decimal>("@invtotapp"),
                p.Get<decimal>("@invtaxapp"),
                p.Get<decimal>("@invdisctaken"),
                p.Get<decimal>("@invtaxdisc"),
                p.Get<decimal>("@invretgapp"),
                p.Get<decimal>("@invfcapp"));
        }


        // procedure [dbo].[bspPOCBChgTotCost]
        // Calculates the total cost and tax resulting from a change in units and unit cost.
        public static (int rcode, decimal chgtotcost, decimal chgtotax, string msg) 
            bspPOCBChgTotCost(int co, DateTime mth, int batchid,  int seq, string po, int poitem, decimal changecurunits, decimal curunitcost, string um, decimal chgtotcost, IDbTransaction trans)
        {
            // The return-value slot is added before the inputs; slots are matched to procedure
            // parameters by name, so this order does not shift any input.
            var p = new DynamicParameters();
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            p.Add("@co", co, DbType.Int32, ParameterDirection.Input);
            p.Add("@mth", mth, DbType.DateTime, ParameterDirection.Input);
            p.Add("@batchid", batchid, DbType.Int32, ParameterDirection.Input);
            p.Add("@seq", seq, DbType.Int32, ParameterDirection.Input);
            p.Add("@po", po, DbType.String, ParameterDirection.Input);
            p.Add("@poitem", poitem, DbType.Int32, ParameterDirection.Input);
            // Units and unit cost are both sent with the Currency type, so they carry that type's
            // fixed four decimal places.
            p.Add("@changecurunits", changecurunits, DbType.Currency, ParameterDirection.Input);
            p.Add("@curunitcost", curunitcost, DbType.Currency, ParameterDirection.Input);
            p.Add("@um", um, DbType.String, ParameterDirection.Input);
            // chgtotcost is InputOutput: the caller's value goes in, and whatever the procedure
            // leaves in the parameter comes back. For example, passing 100.00 returns 125.50 if
            // the procedure sets that, or 100.00 if it leaves it untouched.
            p.Add("@chgtotcost", chgtotcost, DbType.Currency, ParameterDirection.InputOutput);
            p.Add("@chgtotax", null, DbType.Currency, ParameterDirection.Output);
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);

            var conn = trans.Connection;

            // The scalar result is discarded; the outcome is read only from the return-value and
            // output slots below.
            conn.ExecuteScalar<int>(
                "bspPOCBChgTotCost",
                p,
                trans,
                commandType: CommandType.StoredProcedure);

            return (
                p.Get<int>("@rcode"),
                p.Get<decimal>("@chgtotcost"),
                p.Get<decimal>("@chgtotax"),
                p.Get<string>("@msg"));
        }


        // procedure [dbo].[bspAPPBVal]
        // Validates all AP batch entries; returns 0 on success, 1 on error.
        public static (int rcode, string errmsg) bspAPPBVal(int co, DateTime mth, int batchId, System.Data.SqlClient.SqlTransaction transaction)
        {
            // Unlike the other methods, this one requires a concrete SqlClient transaction rather
            // than any IDbTransaction.
            var p = new DynamicParameters();
            p.Add("@co", co, DbType.Int32, ParameterDirection.Input);
            p.Add("@mth", mth, DbType.DateTime, ParameterDirection.Input);
            p.Add("@batchid", batchId, DbType.Int32, ParameterDirection.Input);
            p.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            // The RETURN code lands in this slot; a caller can check it before moving on to
            // bspAPPBPost.
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            var conn = transaction.Connection;

            conn.Execute(
                "bspAPPBVal",
                p,
                transaction,
                commandType: CommandType.StoredProcedure
                );

            // Both values are read only after Execute, since output parameters are empty until the
            // procedure has run.
            return (
                p.Get<int>("@rcode"),
                p.Get<string>("@errmsg"));
        }


        // procedure [dbo].[bspAPPBPost]
        // Posts a validated AP batch; returns 0 on success, 1 on failure.
        public static (int rcode, string msg) bspAPPBPost(int co, DateTime mth, int batchId, DateTime postedDate, System.Data.SqlClient.SqlTransaction transaction)
        {
            var p = new DynamicParameters();
            p.Add("@co", co, DbType.Int32, ParameterDirection.Input);
            p.Add("@mth", mth, DbType.DateTime, ParameterDirection.Input);
            p.Add("@batchid", batchId, DbType.Int32, ParameterDirection.Input);
            // The posting date is supplied separately from the batch month, so the two may differ.
            p.Add("@dateposted", postedDate, DbType.DateTime, ParameterDirection.Input);
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            // Running validation and posting on the same transaction keeps both steps in one unit
            // that the caller commits or rolls back together.
            var conn = transaction.Connection;

            conn.Execute(
                "bspAPPBPost",
                p,
                transaction,
                commandType: CommandType.StoredProcedure
                );

            // The message is returned next to the code without interpretation, so callers decide
            // from rcode whether the message reports an error.
            return (
                p.Get<int>("@rcode"),
                p.Get<string>("@msg"));
        }
    }
}
