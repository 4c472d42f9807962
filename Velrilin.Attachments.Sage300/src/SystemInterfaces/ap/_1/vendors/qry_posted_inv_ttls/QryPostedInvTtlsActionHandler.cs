/*
 * Reports how many posted invoices each of a vendor's commitments has, and their total amount. The
 * handler opens one connection and returns a Bad Request payload if the vendor is unknown or any
 * listed commitment does not belong to that vendor. Only after both checks pass does it ask
 * DbAccess for the per-commitment figures. DbAccess holds the queries; its methods are virtual and
 * the handler exposes it as a settable property, so it can be replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.qry_posted_inv_ttls
{
  public class QryPostedInvTtlsActionHandler : ActionHandlerBase
  {
    private readonly ISageConnection _sageConnection;

    public DbAccess _dbAccess { get; set; }

    public QryPostedInvTtlsActionHandler(
      Sage300SystemConfig systemConfig,
      ILogger logger,
      IOrganizationContext organizationContext,
      ISageConnection sageConnection)
      : base(systemConfig, logger, organizationContext)
    {
      _sageConnection = sageConnection;

      _dbAccess = new DbAccess(logger);
    }

    public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
      ActionInstance actionInstance, CancellationToken cancellationToken)
    {
      var input = JObject.Parse(actionInstance.InputJson);

      // All queries share this connection, which is disposed on every return path.
      using (var con = _sageConnection.GetConnection())
      {
        if (!(await _dbAccess.IsVendorValid(con, input)))
        {
          return QueuedActionHandlerOutcome.Failed(
            BadRequest("Vendor", $"Invalid vendor '{input.Value<string>("Vendor")}'"));
        }

        // An empty or missing Commitments list passes this check, and GetCounts then returns no
        // rows, so the result lists no commitments.
        var invalidCommitments = await _dbAccess.InvalidCommitments(con, input);

        if (invalidCommitments.Any())
        {
          return QueuedActionHandlerOutcome.Failed(
            BadRequest(
              "Commitments-Vendor",
              $"Commitments {string.Join(",", invalidCommitments.Select(c => $"'{c}'"))} are not valid for '{input.Value<string>("Vendor")}' vendor."));
        }

        // Vendor is removed from each row because the outcome reports it once at the top level.
        var counts = _dbAccess.GetCounts(con, input);

        // Remove vendor from each returned JObject
        foreach(var c in counts)
          c.Remove("Vendor");

        // Return valid result
        var outcome = new
        {
          Vendor = input.Value<string>("Vendor"),
          CommitmentPostedInvCounts = counts
        };

        return QueuedActionHandlerOutcome.Successful(JObject.FromObject(outcome), null);
      }
    }

    /// <summary>
    /// Builds the error body: a code plus a single detail holding the message, the source name in
    /// an array, and an empty innererror object.
    /// </summary>
    private object BadRequest(string src, string msg)
    {
      return new
      {
        code = "Bad Request",
        details = new object[]
        {
          new
          {
            message = msg,
            source = new[] { src },
            innererror = new { }
          }
        }
      };
    }
  }

  public class DbAccess
  {
    private readonly ILogger _logger;

    public DbAccess(ILogger logger)
    {
      _logger = logger;
    }

    public virtual async Task<bool> IsVendorValid(
      System.Data.Odbc.OdbcConnection con,
      JObject input)
    {
      // ?Vendor? is Dapper's pseudo-positional parameter syntax for ODBC. If no row matches, the
      // result is null, so the method returns false.
      var vendor = await con.QueryFirstOrDefaultAsync<string>(
        $"select top 1 Vendor from APM_MASTER__VENDOR where Vendor = ?Vendor?",
        new
        {
          Vendor = input.Value<string>("Vendor")
        });

      return !string.IsNullOrEmpty(vendor);
    }

    public virtual async Task<IEnumerable<string>> InvalidCommitments(
      System.Data.Odbc.OdbcConnection con,
      JObject input)
    {
      var commitments = input.Value<JArray>("Commitments") ?? new JArray();

      if (!commitments.Any())
      {
        _logger.Warn("No commitments were provided on input", null);
        return Enumerable.Empty<string>();
      }

      // Commitment values are inlined as quoted literals with single quotes doubled, while Vendor
      // stays a bound parameter.
      var inputCommitmentsAsStrs =  
        commitments.Select(i => i.Value<string>());

      var sql = $"select Commitment from JCM_MASTER__COMMITMENT "
        + $"where Vendor = ?Vendor? and Commitment in ({string.Join(",", inputCommitmentsAsStrs.Select(i => $"'{i?.Replace("'", "''")}'"))})";

      var matchingCommitments = await con.QueryAsync<string>(
        sql,
        new { Vendor = input.Value<string>("Vendor") });

      // Returns the input commitments that have no match for this vendor. Except compares strings
      // exactly and yields each missing value once, so a duplicated input value is reported once.
      return inputCommitmentsAsStrs.Except(matchingCommitments);
    }

    /// <summary>
    /// An absent or empty commitment list returns no rows without querying the driver.
    /// </summary>
    public virtual IEnumerable<JObject> GetCounts(
      System.Data.Odbc.OdbcConnection con,
      JObject input)
    {
      var commitmentList = input.Value<JArray>("Commitments");
      if (commitmentList == null || !commitmentList.Any())
        return Enumerable.Empty<JObject>();

      var commitments = string.Join(",", 
        input.Value<JArray>("Commitments").Select(i => $"'{i.Value<string>()?.Replace("'", "''")}'"));

      // The inner query totals each invoice's distribution amounts, and the outer query counts
      // those invoices and sums their totals per commitment. For example, invoice A with lines of
      // 100 and 50 and invoice B with 25 on one commitment give PostedInvCount 2 and
      // PostedInvTotal 175.
      var sql = @"
select
    q1.Vendor,
    q1.Commitment,
    count(*) as PostedInvCount,
    Sum(q1.PostedInvTotal) as PostedInvTotal
from (
	select
        i.Vendor,
        i.Commitment,
        i.Invoice,
        Sum(i.Amount) as PostedInvTotal
    from APM_MASTER__DISTRIBUTION i
    where i.Vendor = ?Vendor?
        and i.Commitment in (" + commitments + @")
    group by i.Vendor, i.Commitment, i.Invoice
  ) as q1
group by q1.Vendor, q1.Commitment";

      var retObj = con.QueryJObject(sql, new { Vendor = input.Value<string>("Vendor") });

      // A null result from QueryJObject becomes an empty sequence.
      return retObj ?? Enumerable.Empty<JObject>();
    }
  }
}
