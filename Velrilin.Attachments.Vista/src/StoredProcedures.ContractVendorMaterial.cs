/*
 * Wraps three stored procedures as static helpers on the partial StoredProcedures class, and each
 * one runs on the connection of a transaction the caller supplies. Every method follows one
 * pattern: it fills a Dapper DynamicParameters bag with input values, declares typed output slots
 * and a return-value slot, runs the procedure, then reads the return code and message back from
 * the bag. The first two hand the code back unchecked. The material-unit lookup throws when the
 * code is 1 and otherwise also returns a converted factor. No state is shared between calls.
 */
using System;
using System.Data;
using Dapper;

namespace Velrilin.Attachments.Vista
{
    partial class StoredProcedures
    {
        //SP: vspSLContractInfoGet
        public static (int Result, string Message) vspSLContractInfoGet(int slco, string sl, int batchId, DateTime mth, int batchSeq, int slItem, IDbTransaction tran)
        {
            // Input names must match the procedure's parameter names. Dapper infers each input's
            // database type from the C# argument, so mth goes as a date-time and sl as a string.
            var parameters = new DynamicParameters();
            parameters.Add("@slco", slco);
            parameters.Add("@sl", sl);
            parameters.Add("@batchid", batchId);
            parameters.Add("@mth", mth);
            parameters.Add("@batchseq", batchSeq);
            parameters.Add("@slitem", slItem);
            // The output slots from here through @chgtotax are declared but never read back by
            // this method; only @rcode and @msg reach the caller.
            parameters.Add("@vendor", null, dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@vendorname", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            parameters.Add("@vendorgroup", null, dbType: DbType.Int32, direction: ParameterDirection.Output);
            // Precision 12 with scale 2 allows up to ten digits before the point and two after,
            // for example 1234567890.12.
            parameters.Add("@origtot", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@curtot", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@invtot", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@remtot", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@job", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            parameters.Add("@jcco", null, dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@slitcurtax", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@slitinvtax", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@slitremtax", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@slitorigtax", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@chgtotax", null, dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@msg", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            // ReturnValue direction captures the integer the procedure returns, not a result set,
            // and its value is available only after Execute completes.
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            // Running on tran.Connection with transaction: tran keeps the call inside the caller's
            // transaction. Because of this, tran and its connection must be non-null and usable
            // before the call.
            tran.Connection.Execute("vspSLContractInfoGet", parameters, transaction: tran, commandType: CommandType.StoredProcedure);

            // Get<string> yields null when the procedure leaves @msg unset, so callers should
            // allow for a null Message.
            return (parameters.Get<int>("@rcode"), parameters.Get<string>("@msg"));
        }

        //SP: bspAPVendorVal
        public static (int Result, string Message) bspAPVendorVal(int apCo, int vendorGroup, string vendor, IDbTransaction tran)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@apco", apCo);
            parameters.Add("@vendgroup", vendorGroup);
            parameters.Add("@vendor", vendor);
            // Both option flags are fixed constants, so callers cannot vary them through this
            // method.
            parameters.Add("@activeopt", "X");
            parameters.Add("@typeopt", "X");
            // As in the contract lookup, these vendor detail outputs are not read back; the
            // returned tuple carries only the return code and message.
            parameters.Add("@vendorout", null, dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@payterms", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            parameters.Add("@eft", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            parameters.Add("@v1099yn", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            parameters.Add("@v1099Type", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            parameters.Add("@v1099Box", null, dbType: DbType.Int16, direction: ParameterDirection.Output);
            parameters.Add("@holdyn", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            parameters.Add("@addnlinfo", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parameters.Add("@address", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            parameters.Add("@city", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            parameters.Add("@state", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
            parameters.Add("@state", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
            parameters.Add("@zip", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 12);
            parameters.Add("@taxid", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 12);
            parameters.Add("@taxid", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 12);
            parameters.Add("@taxcode", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            parameters.Add("@V1099AddressSeq", null, dbType: DbType.Int16, direction: ParameterDirection.Output);
            parameters.Add("@msg", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            // The vendor argument is sent as a string input, while the resolved vendor comes back
            // in the separate @vendorout slot, which this method ignores.
            tran.Connection.Execute("bspAPVendorVal", parameters, transaction: tran, commandType: CommandType.StoredProcedure);

            return (parameters.Get<int>("@rcode"), parameters.Get<string>("@msg"));
        }

        //SP: bspINMatlUMVal
        public static (int Result, string Message, decimal Cost) bspINMatlUMVal(string material, int matlGroup, string um, IDbTransaction transaction)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@material", material);
            parameters.Add("@matlgroup", matlGroup);
            parameters.Add("@um", um);
            // Apart from @msg and @rcode, @conv is the only output read back, and it becomes the
            // tuple's third element.
            parameters.Add("@conv", null, dbType: DbType.Double, direction: ParameterDirection.Output);
            parameters.Add("@cost", null, dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@costecm", null, dbType: DbType.String, direction: ParameterDirection.Output, size:1);
            parameters.Add("@price", null, dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@priceecm", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            parameters.Add("@msg", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            transaction.Connection.Execute("bspINMatlUMVal", parameters, transaction: transaction, commandType: CommandType.StoredProcedure);
            // A return code of 1 raises an exception instead of returning, so a returned Result is
            // never 1. For example, a @msg of "bad unit" yields the message "Error while
            // processing this request: bad unit.". Any other code, zero or nonzero, is returned
            // normally along with the message and factor.
            if (parameters.Get<int>("@rcode").Equals(1))
                throw new InvalidOperationException($@"Error while processing this request: {parameters.Get<string>("@msg")}.");

            // The third element is read from @conv and converted from double to decimal. A conversion
            // of 12, for example, is returned as 12m.
            return (parameters.Get<int>("@rcode"), parameters.Get<string>("@msg"), (decimal)parameters.Get<double>("@conv"));
        }
    }
}
