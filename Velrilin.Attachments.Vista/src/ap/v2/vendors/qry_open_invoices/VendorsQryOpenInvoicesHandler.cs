/*
 * Lists the open AP invoice detail lines for one vendor on one job, with compliance flags, hold
 * codes and amount buckets for each line, as a queued action result. HandleQueuedActionAsync
 * parses the action's input JSON, GetQueryParams maps it to the named SQL parameters, and the
 * single query runs through Dapper on a new connection. The rows come back as dynamic objects and
 * are returned under Invoices with APRef right-trimmed.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ap.v2.vendors.qry_open_invoices
{
    /// <summary>
    /// VendorCompliedYN is 'N' when any verified vendor compliance code that applies to all
    /// invoices is a type D code that expired before the invoice date or has no date, or a type F
    /// code that is not complied; otherwise it is 'Y'. POCompliedYN and SLCompliedYN run the same
    /// test against the line's PO or SL and are NULL for other line types.
    /// </summary>
    public class VendorsQryOpenInvoicesHandler : ActionHandlerBase
    {
        private const string QUERY = @"
SELECT *
FROM
  (
  SELECT
    q1.APCo, q1.Mth, q1.APTrans, q1.APRef, q1.APLine, q1.APSeq, q1.VendorGroup, q1.Vendor,
	q1.LineType, q1.LinePOCo, q1.LinePO, q1.LinePOItem, q1.LineSLCo, q1.LineSL, q1.LineSLItem,
	(--adapted from vspAPWorkfileComplUpdate
	  coalesce(
	    (
		  select top 1 'N' --in case the vendor is conccompliant on two items we will only take the top row
	      from APVC 
	      inner join HQCP on APVC.CompCode = HQCP.CompCode
          where APVC.APCo = q1.APCo and APVC.VendorGroup = q1.VendorGroup and APVC.Vendor= q1.Vendor 
	        and HQCP.AllInvoiceYN = 'Y'
            and APVC.Verify = 'Y' 
            and (
		      (HQCP.CompType = 'D' and (APVC.ExpDate < q1.InvDate or APVC.ExpDate is null))
		      or (HQCP.CompType = 'F' and (APVC.Complied = 'N' or APVC.Complied is null))
	        )
        ), 'Y'
	  )
	) as VendorCompliedYN,
	(--adapted from vspAPWorkfileComplUpdate
	  coalesce(
	    (
		  select top 1 'N' --in case the vendor is conccompliant on two items we will only take the top row
	      from POCT 
	      inner join HQCP on POCT.CompCode = HQCP.CompCode
          where q1.LineType = 6 and POCT.POCo = q1.LinePOCo and POCT.PO = q1.LinePO
            and POCT.Verify = 'Y' 
            and (
		      (HQCP.CompType = 'D' and (POCT.ExpDate < q1.InvDate or POCT.ExpDate is null))
		      or (HQCP.CompType = 'F' and (POCT.Complied = 'N' or POCT.Complied is null))
	        )
        ), case when q1.LineType = 6 then 'Y' else null end
	  )
	) as POCompliedYN,
	(--adapted from vspAPWorkfileComplUpdate
	  coalesce(
	    (
		  select top 1 'N' --in case the vendor is conccompliant on two items we will only take the top row
	      from SLCT 
	      inner join HQCP on SLCT.CompCode = HQCP.CompCode
          where q1.LineType = 7 and SLCT.SLCo = q1.LineSLCo and SLCT.SL = q1.LineSL
            and SLCT.Verify = 'Y' 
            and (
		      (HQCP.CompType = 'D' and (SLCT.ExpDate < q1.InvDate or SLCT.ExpDate is null))
		      or (HQCP.CompType = 'F' and (SLCT.Complied = 'N' or SLCT.Complied is null))
	        )
        ), case when q1.LineType = 7 then 'Y' else null end
	  )
	) as SLCompliedYN,
    q1.Amount, q1.PayType, q1.RetPayType, q1.PaidMth, q1.ReleaseDate, q1.HoldCodes,
    Case when q1.PayType = q1.RetPayType then q1.Amount else 0 end
	  as Retainage,
    Case when q1.PaidMth is not null then q1.Amount else 0 end
	  as AmtPaid,
    Case when q1.PayType = q1.RetPayType and q1.PaidMth is not null then q1.Amount else 0 end 
	  as AmtPaidRetainage,
    Case when q1.PaidMth is null then q1.Amount else 0 end
	  as RemainingToPay,
    Case when q1.PaidMth is null AND q1.HoldCodes IS NOT NULL then q1.Amount else 0 end
	  as RemainingToPayButHeld,
    Case when q1.PayType = q1.RetPayType and q1.ReleaseDate is not null and q1.PaidMth is null then q1.Amount else 0 end
	  as RetainageAvailableToPay,
    Case when q1.PayType = q1.RetPayType and q1.ReleaseDate is not null and q1.PaidMth is null AND q1.HoldCodes IS NOT NULL then q1.Amount else 0 end
	  as RetainageAvailableToPayButHeld,
    Case when q1.PayType = q1.RetPayType and q1.ReleaseDate is null then q1.Amount else 0 end
	  as RetainageStillRetained
  FROM (
    SELECT 
	  APTH.APCo, APTH.Mth, APTH.APTrans, APTH.InvDate, 
	  APTH.VendorGroup, APTH.Vendor, APTH.APRef,
	  APTL.APLine, APTL.LineType, APTL.APCo as LinePOCo, APTL.PO as LinePO, APTL.POItem AS LinePOItem, APTL.APCo as LineSLCo, APTL.SL as LineSL, APTL.SLItem as LineSLItem,
	  APTD.APSeq, APTD.Amount, APTD.PayType, APCO.RetPayType, APTD.PaidMth, APTD.ReleaseDate, 
	  (
		select 
		  substring(
		    (
		      select ',' + APHD.HoldCode
              from APHD
			  INNER JOIN APCO on APHD.APCo = APCO.APCo
              where 
		        APTH.APCo = APHD.APCo AND APTH.Mth = APHD.Mth AND APTH.APTrans = APHD.APTrans 
	            AND APTL.APLine = APHD.APLine AND APTD.APSeq = APHD.APSeq
				AND (APCO.RetHoldCode IS NULL OR APHD.HoldCode <> APCO.RetHoldCode)
              for XML PATH('')
            )
		    , 2, 9999) 
      ) as HoldCodes
	FROM APTH WITH(NOLOCK)
    INNER JOIN APTL WITH(NOLOCK) ON 
      APTH.APCo = APTL.APCo AND APTH.Mth = APTL.Mth AND APTH.APTrans = APTL.APTrans
    INNER JOIN APTD WITH(NOLOCK) ON 
      APTL.APCo = APTD.APCo AND APTL.Mth = APTD.Mth AND APTL.APTrans = APTD.APTrans AND APTL.APLine = APTD.APLine
    INNER JOIN APCO WITH(NOLOCK) ON APTH.APCo = APCO.APCo
    WHERE 
      APTH.VendorGroup = @VendorGroup AND APTH.Vendor = @Vendor
	  AND APTH.OpenYN = 'Y'
      AND APTL.JCCo = @JCCo AND APTL.Job = @Job
	  AND (@po is null or APTL.LineType = 6 and APTL.PO = @po)
	  AND (@sl is null or APTL.LineType = 7 and APTL.SL = @sl)
    GROUP BY 
	  APTH.APCo, APTH.Mth, APTH.APTrans, APTH.InvDate, 
	  APTH.VendorGroup, APTH.Vendor, APTH.APCo, APTH.Mth , APTH.APTrans, APTH.APRef,
	  APTL.APLine, APTL.LineType, APTL.APCo, APTL.PO, APTL.POItem, APTL.SL, APTL.SLItem,
	  APTD.APSeq, APTD.Amount, APTD.PayType, APCO.RetPayType, APTD.PaidMth, APTD.ReleaseDate
    ) as q1
--  GROUP BY 
--    q1.VendorGroup, q1.Vendor, q1.APCo, APTH.Mth , APTH.APTrans, APTH.APRef,
--	APTD.Amount, APTD.PayType, APCO.RetPayType, APTD.PaidMth, APTD.ReleaseDate
  ) as q2
WHERE
  (
	(@IncludeRemaingToPayEqualToZero = 1)
	OR
	(
	  (@IncludeRemaingToPayEqualToZero = 0)
	  AND
	  RemainingToPay <> 0
	)
  )
";

        public VendorsQryOpenInvoicesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            // Parsing runs before the try, so malformed input JSON throws to the caller instead of
            // becoming a failed action.
            var input = JObject.Parse(actionInstance.InputJson);

            try
            {
                using (var con = GetOpenConnection())
                {
                    var queryPayload = GetQueryParams(input);

                    // Dapper buffers these rows by default before the using block disposes the
                    // connection. For example, an unpaid, unreleased retainage row of 100 (PayType
                    // equal to RetPayType, with no PaidMth and no ReleaseDate) reports Retainage,
                    // RemainingToPay and RetainageStillRetained of 100 and AmtPaid of 0. If the
                    // row also has HoldCodes, it counts in RemainingToPayButHeld as well.
                    var data = await con.QueryAsync(QUERY, queryPayload);

                    // Select is deferred, so the trim runs when Invoices is enumerated after this
                    // method returns, and it rewrites APRef on each dynamic row itself.
                    var trimmedInvoices = data.Select(x => {
                        x.APRef = x.APRef.TrimEnd(' ');
                        return x;
                    }
                    );
                    return QueuedActionHandlerOutcome.Successful(new
                    {
                        Invoices = trimmedInvoices
                    }, new { });
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Unexpected error: {0}", ex.Message);
                return ActionFailed(ex.Message);
            }
        }

        /// <summary>
        /// The property names must match the @ parameters in QUERY, including the
        /// IncludeRemaingToPayEqualToZero spelling, because Dapper binds parameters by name. A
        /// missing key yields the type's default: 0 for the integers, null for the strings and
        /// false for the flag.
        /// </summary>
        private object GetQueryParams(JObject input)
        {
            var vendorGroup = input.Value<int>("VendorGroup");
            var vendor = input.Value<int>("Vendor");
            var jcco = input.Value<int>("JCCo");
            var job = input.Value<string>("Job");
            // A null po or sl switches off that filter in the query. If both are given, a line
            // would have to be type 6 and type 7 at once, so no rows match.
            var po = input.Value<string>("po");
            var sl = input.Value<string>("sl");
            // The flag goes to SQL as 1 or 0. A value of 1 keeps every row, and 0 drops rows whose
            // RemainingToPay is zero, meaning detail rows that already have a PaidMth.
            var includeRemainingToPayEqualToZero = input.Value<bool>("IncludeRemaingToPayEqualToZero") ? 1 : 0;

            return new {
                VendorGroup = vendorGroup,
                Vendor = vendor,
                JCCo = jcco,
                Job = job,
                po = po,
                sl = sl,
                IncludeRemaingToPayEqualToZero = includeRemainingToPayEqualToZero,
            };
        }
    }
}
