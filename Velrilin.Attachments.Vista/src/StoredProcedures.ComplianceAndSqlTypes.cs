/*
 * Wraps a stored procedure call that runs inside the caller's transaction, and defines small typed
 * wrappers that pair a CLR value with the DbType, size, precision and scale of a database column.
 * vspAPAddComplianceToPOSL builds Dapper DynamicParameters and fills in defaults for optional
 * inputs. It then executes on the transaction's connection and reads back the return code and the
 * output message. The SqlType<T> hierarchy fixes column metadata in each subclass's constructor,
 * and implicit operators let callers pass and receive plain strings, ints and decimals. The option
 * classes expose fixed single-letter codes through static factories and ToString.
 */
using System;
using System.Data;
using Dapper;

namespace Velrilin.Attachments.Vista
{
    internal partial class StoredProcedures
    {
        public static (int Result, string Message) vspAPAddComplianceToPOSL(
           int co,
           int vendorgroup,
           int vendor,
           string compcode,
           string verify,
           string expdate,
           string complied,
           string mode,
           string updatepo,
           string updatesl,
           IDbTransaction transaction)
        {
            var @parameters = new DynamicParameters();

            @parameters.Add("@co", co, DbType.Int32, ParameterDirection.Input);

            @parameters.Add("@vendorgroup", vendorgroup, DbType.Int32, ParameterDirection.Input);

            @parameters.Add("@vendor", vendor, DbType.Int32, ParameterDirection.Input);

            // The sizes set here fix the declared parameter length: 10 characters for @compcode
            // and 1 for each single-letter flag.
            @parameters.Add("@compcode", compcode, DbType.String, ParameterDirection.Input, 10);

            @parameters.Add("@verify", verify, DbType.String, ParameterDirection.Input, 1);

            @parameters.Add("@complied", complied, DbType.String, ParameterDirection.Input, 1);

            @parameters.Add("@mode", mode, DbType.String, ParameterDirection.Input, 1);

            // @expdate is added only for non-empty text, so a null or empty expdate leaves the
            // parameter out of the call rather than sending NULL. DateTime.Parse uses the current
            // culture and throws FormatException on unreadable text before anything reaches the
            // database. Text without a time part parses to midnight of that day.
            if (expdate != null && !string.IsNullOrEmpty(expdate))
            {
                var EXPDATE = DateTime.Parse(expdate);
                @parameters.Add("@expdate", EXPDATE, DbType.DateTime, ParameterDirection.Input);
            }


            // Null update flags become "N"; an empty string is not replaced and is sent as it is.
            if (updatepo == null)
            {
                updatepo = "N";
            }
            if (updatesl == null)
            {
                updatesl = "N";
            }
            @parameters.Add("@updatepo", updatepo, DbType.String, ParameterDirection.Input, 1);

            @parameters.Add("@updatesl", updatesl, DbType.String, ParameterDirection.Input, 1);

            // Output-only with room for 90 characters; it is read back after Execute and can be
            // null if the procedure doesn't set it.
            @parameters.Add("@msg", null, DbType.String, ParameterDirection.Output, 90);

            // The procedure's RETURN value lands in @rcode, so this parameter must be registered
            // before Execute for Get<int> to read it afterwards.
            @parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // Any rows the procedure returns are ignored; only the output and return parameters
            // carry the result.
            transaction.Connection.Execute(
                "vspAPAddComplianceToPOSL",
                @parameters,
                transaction: transaction,
                commandType: CommandType.StoredProcedure);

            // Both values are read only after Execute, because Dapper fills output and return
            // parameters once the command has run.
            return (@parameters.Get<int>("@rcode"), @parameters.Get<string>("@msg"));
        }

        /// <summary>
        /// Base for typed column values: holds the value plus the DbType and the optional size,
        /// precision and scale that a parameter for that column needs. The metadata fields are
        /// readonly and set once in the protected constructor, so only subclasses create instances;
        /// _val alone stays writable.
        /// </summary>
        public class SqlType<T>
        {
            internal T _val;
            internal readonly DbType _dbType;
            internal readonly int? _size;
            internal readonly byte? _scale;
            internal readonly byte? _precision;

            /// <summary>
            /// Takes precision before scale; SqlDecimal passes them in that order.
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
        /// String column with a fixed maximum length; precision and scale stay null because they
        /// apply only to decimals.
        /// </summary>
        public class SqlString : SqlType<string>
        {
            public SqlString(string value, int size) : base(value, DbType.String, size, null, null)
            {
            }
        }
        /// <summary>
        /// Nullable int column; size, precision and scale are null since Int32 has a fixed width.
        /// </summary>
        public class SqlInt32 : SqlType<int?>
        {
            public SqlInt32(int? value) : base(value, DbType.Int32, null, null, null)
            {
            }
        }
        /// <summary>
        /// Decimal column with fixed precision (total digits) and scale (digits after the point);
        /// size stays null.
        /// </summary>
        public class SqlDecimal : SqlType<decimal?>
        {
            public SqlDecimal(decimal? value, byte precision, byte scale)
                : base(value, DbType.Decimal, null, precision, scale)
            {
            }
        }


        /// <summary>
        /// String column of length 10. The parameterless constructor chains to the string
        /// constructor with null, giving a null-valued wrapper of the same length. Converting a
        /// null bClass reference back to string throws NullReferenceException, because the operator
        /// reads _val directly.
        /// </summary>
        public class bClass : SqlString
        {
            public bClass() : this(null)
            {
            }
            public bClass(string value) : base(value, 10)
            {
            }
            public static implicit operator bClass(string value) { return new bClass(value); }
            public static implicit operator string(bClass value) { return value._val; }
        }
        /// <summary>
        /// Same 10-character string shape as bClass; as a separate type it stays distinct from
        /// bClass at compile time.
        /// </summary>
        public class bHoldCode : SqlString
        {
            public bHoldCode() : this(null)
            {
            }
            public bHoldCode(string value) : base(value, 10)
            {
            }
            public static implicit operator bHoldCode(string value) { return new bHoldCode(value); }
            public static implicit operator string(bHoldCode value) { return value._val; }
        }
        /// <summary>
        /// Nullable int wrapper whose parameterless constructor holds null. A plain int converts
        /// through the standard int-to-int? widening before the user-defined operator applies.
        /// </summary>
        public class bCompany : SqlInt32
        {
            public bCompany() : base(null) { }
            public bCompany(int? value) : base(value) { }
            public static implicit operator bCompany(int? value) { return new bCompany(value); }
            public static implicit operator int?(bCompany value) { return value._val; }
        }
        public class bCMAcct : SqlInt32
        {
            public bCMAcct() : base(null) { }
            public bCMAcct(int? value) : base(value) { }
            public static implicit operator bCMAcct(int? value) { return new bCMAcct(value); }
            public static implicit operator int?(bCMAcct value) { return value._val; }
        }
        /// <summary>
        /// Calls base(null, 10) directly instead of chaining through its own constructor as bClass
        /// does; the result is the same null value of length 10.
        /// </summary>
        public class bCraft : SqlString
        {
            public bCraft() : base(null, 10)
            {
            }
            public bCraft(string value) : base(value, 10)
            {
            }
            public static implicit operator bCraft(string value) { return new bCraft(value); }
            public static implicit operator string(bCraft value) { return value._val; }
        }
        public class bDept : SqlString
        {
            public bDept() : base(null, 10)
            {
            }
            public bDept(string value) : base(value, 10)
            {
            }
            public static implicit operator bDept(string value) { return new bDept(value); }
            public static implicit operator string(bDept value) { return value._val; }
        }
        /// <summary>
        /// Longer string column: 60 characters instead of the 10 that most code types here use.
        /// </summary>
        public class bDesc : SqlString
        {
            public bDesc() : base(null, 60)
            {
            }
            public bDesc(string value) : base(value, 60)
            {
            }
            public static implicit operator bDesc(string value) { return new bDesc(value); }
            public static implicit operator string(bDesc value) { return value._val; }
        }
        /// <summary>
        /// Decimal(12,2) allows at most 10 digits before the point and 2 after. For example,
        /// 1234567890.12 fits, but 12345678901.00 would need 13 digits of precision.
        /// </summary>
        public class bDollar : SqlDecimal
        {
            public bDollar() : base(null, 12, 2) { }
            public bDollar(decimal? value) : base(value, 12, 2) { }
            public static implicit operator bDollar(decimal? value) { return new bDollar(value); }
            public static implicit operator decimal?(bDollar value) { return value._val; }
        }
        public class bEDLCode : SqlInt32
        {
            public bEDLCode() : base(null) { }
            public bEDLCode(int? value) : base(value) { }
            public static implicit operator bEDLCode(int? value) { return new bEDLCode(value); }
            public static implicit operator int?(bEDLCode value) { return value._val; }
        }
        public class bEmployee : SqlInt32
        {
            public bEmployee() : base(null) { }
            public bEmployee(int? value) : base(value) { }
            public static implicit operator bEmployee(int? value) { return new bEmployee(value); }
            public static implicit operator int?(bEmployee value) { return value._val; }
        }
        public class bEquip : SqlString
        {
            public bEquip() : base(null, 10)
            {
            }
            public bEquip(string value) : base(value, 10)
            {
            }
            public static implicit operator bEquip(string value) { return new bEquip(value); }
            public static implicit operator string(bEquip value) { return value._val; }
        }
        public class bGroup : SqlInt32
        {
            public bGroup() : base(null) { }
            public bGroup(int? value) : base(value) { }
            public static implicit operator bGroup(int? value) { return new bGroup(value); }
            public static implicit operator int?(bGroup value) { return value._val; }
        }
        /// <summary>
        /// Decimal(10,2) allows up to 8 integer digits and 2 decimals, so a value such as 40.25
        /// fits.
        /// </summary>
        public class bHrs : SqlDecimal
        {
            public bHrs() : base(null, 10, 2) { }
            public bHrs(decimal? value) : base(value, 10, 2) { }
            public static implicit operator bHrs(decimal? value) { return new bHrs(value); }
            public static implicit operator decimal?(bHrs value) { return value._val; }
        }
        public class bInsCode : SqlString
        {
            public bInsCode() : base(null, 10)
            {
            }
            public bInsCode(string value) : base(value, 10)
            {
            }
            public static implicit operator bInsCode(string value) { return new bInsCode(value); }
            public static implicit operator string(bInsCode value) { return value._val; }
        }
        public class bJob : SqlString
        {
            public bJob() : base(null, 10)
            {
            }
            public bJob(string value) : base(value, 10)
            {
            }
            public static implicit operator bJob(string value) { return new bJob(value); }
            public static implicit operator string(bJob value) { return value._val; }
        }
        public class bLocalCode : SqlString
        {
            public bLocalCode() : base(null, 10)
            {
            }
            public bLocalCode(string value) : base(value, 10)
            {
            }
            public static implicit operator bLocalCode(string value) { return new bLocalCode(value); }
            public static implicit operator string(bLocalCode value) { return value._val; }
        }
        /// <summary>
        /// Phase values get 20 characters, twice the 10 used for job and department.
        /// </summary>
        public class bPhase : SqlString
        {
            public bPhase() : base(null, 20)
            {
            }
            public bPhase(string value) : base(value, 20)
            {
            }
            public static implicit operator bPhase(string value) { return new bPhase(value); }
            public static implicit operator string(bPhase value) { return value._val; }
        }
        /// <summary>
        /// Single-character flag column; size 1 matches the one-letter flag parameters in
        /// vspAPAddComplianceToPOSL.
        /// </summary>
        public class bYN : SqlString
        {
            public bYN() : base(null, 1)
            {
            }
            public bYN(string value) : base(value, 1)
            {
            }
            public static implicit operator bYN(string value) { return new bYN(value); }
            public static implicit operator string(bYN value) { return value._val; }
        }
        /// <summary>
        /// Decimal(16,5) allows 11 integer digits and 5 after the point, so a unit cost like
        /// 0.12345 keeps all five decimals.
        /// </summary>
        public class bUnitCost : SqlDecimal
        {
            public bUnitCost() : base(null, 16, 5) { }
            public bUnitCost(decimal? value) : base(value, 16, 5) { }
            public static implicit operator bUnitCost(decimal? value) { return new bUnitCost(value); }
            public static implicit operator decimal?(bUnitCost value) { return value._val; }
        }
        /// <summary>
        /// Closed set of codes: the internal constructor stops other assemblies from creating
        /// arbitrary values, so callers use Add, Change or Delete, which give "A", "C" and "D".
        /// Each factory call returns a new instance and equality is by reference, so compare codes
        /// through ToString().
        /// </summary>
        public class vspPRTimecardEntryLeaveBalVal_BatchTransType
        {
            readonly string _opt;
            internal vspPRTimecardEntryLeaveBalVal_BatchTransType(string opt) { _opt = opt; }
            public static vspPRTimecardEntryLeaveBalVal_BatchTransType Add() { return new vspPRTimecardEntryLeaveBalVal_BatchTransType("A"); }
            public static vspPRTimecardEntryLeaveBalVal_BatchTransType Change() { return new vspPRTimecardEntryLeaveBalVal_BatchTransType("C"); }
            public static vspPRTimecardEntryLeaveBalVal_BatchTransType Delete() { return new vspPRTimecardEntryLeaveBalVal_BatchTransType("D"); }

            public override string ToString()
            {
                // Returns the raw one-letter code, for example "C" for Change().
                return _opt;
            }
        }
        /// <summary>
        /// Uses the same pattern as the batch type: ActiveEmpOnly gives "Y" and AnyStatus gives
        /// "X".
        /// </summary>
        public class vspPREmplVal4TimeCards_activeopt
        {
            readonly string _opt;
            internal vspPREmplVal4TimeCards_activeopt(string opt) { _opt = opt; }
            public static vspPREmplVal4TimeCards_activeopt ActiveEmpOnly() { return new vspPREmplVal4TimeCards_activeopt("Y"); }
            public static vspPREmplVal4TimeCards_activeopt AnyStatus() { return new vspPREmplVal4TimeCards_activeopt("X"); }

            /// <summary>
            /// This ToString overrides object.ToString, so the code comes back whether the static
            /// type is vspPREmplVal4TimeCards_activeopt or object.
            /// </summary>
            public override string ToString()
            {
                return _opt;
            }
        }

        /// <summary>
        /// Plain settable properties for one result row. Nullable ints keep a missing value as null
        /// instead of 0; RCode is a non-nullable int and stays 0 when never set.
        /// </summary>
        public class APCompanyValWithInfoResult
        {
            public int? GLCo { get; set; }
            public string GlCostOveride { get; set; }
            public int? MatlGroup { get; set; }
            public int? PhaseGroup { get; set; }
            public int? TaxGroup { get; set; }
            public int? EMGroup { get; set; }
            public string BurdenYN { get; set; }
            public string AllowCostCodeChg { get; set; }
            public int? VendorGroup { get; set; }
            public string EmCoMatlLastUsedYN { get; set; }
            public string Msg { get; set; }
            public int RCode { get; set; }

        }
    }
}
