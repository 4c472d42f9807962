/*
 * Each method wraps one stored procedure: it builds Dapper DynamicParameters, runs the procedure
 * by name on the caller's connection and transaction, and returns a tuple. The order is always
 * inputs, then outputs (strings with explicit sizes), then the return value captured as rcode,
 * then Execute, then reading each output back by name. Status comes back as rcode plus a message
 * of up to 60 characters, and no shown method throws on a non-zero rcode, so callers must check it
 * themselves. The methods keep no shared state between calls.
 */
using System;
using System.Data;
using Dapper;

namespace Velrilin.Attachments.Vista
{
	internal partial class StoredProcedures
	{
		/// <summary>
		/// Validates a pay sequence and returns only status. Company and group go through
		/// AddAsInput as nullable ints, while the end date and sequence are plain typed inputs.
		/// Nothing else is read back, so the result is a pass or fail with a message.
		/// </summary>
		public static (int rcode, string msg) bspPRPaySeqVal(bCompany prco, bGroup prgroup, DateTime prenddate, int payseq, IDbConnection conn, IDbTransaction trans)
		{
			var parameters = new DynamicParameters();
			parameters.AddAsInput<int?>("@prco", prco);
			parameters.AddAsInput<int?>("@prgroup", prgroup);
			parameters.Add("@prenddate", prenddate, DbType.DateTime, ParameterDirection.Input);
			parameters.Add("@payseq", payseq, DbType.Int32, ParameterDirection.Input);
			// String outputs need a size so the provider can hold the returned text. Sixty
			// characters here matches the size used for @msg in every method below.
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
			// ReturnValue direction captures the integer from the procedure's RETURN statement,
			// which is what rcode reports.
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			// Passing trans enlists the command in the caller's transaction, so trans must belong
			// to conn. The affected-row count that Execute returns is ignored.
			conn.Execute("bspPRPaySeqVal", parameters, trans, commandType: CommandType.StoredProcedure);
			// Output and return values are filled in only after Execute completes, so these reads
			// must stay after the call.
			return (parameters.Get<int>("@rcode"), parameters.Get<string>("@msg"));
		}
		/// <summary>
		/// Reads a set of settings for one company, all through output parameters. Numeric outputs
		/// are read as int? so that a NULL from the procedure becomes null instead of failing the
		/// read. The tuple elements convert implicitly from int? and string into the wrapper types.
		/// </summary>
		public static (
			int rcode,
			string msg,
			bCompany jCCo,
			bCompany empCo,
			bCompany glCo,
			bYN emUsage,
			bYN insStateOpt,
			bYN taxStateOpt,
			bYN localOpt,
			bYN unempStateOpt,
			bYN insByPhase,
			bYN allowNoPhase,
			string officeState,
			string officeLocal,
			bCompany emGlCo,
			bGroup emGroup,
			bYN emCostCodeOverride,
			int? emLaborCt,
			bYN ddUpShowRates,
			int? smCoDefault,
			bYN prcoReqStopTimeAfterStartTime) vspPRTimeCardInfoGet(int prco, IDbConnection conn, IDbTransaction trans) {
			var parameters = new DynamicParameters();
			// Unlike the other methods, the company here is a plain int rather than bCompany, so
			// it is added directly as Int32.
			parameters.Add("@prco", prco, DbType.Int32, ParameterDirection.Input);
			parameters.Add("@prjcco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@premco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@prglco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			// The yes/no flags are declared one character wide; any longer value could not come
			// back intact.
			parameters.Add("@emusage", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@insstateopt", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@taxstateopt", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@localopt", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@unempstateopt", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@insbyphase", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@allownophase", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			// Office state is four characters and office local ten, and these sizes cap what can
			// be returned.
			parameters.Add("@officestate", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
			parameters.Add("@officelocal", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
			parameters.Add("@emglco", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@emgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@emcostcodeoverride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@emlaborct", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@ddupshowrates", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@smcodefault", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add("@PRCOReqStopTimeAfterStartTime", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			conn.Execute("vspPRTimeCardInfoGet", parameters, trans, commandType: CommandType.StoredProcedure);
			// Tuple names differ from the parameter names: for example, jCCo comes from @prjcco
			// and empCo from @premco. Any renamed parameter must be changed in both the
			// declaration and this read.
			return (
				rcode: parameters.Get<int>("@rcode"),
				msg: parameters.Get<string>("@msg"),
				jCCo: parameters.Get<int?>("@prjcco"),
				empCo: parameters.Get<int?>("@premco"),
				glCo: parameters.Get<int?>("@prglco"),
				emUsage: parameters.Get<string>("@emusage"),
				insStateOpt: parameters.Get<string>("@insstateopt"),
				taxStateOpt: parameters.Get<string>("@taxstateopt"),
				localOpt: parameters.Get<string>("@localopt"),
				unempStateOpt: parameters.Get<string>("@unempstateopt"),
				insByPhase: parameters.Get<string>("@insbyphase"),
				allowNoPhase: parameters.Get<string>("@allownophase"),
				officeState: parameters.Get<string>("@officestate"),
				officeLocal: parameters.Get<string>("@officelocal"),
				emGlCo: parameters.Get<int?>("@emglco"),
				emGroup: parameters.Get<int?>("@emgroup"),
				emCostCodeOverride: parameters.Get<string>("@emcostcodeoverride"),
				emLaborCt: parameters.Get<int?>("@emlaborct"),
				ddUpShowRates: parameters.Get<string>("@ddupshowrates"),
				smCoDefault: parameters.Get<int?>("@smcodefault"),
				prcoReqStopTimeAfterStartTime: parameters.Get<string>("@PRCOReqStopTimeAfterStartTime"));
		}
		public static (
			int rcode,
			string msg,
			bEmployee prEmployee,
			bDept sendType,
			string crew,
			bYN useState,
			string insState,
			string taxState,
			bYN useLocal,
			bLocalCode local,
			string unempState,
			bCraft craft,
			bYN cert,
			bInsCode insCode,
			bCompany emCo,
			bUnitCost rate,
			bClass @class,
			bCompany jcCo,
			bJob job,
			bDollar salary,
			bEDLCode earningsCode,
			bYN useIns,
			int? shift,
			bHrs classHours,
			bCompany emcoHours,
			bGroup groupHours,
			bEquip equipHours,
			bYN useUnempState,
			bYN useInsState,
			DateTime? craftEffectiveDate) vspPREmplVal4TimeCards(
			bCompany prco,
			string employeeOrSortCode,    // varchar(15) || char(1): bEmployee || '%' || char(1): bSortName || '%'
			vspPREmplVal4TimeCards_activeopt activeopt,
			int prgroup,
			DateTime prenddate,
			IDbConnection conn,
			IDbTransaction trans) {
			var parameters = new DynamicParameters();
			parameters.AddAsInput<int?>	("@prco", prco);
			// Size 15 covers the longer of the two accepted input forms, so neither form is cut
			// short on the way in.
			parameters.Add				("@empl", employeeOrSortCode, DbType.String, ParameterDirection.Input, size: 15 /* bEmployee == varchar(15), bSortName == char(1) */);
			// Sends the text from activeopt's ToString(). That text must fit the one-character
			// size declared here.
			parameters.Add				("@activeopt", activeopt.ToString(), DbType.String, ParameterDirection.Input, size: 1);
			parameters.Add				("@prgroup", prgroup, DbType.Int32, ParameterDirection.Input);
			parameters.Add				("@prenddate", prenddate, DbType.DateTime, ParameterDirection.Input);
			// The generic argument sets the CLR type for each output and matches the Get<T> used
			// later to read it. For example, int? for @emplout pairs with Get<int?>("@emplout").
			parameters.AddAsOutput<int?>("@emplout", default(bEmployee));
			parameters.AddAsOutput<string> ("@prdept",  default(bDept));
			parameters.Add(				 "@crew", dbType: DbType.String, direction: ParameterDirection.Output, size: 10);
			parameters.AddAsOutput<string>("@usestate", default(bYN));
			// State codes are declared four characters wide, the same width used for office state
			// in vspPRTimeCardInfoGet.
			parameters.Add(				 "@insstate", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
			parameters.Add(				 "@taxstate", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
			parameters.AddAsOutput<string>("@uselocal", default(bYN));
			parameters.AddAsOutput<string>("@local", default(bLocalCode));
			parameters.Add(				 "@unempstate", dbType: DbType.String, direction: ParameterDirection.Output, size: 4);
			parameters.AddAsOutput<string>("@craft", default(bCraft));
			parameters.AddAsOutput<string>("@cert", default(bYN));
			parameters.AddAsOutput<string>("@inscode", default(bInsCode));
			parameters.AddAsOutput<int?>("@glco", default(bCompany));
			// Money, rate and hours outputs use decimal? so fractional values survive and NULL
			// maps to null.
			parameters.AddAsOutput<decimal?>("@emprate", default(bUnitCost));
			parameters.AddAsOutput<string>("@class", default(bClass));
			parameters.AddAsOutput<int?>("@jcco", default(bCompany));
			parameters.AddAsOutput<string>("@job", default(bJob));
			parameters.AddAsOutput<decimal?>("@salaryamt", default(bDollar));
			parameters.AddAsOutput<int?>("@earncode", default(bEDLCode));
			parameters.AddAsOutput<string>("@useins", default(bYN));
			parameters.Add(				 "@shift", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.AddAsOutput<decimal?>("@periodhrs", default(bHrs));
			parameters.AddAsOutput<int?>("@empEMCo", default(bCompany));
			parameters.AddAsOutput<int?>("@empEMGroup", default(bGroup));
			parameters.AddAsOutput<string>("@empEMEquip", default(bEquip));
			parameters.AddAsOutput<string>("@useunempstate", default(bYN));
			parameters.AddAsOutput<string>("@useinsstate", default(bYN));
			// The craft effective date is read back as DateTime?, so a procedure that sets no date
			// yields null.
			parameters.Add(				 "@crafteffdate", dbType: DbType.DateTime, direction: ParameterDirection.Output);
			parameters.Add(				 "@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
			parameters.Add(				 "@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			conn.Execute(
				sql: "vspPREmplVal4TimeCards",
				param: parameters,
				transaction: trans,
				commandType: CommandType.StoredProcedure);

			// Several tuple names differ from their parameters: rate comes from @emprate,
			// classHours from @periodhrs and salary from @salaryamt. Each name string here must
			// match a declaration above, or the read fails at run time.
			return (
				rcode: parameters.Get<int>("@rcode"),
				msg: parameters.Get<string>("@msg"),
				prEmployee: parameters.Get<int?>("@emplout"),
				sendType: parameters.Get<string>("@prdept"),
				crew: parameters.Get<string>("@crew"),
				useState: parameters.Get<string>("@usestate"),
				insState: parameters.Get<string>("@insstate"),
				taxState: parameters.Get<string>("@taxstate"),
				useLocal: parameters.Get<string>("@uselocal"),
				local: parameters.Get<string>("@local"),
				unempState: parameters.Get<string>("@unempstate"),
				craft: parameters.Get<string>("@craft"),
				cert: parameters.Get<string>("@cert"),
				insCode: parameters.Get<string>("@inscode"),
				emCo: parameters.Get<int?>("@glco"),
				rate: parameters.Get<decimal?>("@emprate"),
				@class: parameters.Get<string>("@class"),
				jcCo: parameters.Get<int?>("@jcco"),
				job: parameters.Get<string>("@job"),
				salary: parameters.Get<decimal?>("@salaryamt"),
				earningsCode: parameters.Get<int?>("@earncode"),
				useIns: parameters.Get<string>("@useins"),
				shift: parameters.Get<int?>("@shift"),
				classHours: parameters.Get<decimal?>("@periodhrs"),
				emcoHours: parameters.Get<int?>("@empEMCo"),
				groupHours: parameters.Get<int?>("@empEMGroup"),
				equipHours: parameters.Get<string>("@empEMEquip"),
				useUnempState: parameters.Get<string>("@useunempstate"),
				useInsState: parameters.Get<string>("@useinsstate"),
				craftEffectiveDate: parameters.Get<DateTime?>("@crafteffdate")
				);
		}
		public static (int rcode,
			string msg,
			bCompany emco,
			bCompany jcco,
			bCompany prco,
			bCompany @glco,
			bCompany apco,
			bCompany taxCo,
			bCMAcct cmAcct,
			int? refSEQ,
			int? lastMth,
			int? recurInc,
			int? lastCNTRL,
			bHoldCode holdCode,
			bYN multiCurrency,
			bYN usePR,
			bYN poAddlOpt,
			bYN useGLSO,
			bYN poManualAddons,
			int? apDefaultSLForPR,
			bYN useRetainage,
			bYN apGLDistVersionExists,
			bGroup hqMatlGroup,
			bGroup premlGroup,
			bGroup emTransGroup,
			bGroup emDefaultGroup,
			bGroup emLocalGroup,
			int? amountDecimals,
			int? lkSOLastBatch,
			int? lkSOLocked,
			int? dMRLastBatch,
			bYN dMRBatchYN,
			bYN useJCSJCLEntry,
			bYN useINSJCLEntry,
			bYN useEMSJCLEntry,
			bYN apTaxOnExpOnly,
			string sLSearchSortName,
			bYN flag1099inclWOY,
			int? itemLinkLen,
			int? lastContrPOBatch,
			bCompany apCo,
			bCMAcct apCMAcct,
			bYN verifyCommitCompGLAccts,
			bYN useJCCostType)
		vspAPCommonInfoGetForAPEntry(bCompany co, IDbConnection conn, IDbTransaction trans)
		{
			throw new InvalidOperationException("This stored procedure can not be called at this time.  Dapper being case insensitive and Viewpoint DB being case sensitive leaves this code failing as there are two paramerters that differ only by case.  Leaving the code here for now until we have replaced this with the form work (hopefully). ");
		}
		/// <summary>
		/// Validates a group for adding a batch and reports only status. No values are read back
		/// beyond rcode and msg.
		/// </summary>
		public static (int rcode, string msg) vspPRGroupValforBatchAdd(bCompany prco, bGroup group, IDbConnection conn, IDbTransaction trans)
		{
			var parameters = new DynamicParameters();
			parameters.AddAsInput<int?>	("@prco", prco);
			// This procedure takes its group as @group, whereas the other procedures here use
			// @prgroup. The name must match the procedure's own parameter.
			parameters.AddAsInput<int?>	("@group", group);
			parameters.Add				("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
			parameters.Add				("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			conn.Execute(
				sql: "vspPRGroupValforBatchAdd",
				param: parameters,
				transaction: trans,
				commandType: CommandType.StoredProcedure);
			return (rcode: parameters.Get<int>("@rcode"), msg: parameters.Get<string>("@msg"));
		}
		/// <summary>
		/// Validates a batch end date and month for a group. When the check succeeds it also yields
		/// a pay sequence.
		/// </summary>
		public static (
			int rcode,
			string msg,
			int? payseq
			) bspPRBatchDateVal(
			bCompany prco,
			bGroup prgroup,
			DateTime enddate,
			DateTime mth,
			IDbConnection conn,
			IDbTransaction trans
			)
		{
			DynamicParameters parameters = new DynamicParameters();
			parameters.AddAsInput<int?>	("@prco", prco);
			parameters.AddAsInput<int?>	("@prgroup", prgroup);
			// The end date and month are both sent as DateTime, with no conversion applied here.
			parameters.Add				("@enddate", enddate, DbType.DateTime, ParameterDirection.Input);
			parameters.Add				("@mth", mth, DbType.DateTime, ParameterDirection.Input);
			// @payseq is output-only, and reading it as int? means a procedure that never assigns
			// it returns null rather than failing.
			parameters.Add				("@payseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
			parameters.Add				("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
			parameters.Add				("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			conn.Execute(
				sql: "bspPRBatchDateVal",
				param: parameters,
				transaction: trans,
				commandType: CommandType.StoredProcedure);

			// Callers should trust payseq only after checking rcode, because a failed validation
			// may leave it null.
			return (rcode: parameters.Get<int>("@rcode"), msg: parameters.Get<string>("@msg"), payseq: parameters.Get<int?>("@payseq"));
		}
	}
}
