/*
 * Wraps a set of SQL Server stored procedures, plus two direct queries against PREH, as static
 * methods that run through Dapper on a caller-supplied connection and transaction. Each procedure
 * method builds a DynamicParameters bag, registers inputs, outputs and a return value, runs the
 * command, and reads the outputs back into a tuple. Small wrapper classes carry a value together
 * with the DbType, length, precision and scale that the database column expects. Implicit
 * conversions let callers pass plain ints, strings and decimals where a wrapper is expected.
 * Outputs read back from the bag are turned into wrappers again on return.
 */
using System;
using System.Data;
using System.Dynamic;
using Dapper;

namespace Velrilin.Attachments.Vista.pr.v2
{
	/// <summary>
	/// Groups the typed value wrappers, the option types and the procedure calls; every method is
	/// static and keeps no state between calls, so each call stands alone.
	/// </summary>
	internal class StoredProcedures
	{
		/// <summary>
		/// Base for the typed wrappers: it holds one value plus the metadata needed to describe it
		/// as a database parameter, and its only constructor is protected, so instances come only
		/// from the subclasses below.
		/// </summary>
		public class SqlType<T>
		{
			/// <summary>
			/// The carried value, and the only field that is not readonly; the implicit conversions
			/// in each subclass return it directly.
			/// </summary>
			internal T _val;
			/// <summary>
			/// Fixed per subclass: String, Int32 or Decimal, chosen by the intermediate base class.
			/// </summary>
			internal readonly DbType _dbType;
			/// <summary>
			/// Maximum character length for string wrappers; null for integer and decimal wrappers.
			/// </summary>
			internal readonly int? _size;
			/// <summary>
			/// Number of digits after the decimal point; set only by SqlDecimal, null otherwise.
			/// </summary>
			internal readonly byte? _scale;
			/// <summary>
			/// Total number of digits; set only by SqlDecimal, null otherwise.
			/// </summary>
			internal readonly byte? _precision;

			/// <summary>
			/// The parameters arrive as precision then scale, and each is stored in its own field,
			/// so callers must keep that order; SqlDecimal does.
			/// </summary>
			protected SqlType(T value, DbType dbType, int? size, byte? precision, byte? scale)
			{
				_val = value;
				_dbType = dbType;
				_size = size;
				_scale = scale;
				_precision = precision;
			}
		}
		/// <summary>
		/// String wrapper: fixes DbType.String and takes the length from the concrete subclass,
		/// leaving precision and scale null.
		/// </summary>
		public class SqlString : SqlType<string>
		{
			public SqlString(string value, int size) : base(value, DbType.String, size, null, null) { }
		}
		/// <summary>
		/// Integer wrapper over int? so that a database NULL can be carried as null rather than
		/// zero.
		/// </summary>
		public class SqlInt32 : SqlType<int?>
		{
			public SqlInt32(int? value) : base(value, DbType.Int32, null, null, null) { }
		}
		/// <summary>
		/// Decimal wrapper; the subclass supplies precision and scale, while size stays null.
		/// </summary>
		public class SqlDecimal : SqlType<decimal?>
		{
			public SqlDecimal(decimal? value, byte precision, byte scale) : base(value, DbType.Decimal, null, precision, scale) { }
		}
		/// <summary>
		/// Ten-character string wrapper; both constructors end up at SqlString with a length of 10.
		/// </summary>
		public class bClass : SqlString
		{
			/// <summary>
			/// The single null argument binds to the string constructor, because it is the only
			/// one-parameter constructor, giving an empty wrapper of length 10.
			/// </summary>
			public bClass() : this(null) { }
			public bClass(string value) : base(value, 10) { }

			/// <summary>
			/// Lets a plain string be passed wherever this wrapper is expected; each conversion
			/// creates a new instance.
			/// </summary>
			public static implicit operator bClass(string value) => new bClass(value);
			/// <summary>
			/// Reads the wrapped value back out. The operator dereferences its argument, so
			/// converting a null wrapper reference throws instead of yielding null.
			/// </summary>
			public static implicit operator string(bClass value) => value._val;
		}
		/// <summary>
		/// Nullable integer wrapper. Through the implicit operator, a call such as bspPRDeptVal(5,
		/// "10", conn, trans) converts 5 to int? and then to this type.
		/// </summary>
		public class bCompany : SqlInt32
		{
			public bCompany() : base(null) { }
			public bCompany(int? value) : base(value) { }

			/// <summary>
			/// C# applies the standard int to int? conversion before this user-defined one, so
			/// plain int literals and variables are also accepted.
			/// </summary>
			public static implicit operator bCompany(int? value) => new bCompany(value);
			public static implicit operator int?(bCompany value) => value._val;
		}
		public class bCraft : SqlString
		{
			public bCraft() : base(null, 10) { }
			public bCraft(string value) : base(value, 10) { }

			public static implicit operator bCraft(string value) => new bCraft(value);
			public static implicit operator string(bCraft value) => value._val;
		}
		public class bDept : SqlString
		{
			public bDept() : base(null, 10) { }
			public bDept(string value) : base(value, 10) { }

			public static implicit operator bDept(string value) => new bDept(value);
			public static implicit operator string(bDept value) => value._val;
		}
		/// <summary>
		/// Sixty-character string wrapper, the longest string length among these wrappers.
		/// </summary>
		public class bDesc : SqlString
		{
			public bDesc() : base(null, 60) { }
			public bDesc(string value) : base(value, 60) { }

			public static implicit operator bDesc(string value) => new bDesc(value);
			public static implicit operator string(bDesc value) => value._val;
		}
		/// <summary>
		/// Decimal wrapper with precision 12 and scale 2, which gives 10 digits before the point
		/// and 2 after, so the largest magnitude is 9999999999.99.
		/// </summary>
		public class bDollar : SqlDecimal
		{
			public bDollar() : base(null, 12, 2) { }
			public bDollar(decimal? value) : base(value, 12, 2) { }

			public static implicit operator bDollar(decimal? value) => new bDollar(value);
			public static implicit operator decimal?(bDollar value) => value._val;
		}
		/// <summary>
		/// Nullable integer wrapper, built like bCompany but a separate type, so the two cannot be
		/// swapped without going through int?.
		/// </summary>
		public class bEDLCode : SqlInt32
		{
			public bEDLCode() : base(null) { }
			public bEDLCode(int? value) : base(value) { }

			public static implicit operator bEDLCode(int? value) => new bEDLCode(value);
			public static implicit operator int?(bEDLCode value) => value._val;
		}
		public class bEmployee : SqlInt32
		{
			public bEmployee() : base(null) { }
			public bEmployee(int? value) : base(value) { }

			public static implicit operator bEmployee(int? value) => new bEmployee(value);
			public static implicit operator int?(bEmployee value) => value._val;
		}
		public class bEquip : SqlString
		{
			public bEquip() : base(null, 10) { }
			public bEquip(string value) : base(value, 10) { }

			public static implicit operator bEquip(string value) => new bEquip(value);
			public static implicit operator string(bEquip value) => value._val;
		}
		public class bGroup : SqlInt32
		{
			public bGroup() : base(null) { }
			public bGroup(int? value) : base(value) { }

			public static implicit operator bGroup(int? value) => new bGroup(value);
			public static implicit operator int?(bGroup value) => value._val;
		}
		/// <summary>
		/// Precision 10 and scale 2 leave 8 integer digits, so the largest magnitude is
		/// 99999999.99.
		/// </summary>
		public class bHrs : SqlDecimal
		{
			public bHrs() : base(null, 10, 2) { }
			public bHrs(decimal? value) : base(value, 10, 2) { }

			public static implicit operator bHrs(decimal? value) => new bHrs(value);
			public static implicit operator decimal?(bHrs value) => value._val;
		}
		public class bInsCode : SqlString
		{
			public bInsCode() : base(null, 10) { }
			public bInsCode(string value) : base(value, 10) { }

			public static implicit operator bInsCode(string value) => new bInsCode(value);
			public static implicit operator string(bInsCode value) => value._val;
		}
		public class bJob : SqlString
		{
			public bJob() : base(null, 10) { }
			public bJob(string value) : base(value, 10) { }

			public static implicit operator bJob(string value) => new bJob(value);
			public static implicit operator string(bJob value) => value._val;
		}
		public class bLocalCode : SqlString
		{
			public bLocalCode() : base(null, 10) { }
			public bLocalCode(string value) : base(value, 10) { }

			public static implicit operator bLocalCode(string value) => new bLocalCode(value);
			public static implicit operator string(bLocalCode value) => value._val;
		}
		/// <summary>
		/// Twenty-character string wrapper, twice the length of the other ten-character code
		/// wrappers.
		/// </summary>
		public class bPhase : SqlString
		{
			public bPhase() : base(null, 20) { }
			public bPhase(string value) : base(value, 20) { }

			public static implicit operator bPhase(string value) => new bPhase(value);
			public static implicit operator string(bPhase value) => value._val;
		}
		/// <summary>
		/// One-character string wrapper used for flag outputs and inputs throughout the procedure
		/// calls below.
		/// </summary>
		public class bYN : SqlString
		{
			public bYN() : base(null, 1) { }
			public bYN(string value) : base(value, 1) { }

			public static implicit operator bYN(string value) => new bYN(value);
			public static implicit operator string(bYN value) => value._val;
		}
		/// <summary>
		/// Precision 16 and scale 5 leave 11 digits before the point and allow five after, for
		/// example 12.34567.
		/// </summary>
		public class bUnitCost : SqlDecimal
		{
			public bUnitCost() : base(null, 16, 5) { }
			public bUnitCost(decimal? value) : base(value, 16, 5) { }

			public static implicit operator bUnitCost(decimal? value) => new bUnitCost(value);
			public static implicit operator decimal?(bUnitCost value) => value._val;
		}

		/// <summary>
		/// Closed set of single-letter codes for the batch transaction type argument. The
		/// constructor is internal, so code outside this assembly can get values only from the
		/// three factories.
		/// </summary>
		public class vspPRTimecardEntryLeaveBalVal_BatchTransType
		{
			readonly string _opt;
			/// <summary>
			/// Stores the code that ToString returns and that vspPRTimecardEntryLeaveBalVal sends
			/// as a one-character string.
			/// </summary>
			internal vspPRTimecardEntryLeaveBalVal_BatchTransType(string opt) { _opt = opt; }

			/// <summary>
			/// Each factory call returns a new instance, so instances cannot be compared by
			/// reference; only the text from ToString matters.
			/// </summary>
			public static vspPRTimecardEntryLeaveBalVal_BatchTransType Add() => new vspPRTimecardEntryLeaveBalVal_BatchTransType("A");
			public static vspPRTimecardEntryLeaveBalVal_BatchTransType Change() => new vspPRTimecardEntryLeaveBalVal_BatchTransType("C");
			public static vspPRTimecardEntryLeaveBalVal_BatchTransType Delete() => new vspPRTimecardEntryLeaveBalVal_BatchTransType("D");
			public override string ToString() => _opt;
		}

		/// <summary>
		/// Closed set of codes for the active option of vspPREmplVal4TimeCards: "Y" through
		/// ActiveEmpOnly and "X" through AnyStatus.
		/// </summary>
		public class vspPREmplVal4TimeCards_activeopt
		{
			readonly string _opt;
			internal vspPREmplVal4TimeCards_activeopt(string opt) { _opt = opt; }

			public static vspPREmplVal4TimeCards_activeopt ActiveEmpOnly() => new vspPREmplVal4TimeCards_activeopt("Y");
			public static vspPREmplVal4TimeCards_activeopt AnyStatus() => new vspPREmplVal4TimeCards_activeopt("X");
			public override string ToString() => _opt;
		}

		/// <summary>
		/// Returns the single value that ExecuteScalar reads, which is the first column of the
		/// first row the procedure selects; the procedure's return code is not part of the result.
		/// </summary>
		public static int bspGetNextBatchSeq(bCompany co, DateTime mth, int batchid, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			// The company arrives as a wrapper and goes through the shared helper, while the month
			// and batch id are plain values added with explicit DbTypes.
			DapperHelpers.AddAsInput(p, "@co", co);
			p.Add("@mth", mth, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			p.Add("@batchid", batchid, dbType: DbType.Int32, direction: ParameterDirection.Input);
			// Registered as a ReturnValue so that the procedure's RETURN status has a parameter to
			// land in.
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			return conn.ExecuteScalar<int>("bspGetNextBatchSeq", p, trans, commandType: CommandType.StoredProcedure);
		}
		/// <summary>
		/// Runs the country and state check and returns the procedure's return code and message
		/// unchanged; interpreting a nonzero code is left to the caller.
		/// </summary>
		public static (int rcode, string msg) vspHQCountryStateVal(bCompany hqco, string country, string state, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@hqco", hqco);
			// The country is declared two characters wide and the state four, matching the lengths
			// used for other state fields in this class.
			p.Add("@country", country, size: 2, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@state", state, size: 4, dbType: DbType.String, direction: ParameterDirection.Input);
			// Output strings are given an explicit size so that the provider has a buffer for
			// them; text longer than 60 characters comes back cut to that length.
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("vspHQCountryStateVal", p, trans, commandType: CommandType.StoredProcedure);

			// Outputs can be read only after Execute has returned, because Dapper fills them from
			// the command once it has run.
			return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
		}
		/// <summary>
		/// Checks a job state against a residence state. The flag is read back as a string and
		/// turned into a bYN by the implicit conversion in the tuple.
		/// </summary>
		public static (int rcode, string msg, bYN recipYN) vspPRReciprocalCheck(string jobstate, string resstate, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			p.Add("@jobstate", jobstate, size: 4, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@resstate", resstate, size: 4, dbType: DbType.String, direction: ParameterDirection.Input);
			// An empty bYN is passed only so that the helper can describe the output parameter
			// with the wrapper's type and one-character length; its null value is not read back.
			DapperHelpers.AddAsOutput(p, "@recipYN", new bYN());
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("vspPRReciprocalCheck", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"), p.Get<string>("@recipYN"));
		}
		/// <summary>
		/// Validates a job for payroll and returns eleven values. The last four are grouped in a
		/// nested tuple, so callers reach crafttemplate and the others through the unnamed eighth
		/// element, for example result.Item8.crafttemplate.
		/// </summary>
		public static (int rcode, string msg, bDesc jobdesc, string rprstate, string prstate, bLocalCode prlocalcode, int? instemplate, (int? crafttemplate, bYN lockphases, int? status, bYN cert)) bspPRJobVal(bCompany prco, bCompany jcco, bJob job, string emplstate, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@jcco", jcco);
			DapperHelpers.AddAsInput(p, "@job", job);
			p.Add("@emplstate", emplstate, size: 4, dbType: DbType.String, direction: ParameterDirection.Input);
			// Each wrapper output is described from a new empty instance of its wrapper type, so
			// the declared lengths here follow the class definitions: 60 for the description and
			// 10 for the local code.
			DapperHelpers.AddAsOutput(p, "@jobdesc", new bDesc());
			p.Add("@rprstate", size: 4, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@prstate", size: 4, dbType: DbType.String, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@prlocalcode", new bLocalCode());
			p.Add("@instemplate", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@crafttemplate", dbType: DbType.Int32, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@lockphases", new bYN());
			p.Add("@status", dbType: DbType.Int32, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@cert", new bYN());
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRJobVal", p, trans, commandType: CommandType.StoredProcedure);

			// Get<string> and Get<int?> return null for a database NULL, and those nulls then
			// become wrappers holding null through the implicit operators rather than null
			// references.
			return (p.Get<int>("@rcode"),
					p.Get<string>("@msg"),
					p.Get<string>("@jobdesc"),
					p.Get<string>("@rprstate"),
					p.Get<string>("@prstate"),
					p.Get<string>("@prlocalcode"),
					p.Get<int?>("@instemplate"),
					(p.Get<int?>("@crafttemplate"),
					 p.Get<string>("@lockphases"),
					 p.Get<int?>("@status"),
					 p.Get<string>("@cert")));
		}
		/// <summary>
		/// Checks a leave entry against the employee's balance and returns the procedure's
		/// allow-save flag, message and return code. KeyID is passed as a 64-bit integer and is not
		/// wrapped.
		/// </summary>
		public static (int rcode, string msg, bYN allowSave) vspPRTimecardEntryLeaveBalVal
			(	bCompany PRCo,
				bEmployee Employee,
				vspPRTimecardEntryLeaveBalVal_BatchTransType BatchTransType,
				bEDLCode EC,
				bHrs Hours,
				bDollar Amount,
				long KeyID,

				IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@PRCo", PRCo);
			DapperHelpers.AddAsInput(p, "@Employee", Employee);
			// The option object is turned into its one-letter code here, so BatchTransType must
			// not be null or this line throws.
			p.Add("@batchTransType", BatchTransType.ToString(), size: 1, dbType: DbType.String, direction: ParameterDirection.Input);
			DapperHelpers.AddAsInput(p, "@EC", EC);
			DapperHelpers.AddAsInput(p, "@Hours", Hours);
			DapperHelpers.AddAsInput(p, "@Amount", Amount);
			p.Add("@KeyID", KeyID, dbType: DbType.Int64, direction: ParameterDirection.Input);
			DapperHelpers.AddAsOutput(p, "@AllowSave", new bYN());
			// This message is declared 512 characters long, larger than the 60 used by most other
			// calls here, so longer balance texts survive the round trip.
			p.Add("@msg", dbType: DbType.String, size: 512, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("vspPRTimecardEntryLeaveBalVal", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"), p.Get<string>("@AllowSave"));
		}
		/// <summary>
		/// Gets a default pay rate. The decimal output becomes a bUnitCost with precision 16 and
		/// scale 5 on return, whatever precision the procedure used.
		/// </summary>
		public static (int rcode, string msg, bUnitCost rate) bspPRRateDefault(bCompany prco, bEmployee employee, DateTime postdate, bCraft craft, bClass craftclass, string template, int shift, bEDLCode earncode, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@employee", employee);
			p.Add("@postdate", postdate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			DapperHelpers.AddAsInput(p, "@craft", craft);
			// The C# argument is named craftclass because class is a keyword, but the procedure
			// parameter is still @class.
			DapperHelpers.AddAsInput(p, "@class", craftclass);
			// The template is sent as a plain string with no declared size, unlike most inputs in
			// this class.
			p.Add("@template", template, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@shift", shift, dbType: DbType.Int32, direction: ParameterDirection.Input);
			DapperHelpers.AddAsInput(p, "@earncode", earncode);
			DapperHelpers.AddAsOutput(p, "@rate", new bUnitCost());
			p.Add("@msg", dbType: DbType.String, size: 512, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRRateDefault", p, trans, commandType: CommandType.StoredProcedure);

			// The rate is read as decimal? so that a NULL output gives a wrapper holding null
			// instead of throwing.
			return (p.Get<int>("@rcode"), p.Get<string>("@msg"), p.Get<decimal?>("@rate"));
		}
		/// <summary>
		/// Validates a phase for a job and phase group and returns the phase description and
		/// insurance code from the procedure's outputs.
		/// </summary>
		public static (int rcode, string msg, bDesc phasedesc, bInsCode inscode) bspPRPhaseVal(bCompany prco, bCompany jcco, bJob job, bGroup phasegrp, bPhase phase, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@jcco", jcco);
			DapperHelpers.AddAsInput(p, "@job", job);
			DapperHelpers.AddAsInput(p, "@phasegrp", phasegrp);
			DapperHelpers.AddAsInput(p, "@phase", phase);
			DapperHelpers.AddAsOutput(p, "@phasedesc", new bDesc());
			DapperHelpers.AddAsOutput(p, "@inscode", new bInsCode());
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRPhaseVal", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"), p.Get<string>("@phasedesc"), p.Get<string>("@inscode"));
		}
		/// <summary>
		/// Looks up the GL company and phase group for a job cost company; both come back as int?
		/// and are wrapped on return.
		/// </summary>
		public static (int rcode, string msg, bCompany glco, bGroup phasegrp) bspPRJCCompanyVal(bCompany jcco, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@jcco", jcco);
			DapperHelpers.AddAsOutput(p, "@glco", new bCompany());
			DapperHelpers.AddAsOutput(p, "@phasegrp", new bGroup());
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRJCCompanyVal", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"), p.Get<int?>("@glco"), p.Get<int?>("@phasegrp"));
		}
		/// <summary>
		/// Checks a batch month for a GL company and source. The transaction is optional, and with
		/// the default null the command runs outside any caller transaction.
		/// </summary>
		public static (int rcode, string msg) bspHQBatchMonthVal(int glco, DateTime mth, string source, IDbConnection conn, IDbTransaction transaction = null)
		{
			var p = new DynamicParameters();
			p.Add("@glco", glco, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@mth", mth, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			// The source is capped at ten characters, the same length as the ten-character code
			// wrappers above.
			p.Add("@source", source, size: 10, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspHQBatchMonthVal", p, transaction, commandType: CommandType.StoredProcedure);

			return  (p.Get<int>("@rcode"), p.Get<string>("@msg"));
		}
		/// <summary>
		/// Validates a department for a payroll company and returns only the procedure's return
		/// code and message.
		/// </summary>
		public static (int rcode, string msg) bspPRDeptVal(bCompany prco, bDept dept, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@dept", dept);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRDeptVal", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
		}
		/// <summary>
		/// Validates a pay sequence for a payroll group and period end date; the result is the
		/// return code and message.
		/// </summary>
		public static (int rcode, string msg) bspPRPaySeqVal(bCompany prco, bGroup prgroup, DateTime prenddate, int payseq, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@prgroup", prgroup);
			p.Add("@prenddate", prenddate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			p.Add("@payseq", payseq, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRPaySeqVal", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
		}
		/// <summary>
		/// Reads the payroll company settings needed for time cards. The tuple nests twice: the
		/// eighth element holds taxstateopt through officelocal, and its own eighth element holds
		/// the EM and display settings, so the stop-time flag is
		/// result.Item8.Item8.PRCOReqStopTimeAfterStartTime.
		/// </summary>
		public static (int rcode, string msg, bCompany prjcco, bCompany premco, bCompany prglco, bYN emusage, bYN insstateopt, (bYN taxstateopt, bYN localopt, bYN unempstateopt, bYN insbyphase, bYN allownophase, string officestate, string officelocal,(bCompany emglco, bGroup emgroup, bYN emcostcodeoverride, int? emlaborct, bYN DDUPShowRates, int? smcodefault, bYN PRCOReqStopTimeAfterStartTime))) vspPRTimeCardInfoGet(int prco, IDbConnection conn, IDbTransaction transaction = null)
		{
			var p = new DynamicParameters();
			// The company is a plain int here, added directly with DbType.Int32, not through the
			// wrapper helper.
			p.Add("@prco", prco, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@prjcco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@premco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@prglco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@emusage", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@insstateopt", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@taxstateopt", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@localopt", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@unempstateopt", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@insbyphase", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@allownophase", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@officestate", size: 4, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@officelocal", size: 10, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@emglco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@emgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@emcostcodeoverride", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@emlaborct", dbType: DbType.Int32, direction: ParameterDirection.Output);
			// The parameter @ddupshowrates fills the tuple element named DDUPShowRates; values are
			// matched to elements by position in the return expression, not by name.
			p.Add("@ddupshowrates", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@smcodefault", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@PRCOReqStopTimeAfterStartTime", size: 1, dbType: DbType.String, direction: ParameterDirection.Output);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("vspPRTimeCardInfoGet", p, transaction, commandType: CommandType.StoredProcedure);

			// The Get calls must follow the order of the declared tuple elements, since a swapped
			// pair of strings or int? values would still compile but land in the wrong fields.
			return (
				p.Get<int>("@rcode"), 
				p.Get<string>("@msg"), 
				p.Get<int?>("@prjcco"), 
				p.Get<int?>("@premco"), 
				p.Get<int?>("@prglco"), 
				p.Get<string>("@emusage"), 
				p.Get<string>("@insstateopt"), 
				(p.Get<string>("@taxstateopt"),
				p.Get<string>("@localopt"),
				p.Get<string>("@unempstateopt"),
				p.Get<string>("@insbyphase"),
				p.Get<string>("@allownophase"),
				p.Get<string>("@officestate"),
				p.Get<string>("@officelocal"),
				(p.Get<int?>("@emglco"),
				p.Get<int?>("@emgroup"),
				p.Get<string>("@emcostcodeoverride"),
				p.Get<int?>("@emlaborct"),
				p.Get<string>("@ddupshowrates"),
				p.Get<int?>("@smcodefault"),
				p.Get<string>("@PRCOReqStopTimeAfterStartTime"))));
		}
		/// <summary>
		/// Validates an employee for time card entry and returns thirty-one values, nested in
		/// groups of eight. For example, crafteffdate sits at
		/// result.Item8.Item8.Item8.Item8.crafteffdate, because each level uses seven named
		/// elements plus one unnamed nested tuple.
		/// </summary>
		public static (int rcode, string msg, bEmployee emplout, bDept prdept, string crew, bYN usestate, string insstate, (string taxstate, bYN uselocal, bLocalCode local, string unempstate, bCraft craft, bYN cert, bInsCode inscode, (bCompany glco, bUnitCost emprate, bClass @class, bCompany jcco, bJob job, bDollar salaryamt, bEDLCode earncode, (bYN useins, int? shift, bHrs periodhrs, bCompany empEMCo, bGroup empEMGroup, bEquip empEMEquip, bYN useunempstate, (bYN useinsstate, DateTime? crafteffdate))))) vspPREmplVal4TimeCards(bCompany prco, string employeeOrSortCode, vspPREmplVal4TimeCards_activeopt activeopt, int prgroup, DateTime prenddate, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			// Accepts either an employee number or a sort code as text, up to 15 characters. The
			// resolved employee number comes back in @emplout.
			p.Add("@empl", employeeOrSortCode, dbType: DbType.String, direction: ParameterDirection.Input, size: 15);
			// The active option is sent as its one-letter code, so a null activeopt throws at this
			// line.
			p.Add("@activeopt", activeopt.ToString(), dbType: DbType.String, direction: ParameterDirection.Input, size: 1);
			p.Add("@prgroup", prgroup, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@prenddate", prenddate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			DapperHelpers.AddAsOutput(p, "@emplout", new bEmployee());
			DapperHelpers.AddAsOutput(p, "@prdept", new bDept());
			p.Add("@crew", dbType: DbType.String, size: 10, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@usestate", new bYN());
			p.Add("@insstate", dbType: DbType.String, size: 4, direction: ParameterDirection.Output);
			p.Add("@taxstate", dbType: DbType.String, size: 4, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@uselocal", new bYN());
			DapperHelpers.AddAsOutput(p, "@local", new bLocalCode());
			p.Add("@unempstate", dbType: DbType.String, size: 4, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@craft", new bCraft());
			DapperHelpers.AddAsOutput(p, "@cert", new bYN());
			DapperHelpers.AddAsOutput(p, "@inscode", new bInsCode());
			DapperHelpers.AddAsOutput(p, "@glco", new bCompany());
			DapperHelpers.AddAsOutput(p, "@emprate", new bUnitCost());
			// The output keeps the verbatim name class, which in the C# tuple is written as
			// @class.
			DapperHelpers.AddAsOutput(p, "@class", new bClass());
			DapperHelpers.AddAsOutput(p, "@jcco", new bCompany());
			DapperHelpers.AddAsOutput(p, "@job", new bJob());
			DapperHelpers.AddAsOutput(p, "@salaryamt", new bDollar());
			DapperHelpers.AddAsOutput(p, "@earncode", new bEDLCode());
			DapperHelpers.AddAsOutput(p, "@useins", new bYN());
			p.Add("@shift", dbType: DbType.Int32, direction: ParameterDirection.Output);
			DapperHelpers.AddAsOutput(p, "@periodhrs", new bHrs());
			DapperHelpers.AddAsOutput(p, "@empEMCo", new bCompany());
			DapperHelpers.AddAsOutput(p, "@empEMGroup", new bGroup());
			DapperHelpers.AddAsOutput(p, "@empEMEquip", new bEquip());
			DapperHelpers.AddAsOutput(p, "@useunempstate", new bYN());
			DapperHelpers.AddAsOutput(p, "@useinsstate", new bYN());
			// The craft effective date is read as DateTime? so that a NULL from the procedure
			// becomes null.
			p.Add("@crafteffdate", dbType: DbType.DateTime, direction: ParameterDirection.Output);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("vspPREmplVal4TimeCards", p, trans, commandType: CommandType.StoredProcedure);

			// Integer and decimal outputs are read as nullable types and strings as string, then
			// converted to the declared wrapper types by their implicit operators.
			return (p.Get<int>("@rcode"), 
				p.Get<string>("@msg"), 
				p.Get<int?>("@emplout"), 
				p.Get<string>("@prdept"), 
				p.Get<string>("@crew"),
				p.Get<string>("@usestate"), 
				p.Get<string>("@insstate"), 
				(p.Get<string>("@taxstate"),
				p.Get<string>("@uselocal"),
				p.Get<string>("@local"),
				p.Get<string>("@unempstate"),
				p.Get<string>("@craft"),
				p.Get<string>("@cert"),
				p.Get<string>("@inscode"),
				(p.Get<int?>("@glco"),
				p.Get<decimal?>("@emprate"),
				p.Get<string>("@class"),
				p.Get<int?>("@jcco"),
				p.Get<string>("@job"),
				p.Get<decimal?>("@salaryamt"),
				p.Get<int?>("@earncode"),
				(p.Get<string>("@useins"),
				p.Get<int?>("@shift"),
				p.Get<decimal?>("@periodhrs"),
				p.Get<int?>("@empEMCo"),
				p.Get<int?>("@empEMGroup"),
				p.Get<string>("@empEMEquip"),
				p.Get<string>("@useunempstate"),
				(p.Get<string>("@useinsstate"), 
				p.Get<DateTime?>("@crafteffdate"))))));
		}
		/// <summary>
		/// Validates a payroll group before a batch is added; the transaction is optional and
		/// defaults to null.
		/// </summary>
		public static (int rcode, string msg) vspPRGroupValforBatchAdd(bCompany prco, bGroup group, IDbConnection conn, IDbTransaction transaction = null)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@group", group);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("vspPRGroupValforBatchAdd", p, transaction, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"));
		}
		/// <summary>
		/// Validates a batch end date and month for a payroll group and returns the pay sequence
		/// output, which is null when the procedure leaves it unset.
		/// </summary>
		public static (int rcode, string msg, int? payseq) bspPRBatchDateVal(bCompany prco, bGroup prgroup, DateTime enddate, DateTime mth, IDbConnection conn, IDbTransaction transaction = null)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@prco", prco);
			DapperHelpers.AddAsInput(p, "@prgroup", prgroup);
			p.Add("@enddate", enddate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			p.Add("@mth", mth, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			p.Add("@payseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
			p.Add("@msg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspPRBatchDateVal", p, transaction, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@msg"), p.Get<int?>("@payseq"));
		}
		/// <summary>
		/// Inserts a batch header through the procedure and returns its code and message. The
		/// string inputs are sent without sizes.
		/// </summary>
		public static (int rcode, string msg) bspHQBCInsert(bCompany co, DateTime month, string source, string batchtable, string restrict, string adjust, bGroup prgroup, DateTime prenddate, IDbConnection conn, IDbTransaction trans)
		{
			var p = new DynamicParameters();
			DapperHelpers.AddAsInput(p, "@co", co);
			p.Add("@month", month, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			p.Add("@source", source, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@batchtable", batchtable, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@restrict", restrict, dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@adjust", adjust, dbType: DbType.String, direction: ParameterDirection.Input);
			DapperHelpers.AddAsInput(p, "@prgroup", prgroup);
			p.Add("@prenddate", prenddate, dbType: DbType.DateTime, direction: ParameterDirection.Input);
			// This procedure names its message @errmsg instead of @msg, so the read below must use
			// the same name.
			p.Add("@errmsg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);
			p.Add("@rcode", direction: ParameterDirection.ReturnValue, dbType: DbType.Int32);

			conn.Execute("bspHQBCInsert", p, trans, commandType: CommandType.StoredProcedure);

			return (p.Get<int>("@rcode"), p.Get<string>("@errmsg"));
		}
		/// <summary>
		/// Creates an AP vendor from an employee form's values and reports success only when the
		/// procedure returns 0, with its message alongside.
		/// </summary>
		public static (bool success, string errorMessage) vspPRAPVendorAdd(FormTooling.Form employeeForm, IDbTransaction tran)
		{
			var parameters = new DynamicParameters();
			// The form's PRCo value is sent as the AP company; each form value is passed as it
			// comes from GetProperty, typed only by the DbType given here.
			parameters.Add("@APCo", employeeForm.GetProperty("PRCo").Value, DbType.Int32);
			parameters.Add("@VendorGroup", employeeForm.GetProperty("APVendorGroup").Value, DbType.Int32);
			parameters.Add("@Vendor", employeeForm.GetProperty("APVendor").Value, DbType.Int32);
			parameters.Add("@LastName", employeeForm.GetProperty("LastName").Value, DbType.String);
			parameters.Add("@FirstName", employeeForm.GetProperty("FirstName").Value, DbType.String);
			parameters.Add("@MidName", employeeForm.GetProperty("MidName").Value, DbType.String);
			parameters.Add("@Suffix", employeeForm.GetProperty("Suffix").Value, DbType.String);
			parameters.Add("@SortName", employeeForm.GetProperty("SortName").Value, DbType.String);
			parameters.Add("@Phone", employeeForm.GetProperty("Phone").Value, DbType.String);
			parameters.Add("@Email", employeeForm.GetProperty("Email").Value, DbType.String);
			// The form's address fields feed the PO address parameters, and BankAcct and AcctType
			// map to @BankAccount and @AccountType, so a rename on either side breaks the mapping.
			parameters.Add("@POAddress" , employeeForm.GetProperty("Address").Value, DbType.String);
			parameters.Add("@POAddress2", employeeForm.GetProperty("Address2").Value, DbType.String);
			parameters.Add("@POCity", employeeForm.GetProperty("City").Value, DbType.String);
			parameters.Add("@POState", employeeForm.GetProperty("State").Value, DbType.String);
			parameters.Add("@POZip", employeeForm.GetProperty("Zip").Value, DbType.String);
			parameters.Add("@POCountry", employeeForm.GetProperty("Country").Value, DbType.String);
			parameters.Add("@RoutingId", employeeForm.GetProperty("RoutingId").Value, DbType.String);
			parameters.Add("@BankAccount", employeeForm.GetProperty("BankAcct").Value, DbType.String);
			parameters.Add("@AccountType", employeeForm.GetProperty("AcctType").Value, DbType.String);

			parameters.Add("@Msg", dbType: DbType.String, size: 255, direction: ParameterDirection.Output);
			parameters.Add("@RETURN_VALUE", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			// Runs on the connection that owns the transaction, so the caller does not pass a
			// connection separately.
			tran.Connection.Execute("vspPRAPVendorAdd", parameters, tran, commandType: CommandType.StoredProcedure);

			// Any nonzero return value counts as failure; the message is returned in both cases.
			return (parameters.Get<int>("@RETURN_VALUE") == 0, parameters.Get<string>("@Msg"));
		}

		/// <summary>
		/// Proposes the next employee number for a company as the current maximum plus one; for
		/// example, a maximum of 1042 gives 1043.
		/// </summary>
		public static int GetNextEmployeeCode(int prco, IDbConnection conn, IDbTransaction tran)
		{
			// The NOLOCK hint lets the read go ahead without taking shared locks on PREH.
			return conn.QuerySingle<int>("SELECT MAX(Employee) +1 FROM PREH (NOLOCK) WHERE PRCo = @prco", new { prco }, transaction: tran);
		}

		/// <summary>
		/// Returns the existing employee numbers for a company between low and high, with both
		/// bounds included. For example, low 100 and high 105 yields whichever of 100 to 105 exist,
		/// and low greater than high yields none.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<int> GetEmployeeCodesInRange(int prco, int low, int high, IDbConnection conn, IDbTransaction tran)
		{
			return conn.Query<int>("SELECT Employee FROM PREH (NOLOCK) WHERE PRCo = @prco AND Employee >= @low AND Employee <= @high", new { prco, low, high }, transaction: tran);
		}

		/// <summary>
		/// Runs a validation before an update and returns only the error message output. A null
		/// transaction is passed, so this call is not part of any transaction the caller holds.
		/// </summary>
		public static string bspHRValdateBeforeUpdate(int hrco, int prco, int employee, int hrref, IDbConnection conn)
		{
			var p = new DynamicParameters();
			p.Add("@hrco", hrco, dbType: DbType.Int32, direction: ParameterDirection.Input);
			// The direction argument is fixed to the character 'P' and sent as a string.
			p.Add("@direction", 'P', dbType: DbType.String, direction: ParameterDirection.Input);
			p.Add("@prco", prco, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@employee", employee, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@hrref", hrref, dbType: DbType.Int32, direction: ParameterDirection.Input);
			p.Add("@errmsg", dbType: DbType.String, size: 60, direction: ParameterDirection.Output);

			// The scalar result of ExecuteScalar is not used; only @errmsg, read after the call,
			// is returned.
			conn.ExecuteScalar<int>("bspHRValdateBeforeUpdate", p, null, commandType: CommandType.StoredProcedure);

			return p.Get<string>("@errmsg");
		}
	}
}
