/*
 * Typed wrappers that run stored procedures through Dapper inside a caller-supplied transaction.
 * Each method builds a fresh DynamicParameters set and registers its inputs, output parameters
 * and, in most cases, the return value. It then executes the procedure and reads the outputs back
 * into a named tuple. Output and return values only exist after execution, so every Get call must
 * follow the Execute or ExecuteScalar call. Types such as bCompany and bYN go through
 * DapperHelpers.AddAsInput or AddAsOutput, and explicit casts turn the primitive results back into
 * those types. The methods share no state.
 */
using System;
using Dapper;
using System.Data;

namespace Velrilin.Attachments.Vista {
    internal partial class StoredProcedures {
        public static (int Result, string LastInvoice) bspARNextTrans(int co, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            p.Add("@arco", ((int?)co), dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@lastinvoice", DbType.Int32, direction: ParameterDirection.Output);
            // An output string parameter needs a declared size, and 60 limits how many characters
            // of the message come back.
            p.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            trans.Connection.ExecuteScalar<int>("bspARNextTrans",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@lastinvoice"), p.Get<string>("@errmsg"));
        }

        public static int bspGetNextBatchSeq(bCompany co, System.DateTime mth, int batchid, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            // AddAsInput<int?> sends bCompany as a nullable integer, the same way every company
            // argument in this class is passed.
            DapperHelpers.AddAsInput<int?>(p, "@co", co);
            p.Add("@mth", ((System.DateTime?)mth), dbType: DbType.DateTime, direction: ParameterDirection.Input);
            p.Add("@batchid", ((int?)batchid), dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            return conn.ExecuteScalar<int>("bspGetNextBatchSeq",  p, trans, null, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Result is the procedure's return code and Msg is its output text; callers need both to
        /// judge whether the country and state pair was accepted.
        /// </summary>
        public static (int Result, string Msg) vspHQCountryStateVal(bCompany hqco, string country, string state, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@hqco", hqco);
            // The declared sizes give the parameters a length of 2 characters for the country and
            // 4 for the state.
            p.Add("@country", country, dbType: DbType.String, direction: ParameterDirection.Input, size: 2);
            p.Add("@state", state, dbType: DbType.String, direction: ParameterDirection.Input, size: 4);
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            // Execute is used because only the output and return parameters are read; any rows the
            // procedure selects are ignored.
            conn.Execute("vspHQCountryStateVal",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
        }

        /// <summary>
        /// Returns the return code, the message and a bYN flag that is read back as a string and
        /// cast to bYN.
        /// </summary>
        public static (int Result, string Msg, bYN RecipYN) vspPRReciprocalCheck(string jobstate, string resstate, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            p.Add("@jobstate", jobstate, dbType: DbType.String, direction: ParameterDirection.Input, size: 4);
            p.Add("@resstate", resstate, dbType: DbType.String, direction: ParameterDirection.Input, size: 4);
            // The output is registered with a new bYN as its starting value and typed as string,
            // which matches the Get<string> and the cast on the return line.
            DapperHelpers.AddAsOutput<string>(p, "@recipYN", new bYN());
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("vspPRReciprocalCheck",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"), (bYN)p.Get<string>("@recipYN"));
        }

        /// <summary>
        /// Sends company, job and employee-state inputs and collects ten outputs plus the return
        /// code. The outputs are the job description, two state codes, a local code, two template
        /// numbers, a lock-phases flag, a status and a certification flag.
        /// </summary>
        public static (int Result, string Msg, bDesc JobDesc, string RprState, string PrState, bLocalCode PrLocalCode, int? Instemplate, int? Crafttemplate, bYN Lockphases, int? Status, bYN Cert) bspPRJobVal(bCompany prco, bCompany jcco, bJob job, string emplstate, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@prco", prco);
            DapperHelpers.AddAsInput<int?>(p, "@jcco", jcco);
            DapperHelpers.AddAsInput<string>(p, "@job", job);
            p.Add("@emplstate", emplstate, dbType: DbType.String, direction: ParameterDirection.Input, size: 4);
            DapperHelpers.AddAsOutput<string>(p, "@jobdesc", new bDesc());
            p.Add("@rprstate", null, DbType.String, ParameterDirection.Output, 4);
            p.Add("@prstate", null, DbType.String, ParameterDirection.Output, 4);
            DapperHelpers.AddAsOutput<string>(p, "@prlocalcode", new bLocalCode());
            // The template and status outputs are read with Get<int?>, so a database null comes
            // back as null instead of a number.
            p.Add("@instemplate", null, DbType.Int32, ParameterDirection.Output);
            p.Add("@crafttemplate", null, DbType.Int32, ParameterDirection.Output);
            DapperHelpers.AddAsOutput<string>(p, "@lockphases", new bYN());
            p.Add("@status", null, DbType.Int32, ParameterDirection.Output);
            DapperHelpers.AddAsOutput<string>(p, "@cert", new bYN());
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspPRJobVal",  p, trans, null, CommandType.StoredProcedure);
            // The tuple elements are filled in the same order as the declared return type, so any
            // added output must go in the same position in both.
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"), (bDesc)p.Get<string>("@jobdesc"), p.Get<string>("@rprstate"), p.Get<string>("@prstate"), (bLocalCode)p.Get<string>("@prlocalcode"), p.Get<int?>("@instemplate"), p.Get<int?>("@crafttemplate"), (bYN)p.Get<string>("@lockphases"), p.Get<int?>("@status"), (bYN)p.Get<string>("@cert"));
        }

        /// <summary>
        /// Returns the return code, a message of up to 512 characters and an AllowSave flag that
        /// tells the caller whether the timecard entry may be saved.
        /// </summary>
        public static (int Result, string Msg, bYN AllowSave) vspPRTimecardEntryLeaveBalVal(bCompany PRCo, bEmployee Employee, vspPRTimecardEntryLeaveBalVal_BatchTransType BatchTransType, bEDLCode EC, bHrs Hours, bDollar Amount, long KeyID, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@PRCo", PRCo);
            DapperHelpers.AddAsInput<int?>(p, "@Employee", Employee);
            // The argument's ToString() text is sent as a one-character string, so a value whose
            // text is longer than that does not fit the declared size.
            p.Add("@batchTransType", BatchTransType.ToString(), dbType: DbType.String, direction: ParameterDirection.Input, size: 1);
            DapperHelpers.AddAsInput<int?>(p, "@EC", EC);
            DapperHelpers.AddAsInput<decimal?>(p, "@Hours", Hours);
            DapperHelpers.AddAsInput<decimal?>(p, "@Amount", Amount);
            // KeyID goes as a 64-bit integer, unlike the 32-bit integers used for the other
            // numeric inputs.
            p.Add("@KeyID", ((long?)KeyID), dbType: DbType.Int64, direction: ParameterDirection.Input);
            DapperHelpers.AddAsOutput<string>(p, "@AllowSave", new bYN());
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 512);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("vspPRTimecardEntryLeaveBalVal",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"), (bYN)p.Get<string>("@AllowSave"));
        }

        /// <summary>
        /// Looks up a default rate for an employee, craft, class, shift and earnings code on a
        /// posting date. The rate comes back as a nullable decimal and is cast to bUnitCost.
        /// </summary>
        public static (int Result, string Msg, bUnitCost Rate) bspPRRateDefault(bCompany prco, bEmployee employee, System.DateTime postdate, bCraft craft, bClass craftclass, int? template, int shift, bEDLCode earncode, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@prco", prco);
            DapperHelpers.AddAsInput<int?>(p, "@employee", employee);
            p.Add("@postdate", ((System.DateTime?)postdate), dbType: DbType.DateTime, direction: ParameterDirection.Input);
            DapperHelpers.AddAsInput<string>(p, "@craft", craft);
            // The C# argument is named craftclass because class is a reserved word, while the
            // procedure parameter stays @class.
            DapperHelpers.AddAsInput<string>(p, "@class", craftclass);
            // template is already int?, so a null template reaches the procedure as a database
            // null.
            p.Add("@template", ((int?)template), dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@shift", ((int?)shift), dbType: DbType.Int32, direction: ParameterDirection.Input);
            DapperHelpers.AddAsInput<int?>(p, "@earncode", earncode);
            DapperHelpers.AddAsOutput<decimal?>(p, "@rate", new bUnitCost());
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 512);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspPRRateDefault",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"), (bUnitCost)p.Get<decimal?>("@rate"));
        }

        /// <summary>
        /// Validates a phase within a job and phase group, and returns the phase description and an
        /// insurance code along with the return code and message.
        /// </summary>
        public static (int Result, string Msg, bDesc PhaseDesc, bInsCode InsCode) bspPRPhaseVal(bCompany prco, bCompany jcco, bJob job, bGroup phasegrp, bPhase phase, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@prco", prco);
            DapperHelpers.AddAsInput<int?>(p, "@jcco", jcco);
            DapperHelpers.AddAsInput<string>(p, "@job", job);
            DapperHelpers.AddAsInput<int?>(p, "@phasegrp", phasegrp);
            DapperHelpers.AddAsInput<string>(p, "@phase", phase);
            DapperHelpers.AddAsOutput<string>(p, "@phasedesc", new bDesc());
            DapperHelpers.AddAsOutput<string>(p, "@inscode", new bInsCode());
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspPRPhaseVal",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"), (bDesc)p.Get<string>("@phasedesc"), (bInsCode)p.Get<string>("@inscode"));
        }

        /// <summary>
        /// Validates a job-cost company and returns its GL company and phase group. The phase group
        /// has the same bGroup type that bspPRPhaseVal takes as its phasegrp input.
        /// </summary>
        public static (int Result, string Msg, bCompany Glco, bGroup Phasegrp) bspPRJCCompanyVal(bCompany jcco, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@jcco", jcco);
            // Integer outputs are registered as int? through AddAsOutput, and the return line
            // casts them back to bCompany and bGroup.
            DapperHelpers.AddAsOutput<int?>(p, "@glco", new bCompany());
            DapperHelpers.AddAsOutput<int?>(p, "@phasegrp", new bGroup());
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspPRJCCompanyVal",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"), (bCompany)p.Get<int?>("@glco"), (bGroup)p.Get<int?>("@phasegrp"));
        }

        public static (int Result, string Errmsg) bspHQBCExitCheck(bCompany co, System.DateTime mth, int batchid, string source, string tablename, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@co", co);
            p.Add("@mth", ((System.DateTime?)mth), dbType: DbType.DateTime, direction: ParameterDirection.Input);
            p.Add("@batchid", ((int?)batchid), dbType: DbType.Int32, direction: ParameterDirection.Input);
            // No size is given for source or tablename, so their declared length is left to the
            // provider.
            p.Add("@source", source, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@tablename", tablename, dbType: DbType.String, direction: ParameterDirection.Input);
            p.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspHQBCExitCheck",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@errmsg"));
        }

        /// <summary>
        /// Unlike the other company arguments, glco is a plain int passed with DbType.Int32 rather
        /// than through AddAsInput.
        /// </summary>
        public static (int Result, string Msg) bspHQBatchMonthVal(int glco, System.DateTime mth, string source, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            p.Add("@glco", ((int?)glco), dbType: DbType.Int32, direction: ParameterDirection.Input);
            p.Add("@mth", ((System.DateTime?)mth), dbType: DbType.DateTime, direction: ParameterDirection.Input);
            // source is declared 10 characters long for this procedure, while bspHQBCExitCheck
            // declares no size for the same name.
            p.Add("@source", source, dbType: DbType.String, direction: ParameterDirection.Input, size: 10);
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspHQBatchMonthVal",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
        }

        /// <summary>
        /// Validates a payroll department for a company and returns only the return code and
        /// message, so callers decide from those two values whether the department is accepted.
        /// </summary>
        public static (int Result, string Msg) bspPRDeptVal(bCompany prco, bDept dept, IDbConnection conn, IDbTransaction trans) {
            DynamicParameters p = new DynamicParameters();
            DapperHelpers.AddAsInput<int?>(p, "@prco", prco);
            DapperHelpers.AddAsInput<string>(p, "@dept", dept);
            p.Add("@msg", null, DbType.String, ParameterDirection.Output, 60);
            p.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspPRDeptVal",  p, trans, null, CommandType.StoredProcedure);
            return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
        }
    }
}
