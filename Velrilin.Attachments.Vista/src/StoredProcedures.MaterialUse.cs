/*
 * Exposes a set of database stored procedures as static methods that all run inside a transaction
 * the caller supplies. Each method fills a Dapper DynamicParameters bag with typed inputs, sized
 * output parameters and a return-value slot. It then executes the procedure by name on the
 * transaction's own connection and copies a few of the outputs into a tuple. No method checks
 * rcode or throws on a nonzero value, so callers must inspect rcode and msg themselves. Money and
 * rate outputs come back as text and are parsed to decimal.
 */
using Dapper;
using System;
using System.Data;
using System.Globalization;

namespace Velrilin.Attachments.Vista
{
    internal partial class StoredProcedures
    {
        /// <summary>
        /// Returns the procedure's rcode, message and default GL account for a job, phase and cost
        /// type. The override text goes to the database unchanged, so a null here arrives as a
        /// database null rather than a default letter.
        /// </summary>
        public static (int rcode, string msg, string glAccount) bspJCCAGlacctDflt(int jcco, string job, int phaseGroup, string phase, int costType, string @override, IDbTransaction tran)
        {
            // With CommandType.StoredProcedure the parameters bind by name, so every name added
            // below must match a parameter the procedure declares.
            var sp = new DynamicParameters();
            sp.Add("@jcco", jcco, DbType.Int32, ParameterDirection.Input);
            sp.Add("@job", job, DbType.String, ParameterDirection.Input);
            sp.Add("@phasegroup", phaseGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@phase", phase, DbType.String, ParameterDirection.Input);
            sp.Add("@costtype", costType, DbType.Int32, ParameterDirection.Input);
            sp.Add("@override", @override, DbType.String, ParameterDirection.Input);
            // The declared size of 20 is the longest account text this output parameter can carry
            // back.
            sp.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            // ReturnValue captures the integer the procedure RETURNs, which the tuple exposes as
            // rcode.
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // Executing on tran.Connection with tran passed in makes the call part of the caller's
            // transaction. The connection must already be open, and outputs can only be read after
            // this call completes.
            tran.Connection.Execute("bspJCCAGlacctDflt", sp, tran, commandType: CommandType.StoredProcedure);

            // When the procedure leaves @glacct unset, Dapper's Get<string> yields null, so
            // callers should check rcode before using the account.
            return (sp.Get<int>("@rcode"), sp.Get<string>("@msg"), sp.Get<string>("@glacct"));
        }

        /// <summary>
        /// Looks up a material for an inventory company and location on behalf of a job company. It
        /// returns only the standard and sales unit of measure, unit cost and ECM code. Phase, cost
        /// type, taxable flag, sales account, on-hand and available quantities are requested too,
        /// but they are dropped.
        /// </summary>
        public static (int rcode, string msg, string stdUom, decimal stdUnitCost, string stdEcm, string salesUom, decimal salesUnitCost, string salesEcm) bspJCINMaterialVal(string material, int materialGroup, int inCompany, int jcCompany, string location, IDbTransaction tran)
        {
            var sp = new DynamicParameters();
            sp.Add("@material", material, DbType.String, ParameterDirection.Input);
            sp.Add("@matlgrp", materialGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@inco", inCompany, DbType.Int32, ParameterDirection.Input);
            sp.Add("@jcco", jcCompany, DbType.Int32, ParameterDirection.Input);
            sp.Add("@loc", location, DbType.String, ParameterDirection.Input);
            // Units of measure and ECM codes come back in fixed-size string buffers of 3 and 1
            // characters.
            sp.Add("@stdum", dbType: DbType.String, direction: ParameterDirection.Output, size: 3);
            sp.Add("@stdunitcost", dbType: DbType.String, direction: ParameterDirection.Output, size: 20); // can't get linq2sql to map this to money
            sp.Add("@stdecm", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@salum", dbType: DbType.String, direction: ParameterDirection.Output, size: 3);
            sp.Add("@salunitcost", dbType: DbType.String, direction: ParameterDirection.Output, size: 20); // can't get linq2sql to map this to money
            sp.Add("@salecm", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@mphase", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            sp.Add("@mcosttype", dbType: DbType.Int32, direction: ParameterDirection.Output);
            sp.Add("@taxable", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@jobsalesacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
            // On-hand and available are declared as Int32 outputs and are never read here.
            sp.Add("@onhand", dbType: DbType.Int32, direction: ParameterDirection.Output);
            sp.Add("@available", dbType: DbType.Int32, direction: ParameterDirection.Output);
            sp.Add("@valid", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // The procedure runs inside the caller's transaction, so any reads it does see that
            // transaction's uncommitted work.
            tran.Connection.Execute("bspJCINMaterialVal", sp, tran, commandType: CommandType.StoredProcedure);

            // A null unit cost becomes 0 through the "?? \"0\"" fallback, and decimal.Parse uses
            // the invariant culture, so the server's dot-formatted text parses the same whatever
            // the thread culture.
            return (sp.Get<int>("@rcode"), sp.Get<string>("@msg"), sp.Get<string>("@stdum"), decimal.Parse(sp.Get<string>("@stdunitcost") ?? "0", CultureInfo.InvariantCulture), sp.Get<string>("@stdecm"), sp.Get<string>("@salum"), decimal.Parse(sp.Get<string>("@salunitcost") ?? "0", CultureInfo.InvariantCulture), sp.Get<string>("@salecm"));
        }

        /// <summary>
        /// Checks a cost type against a job phase and returns rcode, message and the unit of
        /// measure. The description, track-hours flag, resolved cost type and retainage percent are
        /// fetched but not returned.
        /// </summary>
        public static (int rcode, string msg, string um) bspJCVCOSTTYPEWithHrs(int jcco, string job, int phaseGroup, string phase, int costType, string @override, IDbTransaction tran)
        {
            var sp = new DynamicParameters();
            sp.Add("@jcco", jcco, DbType.Int32, ParameterDirection.Input);
            sp.Add("@job", job, DbType.String, ParameterDirection.Input);
            sp.Add("@phasegroup", phaseGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@phase", phase, DbType.String, ParameterDirection.Input);
            // The int cost type is added with DbType.String, so it is sent as text. For example, 3
            // is sent as "3".
            sp.Add("@costtype", costType, DbType.String, ParameterDirection.Input);
            // A null override is replaced by "N" before sending, unlike the GL account lookup,
            // which forwards null as it is.
            sp.Add("@override", @override ?? "N", DbType.String, ParameterDirection.Input);
            // The return value is added before the outputs here; order does not matter because
            // Dapper binds every parameter by name.
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            sp.Add("@ctdesc", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@um", dbType: DbType.String, direction: ParameterDirection.Output, size: 3);
            sp.Add("@trackhours", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@costtypeout", dbType: DbType.Int32, direction: ParameterDirection.Output);
            sp.Add("@retainpct", dbType: DbType.Decimal, direction: ParameterDirection.Output);

            tran.Connection.Execute("bspJCVCOSTTYPEWithHrs", sp, tran, commandType: CommandType.StoredProcedure);

            // Only @um is read from the outputs, and it is null when the procedure does not set
            // it.
            return (sp.Get<int>("@rcode"), sp.Get<string>("@msg"), sp.Get<string>("@um"));
        }

        /// <summary>
        /// Fetches the tax rate for a tax group and code as of a date, returning rcode, message and
        /// the rate as a decimal.
        /// </summary>
        public static (int rcode, string msg, decimal taxRate) bspHQTaxRateGet(int taxGroup, string taxCode, string compDate, IDbTransaction tran)
        {
            var sp = new DynamicParameters();
            sp.Add("@taxgroup", taxGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@taxcode", taxCode, DbType.String, ParameterDirection.Input);
            // compDate is a string but the parameter is typed DbType.Date, so the text must be
            // something the provider can convert to a date before the call goes out.
            sp.Add("@compdate", compDate, DbType.Date, ParameterDirection.Input);
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            // The rate is received as text of up to 20 characters and parsed on return, so it
            // never depends on how the provider maps decimal output precision.
            sp.Add("@taxrate", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);

            tran.Connection.Execute("bspHQTaxRateGet", sp, tran, commandType: CommandType.StoredProcedure);

            // As in the material lookup, a null tax rate becomes 0 through the "?? \"0\"" fallback,
            // so a failed lookup returns its rcode and message, and the text is parsed with the
            // invariant culture.
            return (sp.Get<int>("@rcode"), sp.Get<string>("@msg"), decimal.Parse(sp.Get<string>("@taxrate") ?? "0", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Checks a job within a job cost company and returns rcode, message and the job's tax
        /// code. Contract, status, phase lock, address, compliance groups, country and the
        /// default-tax flag are all requested and discarded.
        /// </summary>
        public static (int rcode, string msg, string taxCode) bspJCJMPostVal(int jcco, string job, IDbTransaction tran)
        {
            var sp = new DynamicParameters();
            sp.Add("@jcco", jcco, DbType.Int32, ParameterDirection.Input);
            sp.Add("@job", job, DbType.String, ParameterDirection.Input);
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            // The message buffer here is 60 characters, where the GL account, material, cost type
            // and tax rate lookups use 30.
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@contract", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@status", dbType: DbType.Int32, direction: ParameterDirection.Output);
            sp.Add("@lockphases", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
            sp.Add("@taxcode", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            sp.Add("@address", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@city", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
            sp.Add("@state", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
            sp.Add("@zip", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@pocompgroup", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            sp.Add("@slcompgroup", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            sp.Add("@address2", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@country", dbType: DbType.String, direction: ParameterDirection.Output, size: 2);
            sp.Add("@UseDefaultTax", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);

            tran.Connection.Execute("bspJCJMPostVal", sp, tran, commandType:CommandType.StoredProcedure);

            return (sp.Get<int>("@rcode"), sp.Get<string>("@msg"), sp.Get<string>("@taxcode"));
        }

        /// <summary>
        /// Returns the procedure's integer return value as the factor for the given ECM code. There
        /// is no rcode or message, so a failure shows up only as an exception or as whatever the
        /// procedure returns.
        /// </summary>
        public static int vpfECMFactor(string ecm, IDbTransaction tran)
        {
            var sp = new DynamicParameters();
            // The ECM input is limited to one character, the same size the material lookup uses
            // for its ECM outputs.
            sp.Add("@ECM", ecm, DbType.String, ParameterDirection.Input, size: 1);
            sp.Add("@ecmFactor", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            tran.Connection.Execute("vpfECMFactor", sp, tran, commandType: CommandType.StoredProcedure);

            // The factor is read from the ReturnValue slot, the same slot the other methods expose
            // as rcode.
            var ecmFactor = sp.Get<int>("@ecmFactor");

            return ecmFactor;
        }

        public static (int rcode, string msg, int vendor, string payTerms, string taxCode, string compliedOut) vspPOVendorVal(int poco, int vendorGroup, string vendor, string activeOpt, string typeOpt, string orderDate, IDbTransaction tran)
        {
            var sp = new DynamicParameters();
            sp.Add("@poco", poco, DbType.Int32, ParameterDirection.Input);
            sp.Add("@vendgroup", vendorGroup, DbType.Int32, ParameterDirection.Input);
            sp.Add("@vendor", vendor, DbType.String, ParameterDirection.Input);
            sp.Add("@activeopt", activeOpt, DbType.String, ParameterDirection.Input);
            sp.Add("@typeopt", typeOpt, DbType.String, ParameterDirection.Input);
            // Unlike compDate in the tax lookup, orderDate is sent typed as a string, so any date
            // conversion happens inside the procedure.
            sp.Add("@orderdate", orderDate, DbType.String, ParameterDirection.Input);
            sp.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            sp.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
            sp.Add("@vendorout", dbType: DbType.Int32, direction: ParameterDirection.Output);
            sp.Add("@payterms", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            sp.Add("@taxcode", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
            // The compliance output allows up to 255 characters, the largest buffer in this file.
            sp.Add("@compliedout", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);

            tran.Connection.Execute("vspPOVendorVal", sp, tran, commandType: CommandType.StoredProcedure);

            // A null @vendorout, which can happen when validation fails, comes back as 0, so
            // callers still get rcode and msg.
            return (sp.Get<int>("@rcode"), sp.Get<string>("@msg"), sp.Get<int?>("@vendorout") ?? 0, sp.Get<string>("@payterms"), sp.Get<string>("@taxcode"), sp.Get<string>("@compliedout"));
        }
    }
}
