/*
 * Calls stored procedures and runs a few plain queries through Dapper, always inside a transaction
 * the caller supplies. Each procedure wrapper fills a DynamicParameters set with inputs, sized
 * output slots and a return-value slot, executes, and then reads the outputs back from the same
 * parameter object. The procedure's return code and message are handed back in a tuple or result
 * object for the caller to check. The query helpers work out the next free customer or vendor
 * number within a group. No state is kept between calls.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Vista
{
  internal partial class StoredProcedures
  {

    /// <summary>
    /// Runs bspHQBCInsert on the caller's connection and transaction, and returns the procedure's
    /// return code with its error text.
    /// </summary>
    public static (int RCode, string Error) bspHQBCInsert(StoredProcedures.bCompany co, DateTime month, string source, string batchtable, string restrict, string adjust, StoredProcedures.bGroup prgroup, DateTime? prenddate, IDbConnection conn, IDbTransaction trans)
    {

      var parameters = new DynamicParameters();
      parameters.AddAsInput<int?>("@co", co);
      parameters.Add("@month", month, DbType.DateTime, ParameterDirection.Input);
      parameters.Add("@source", source, DbType.String, ParameterDirection.Input);
      parameters.Add("@batchtable", batchtable, DbType.String, ParameterDirection.Input);
      parameters.Add("@restrict", restrict, DbType.String, ParameterDirection.Input);
      parameters.Add("@adjust", adjust, DbType.String, ParameterDirection.Input);
      // A null prgroup is replaced by a new bGroup, so the helper always gets a non-null value to
      // convert.
      parameters.AddAsInput<int?>("@prgroup", prgroup ?? new StoredProcedures.bGroup());
      parameters.Add("@prenddate", prenddate, DbType.DateTime, ParameterDirection.Input);
      // The size sets how many characters of error text the provider will hand back.
      parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60); //60
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
      conn.Execute("bspHQBCInsert", parameters, trans, commandType: CommandType.StoredProcedure);

      // The output and return values are filled in by the Execute call, so they can only be read
      // after it.
      return (parameters.Get<int>("@rcode"), parameters.Get<string>("@errmsg"));
    }

    /// <summary>
    /// Runs vspPMSLGetNextSLVal and returns the formatted value, the return code and the message,
    /// in that order.
    /// </summary>
    public static (string FormatedSL, int RCode, string Message) vspPMSLGetNextSLVal(int pmco, string project, int vendor, string createSLYN, string selectedSL, IDbConnection conn, IDbTransaction trans)
    {
      var parameters = new DynamicParameters();
      parameters.Add("@pmco", pmco, DbType.Int32, ParameterDirection.Input);
      parameters.Add("@project", project, DbType.String, ParameterDirection.Input);
      parameters.Add("@vendor", vendor, DbType.Int32, ParameterDirection.Input);
      parameters.Add("@createSLYN", createSLYN, DbType.String, ParameterDirection.Input);
      // The input is sized to 30, the same as the @formattedsl output below.
      parameters.Add("@selectedsl", selectedSL, DbType.String, ParameterDirection.Input, 30);
      parameters.Add("@formattedsl", dbType: DbType.String, direction: ParameterDirection.Output, size: 30);
      parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

      conn.Execute("vspPMSLGetNextSLVal", parameters, trans, commandType: CommandType.StoredProcedure);

      return (parameters.Get<string>("@formattedsl"), parameters.Get<int>("@rcode"), parameters.Get<string>("@msg"));
    }
    /// <summary>
    /// Runs bspPMJCCHAddUpdate with the given job, phase and cost type values and returns its
    /// return code and message.
    /// </summary>
    public static (int RCode, string Message) bspPMJCCHAddUpdate(int jcco, string job, int phaseGroup, string phase, int costType, string contractItem, string description, string um, string activeJCCH, string billflag, string itemunitflag, string phaseunitflag, string buyoutyn, IDbConnection conn, IDbTransaction trans)
    {
      var parameters = new DynamicParameters();
      parameters.Add("@jcco", jcco, DbType.Int32, ParameterDirection.Input);
      parameters.Add("@job", job, DbType.String, ParameterDirection.Input);
      parameters.Add("@phasegroup", phaseGroup, DbType.Int32, ParameterDirection.Input);
      parameters.Add("@phase", phase, DbType.String, ParameterDirection.Input);
      parameters.Add("@costtype", costType, DbType.Int32, ParameterDirection.Input);
      parameters.Add("@item", contractItem, DbType.String, ParameterDirection.Input);
      parameters.Add("@description", description, DbType.String, ParameterDirection.Input);
      parameters.Add("@um", um, DbType.String, ParameterDirection.Input);
      parameters.Add("@activeyn", activeJCCH, DbType.String, ParameterDirection.Input);
      parameters.Add("@billflag", billflag, DbType.String, ParameterDirection.Input);
      parameters.Add("@itemunitflag", itemunitflag, DbType.String, ParameterDirection.Input);
      parameters.Add("@phaseunitflag", phaseunitflag, DbType.String, ParameterDirection.Input);
      parameters.Add("@buyoutyn", buyoutyn, DbType.String, ParameterDirection.Input);
      // Every call sends the fixed override value "P" and a null @inscode, whatever the arguments
      // are.
      parameters.Add("@override", "P", DbType.String, ParameterDirection.Input);
      parameters.Add("@inscode", null, DbType.String, ParameterDirection.Input);
      parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 90);
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

      conn.Execute("bspPMJCCHAddUpdate", parameters, trans, commandType: CommandType.StoredProcedure);

      return (parameters.Get<int>("@rcode"), parameters.Get<string>("@msg"));
    }
    /// <summary>
    /// Runs vspPMOHDesc on an explicit connection and returns the return code, sequence, default
    /// status and message.
    /// </summary>
    public static (int RCode, int AcoSeq, string DfltStatus, string Message) vspPMOHDesc(int pmco, string project, string aco, IDbConnection conn, IDbTransaction trans)
    {
      var parameters = new DynamicParameters();
      parameters.Add("@pmco", pmco, DbType.Int32, direction: ParameterDirection.Input);
      parameters.Add("@project", project, DbType.String, ParameterDirection.Input);
      parameters.Add("@aco", aco, DbType.String, ParameterDirection.Input);
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
      parameters.Add("@acoseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@dfltstatus", dbType: DbType.String, direction: ParameterDirection.Output, size: 6);
      parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);

      conn.Execute("vspPMOHDesc", parameters, trans, commandType: CommandType.StoredProcedure);

      // Get<int> needs a non-null @acoseq, because Dapper throws when a NULL is cast to a
      // non-nullable type.
      return (parameters.Get<int>("@rcode"), parameters.Get<int>("@acoseq"), parameters.Get<string>("@dfltstatus"), parameters.Get<string>("@msg"));
    }

    /// <summary>
    /// Runs vspPMGetNextPMDocNum through tran.Connection, so the transaction must belong to an open
    /// connection. A null co is sent to the procedure as a database NULL.
    /// </summary>
    public static (int RCode, string DocNumber, string Message) GetNextPMDocNUM(int pmco, string project, string doctype, string formName, int? co, IDbTransaction tran)
    {
      var parameters = new DynamicParameters();
      parameters.Add("@pmco", pmco, DbType.Int32, direction: ParameterDirection.Input);
      parameters.Add("@project", project, DbType.String, ParameterDirection.Input);
      parameters.Add("@doctype", doctype, DbType.String, ParameterDirection.Input);
      parameters.Add("@formname", formName, DbType.String, ParameterDirection.Input);
      parameters.Add("@co", co, DbType.Int32, ParameterDirection.Input);
      // The output slots start out null, and their sizes set how much of the message and document
      // number can come back.
      parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, size: 90);
      parameters.Add("@docnumber", null, DbType.String, ParameterDirection.Output, size: 10);
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

      tran.Connection.Execute("vspPMGetNextPMDocNum", parameters, tran, commandType: CommandType.StoredProcedure);

      return (parameters.Get<int>("@rcode"), parameters.Get<string>("@docnumber"), parameters.Get<string>("@errmsg"));
    }


    /// <summary>
    /// Returns one more than the highest customer number in the group and does not fill gaps. For
    /// example, customers 1, 2 and 5 give 6.
    /// </summary>
    public static int GetNextCustomerCode(int group, IDbConnection conn, IDbTransaction tran)
    {
      // MAX returns NULL when the group has no customers, so ISNULL makes 1 the first number.
      var query = $"SELECT ISNULL(MAX(Customer), 0) +1 FROM ARCM (NOLOCK) WHERE CustGroup = {group}";
      // QuerySingle fits here because an aggregate with no GROUP BY always returns exactly one
      // row.
      return conn.QuerySingle<int>(query, transaction: tran);
    }
    /// <summary>
    /// Returns the customer numbers in the group that fall between low and high, with both ends
    /// included.
    /// </summary>
    public static IEnumerable<int> GetCustomerCodesInRange(int group, int low, int high, IDbConnection conn, IDbTransaction tran)
    {
      var query = $"SELECT Customer FROM ARCM (NOLOCK) WHERE CustGroup = {group} AND Customer >= {low} AND Customer <= {high}";
      // The buffered query reads every row before returning, so the connection is free for the
      // next command.
      return conn.Query<int>(query, transaction: tran, buffered: true);
    }

    /// <summary>
    /// Finds the next vendor number in the group. With both bounds given it looks for the first
    /// unused number at or above Low. Without them it returns the highest vendor plus one, or 1 for
    /// an empty group.
    /// </summary>
    public static int GetNextVendorId(int vendorGroup, (long? Low, long? High) range, IDbTransaction transaction)
    {
      // Here the vendor range validation will consider only the starting range.
      // Ending range is not considered since a "end range consideration" can cause
      // an error when we reach the end of the available vendor IDs. e.g.: starting
      // at 9999300 with an end range of 9999999 would return an error because there
      // are only 700 IDs to generate numbers from.
      if (range.Low.HasValue && range.High.HasValue)
      {
        // Each gap starts one past a vendor whose successor is unused and ends one before the next
        // higher vendor, or at 9999999 if there is none. A gap qualifies if it contains RangeLow
        // or starts after it, and the lowest one is taken. The CASE lifts its start up to
        // RangeLow, or gives NULL if it starts past RangeHigh. For example, with vendors 1, 2, 3,
        // 10 and 11 and a range of 5..20, the gaps are 4..9 and 12..9999999. The first one
        // contains 5, so the result is 5. A NULL or an empty result comes back from
        // ExecuteScalar<int> as 0.
        return transaction.Connection.ExecuteScalar<int>
        (@" SELECT TOP 1 CASE 
	                          WHEN GAP.BeginGap < @RangeLow THEN @RangeLow 
	                          WHEN GAP.BeginGap > @RangeHigh THEN NULL 
	                          ELSE GAP.BeginGap END
                         FROM (
		                       SELECT Vendor + 1 BeginGap,
			                          ISNULL((SELECT MIN(Vendor) - 1 FROM APVM WITH (NOLOCK) WHERE Vendor > VM.Vendor AND VendorGroup = VM.VendorGroup), 9999999) FinishGap
		                         FROM APVM VM WITH (NOLOCK)
		                        WHERE NOT EXISTS
			                          (SELECT NULL
			                             FROM APVM VM2 WITH (NOLOCK)
			                            WHERE VM2.Vendor = VM.Vendor + 1
			                              AND VM2.VendorGroup = VM.VendorGroup)
		                          AND VM.VendorGroup = @VendorGroup) GAP
                        WHERE @RangeLow between GAP.BeginGap and GAP.FinishGap
                           OR GAP.BeginGap between @RangeLow and GAP.FinishGap
                        ORDER BY BeginGap",
            new { VendorGroup = vendorGroup, RangeLow = range.Low, RangeHigh = range.High },
            transaction);
      }
      else return transaction.Connection.ExecuteScalar<int>
      (@"  SELECT ISNULL(MAX(Vendor), 0) + 1
                          FROM APVM WITH (NOLOCK)
                         WHERE VendorGroup = @VendorGroup",
            new { VendorGroup = vendorGroup }, transaction);
    }

    /// <summary>
    /// Calls the same vspPMOHDesc procedure through tran.Connection. Here the status output is
    /// sized to 20 and the message to 90.
    /// </summary>
    public static (int RCode, int AcoSeq, string DfltStatus, string Message) VspPMOHDesc(int pmco, string project, string aco, IDbTransaction tran)
    {
      var parameters = new DynamicParameters();
      parameters.Add("@pmco", pmco, DbType.Int32, direction: ParameterDirection.Input);
      parameters.Add("@project", project, DbType.String, ParameterDirection.Input);
      parameters.Add("@aco", aco, DbType.String, ParameterDirection.Input);
      parameters.Add("@acoseq", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@dfltstatus", dbType: DbType.String, direction: ParameterDirection.Output, size: 20);
      parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 90);
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

      tran.Connection.Execute("vspPMOHDesc", parameters, tran, commandType: CommandType.StoredProcedure);

      return (parameters.Get<int>("@rcode"), parameters.Get<int>("@acoseq"), parameters.Get<string>("@dfltstatus"), parameters.Get<string>("@msg"));
    }

    /// <summary>
    /// Runs vspAPCompanyValWithInfo for a company and type and collects the procedure's return code
    /// and message together with all its default outputs.
    /// </summary>
    public static APCompanyValWithInfoResult VspAPCompanyValWithInfo(int co, int type, IDbTransaction tran)
    {
      /*
        Set the company defaults for AP and validate the entity.
        Sets the GL Company #, Matl Group, and Phase Group
      */
      var parameters = new DynamicParameters();
      parameters.Add("@co", co, DbType.Int32, direction: ParameterDirection.Input);
      parameters.Add("@type", type, DbType.Int32, direction: ParameterDirection.Input);
      // These outputs carry no input value; the procedure fills each one in.
      parameters.Add("@glco", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@glcostoveride", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
      parameters.Add("@matlgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@phasegrp", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@taxgrp", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@emgrp", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@burdenyn", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
      parameters.Add("@allowcostcodechg", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
      parameters.Add("@vendorgroup", dbType: DbType.Int32, direction: ParameterDirection.Output);
      parameters.Add("@emcomatllastusedyn", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
      //OUTPUT
      parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 90);
      parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

      tran.Connection.Execute("vspAPCompanyValWithInfo", parameters, tran, commandType: CommandType.StoredProcedure);
      // The group and company numbers are read as int?, so a NULL output becomes null instead of
      // making Get throw.
      return new APCompanyValWithInfoResult
      {
        RCode = parameters.Get<int>("@rcode"),
        Msg = parameters.Get<string>("@msg"),
        GLCo = parameters.Get<int?>("@glco"),
        GlCostOveride = parameters.Get<string>("@glcostoveride"),
        MatlGroup = parameters.Get<int?>("@matlgroup"),
        PhaseGroup = parameters.Get<int?>("@phasegrp"),
        TaxGroup = parameters.Get<int?>("@taxgrp"),
        EMGroup = parameters.Get<int?>("@emgrp"),
        BurdenYN = parameters.Get<string>("@burdenyn"),
        AllowCostCodeChg = parameters.Get<string>("@allowcostcodechg"),
        VendorGroup = parameters.Get<int?>("@vendorgroup"),
        EmCoMatlLastUsedYN = parameters.Get<string>("@emcomatllastusedyn")
      };
    }
  }
}
