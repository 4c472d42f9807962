/*
 * Answers yes/no validation questions against the Sage 100 database, covering purchase orders,
 * parts, ledger accounts and subaccounts, accounting periods, jobs and phases, cost codes and
 * types, vendors, and equipment. Each database check opens its own connection from the system
 * config and runs one or two parameterised queries. Most checks map a missing row or NULL value to
 * false. Ledger account types are decided by comparing the account number against inclusive
 * low/high bounds read from lgrset. The invoice checks combine these range checks with line item
 * arithmetic. Only the config is held, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.Extensions;
using GnetLogger;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add;

namespace Velrilin.Attachments.Sage100.Validation
{
	public class EntityValidator : IEntityValidator
	{
		private readonly Sage100SystemConfig _systemConfig;

		/// <summary>
		/// The logger is accepted but not stored.
		/// </summary>
		public EntityValidator(Sage100SystemConfig systemConfig, ILogger logger)
		{
			_systemConfig = systemConfig;
		}
		/// <summary>
		/// QuerySingleOrDefaultAsync yields null when no row matches, so absence reports false;
		/// Dapper throws if the query returns more than one row.
		/// </summary>
		public async Task<bool> PurchaseOrderExistsInSage(string purchaseOrderNumber)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
					var sql = @"SELECT ordnum FROM pchord WITH (NOLOCK) WHERE ordnum = @purchaseOrderId";
				var result = await conn.QuerySingleOrDefaultAsync<string>(sql, new { purchaseOrderId = purchaseOrderNumber });

				return result != null;
			}
		}

		public async Task<bool> PartExistsInSage(long partId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM tkfprt WITH (NOLOCK) WHERE recnum = @partId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new { partId });

				return result.HasValue;
			}
		}

		public async Task<bool> GeneralLedgerAccountExistsInSage(long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM lgract WITH (NOLOCK) WHERE recnum = @accountId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new {accountId});

				return result.HasValue;
			}
		}

		/// <summary>
		/// The two bounds come from separate queries; the range is inclusive, so with bounds 5000
		/// and 5999 account 5999 passes and 6000 fails.
		/// </summary>
		public async Task<bool> GeneralLedgerAccountIsOverheadExpenseType(long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var lowAccountOhBoundSql = "SELECT lowovh FROM lgrset WITH (NOLOCK)";

				var lowAccountOhBound = 
					await conn.ExecuteScalarAsync<long>(lowAccountOhBoundSql);

				var highAccountOhBoundSql = "SELECT hghovh FROM lgrset WITH (NOLOCK)";

				var highAccountOhBound =
					await conn.ExecuteScalarAsync<long>(highAccountOhBoundSql);

				return accountId >= lowAccountOhBound && accountId <= highAccountOhBound;
			}
		}

		/// <summary>
		/// Same range test as the overhead check, but against the equipment bounds loweqp and
		/// hgheqp; the local names reuse the overhead wording.
		/// </summary>
		public async Task<bool> GeneralLedgerAccountIsOverEquipmentExpenseType(long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var lowAccountOhBoundSql = "SELECT loweqp FROM lgrset WITH (NOLOCK)";

				var lowAccountOhBound =
					await conn.ExecuteScalarAsync<long>(lowAccountOhBoundSql);

				var highAccountOhBoundSql = "SELECT hgheqp FROM lgrset WITH (NOLOCK)";

				var highAccountOhBound =
					await conn.ExecuteScalarAsync<long>(highAccountOhBoundSql);

				return accountId >= lowAccountOhBound && accountId <= highAccountOhBound;
			}
		}

		/// <summary>
		/// Any STATUS value counts as existing, but a matching row whose STATUS is NULL also reads
		/// as null and reports false.
		/// </summary>
		public async Task<bool> AccountingPeriodExistsInSage(int year, int period)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT STATUS FROM prdsts WITH (NOLOCK) WHERE postyr = @postingYear AND actprd = @postingPeriod";
				var result =
					await conn.ExecuteScalarAsync<int?>(sql, new
					{
						postingYear = year,
						postingPeriod = period
					}
					);

				return result.HasValue;
			}
		}

		/// <summary>
		/// Active only when STATUS is exactly 0; a missing row gives null, and the lifted
		/// comparison null == 0 is false.
		/// </summary>
		public async Task<bool> AccountingPeriodIsActiveInSage(int year, int period)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT STATUS FROM prdsts WITH (NOLOCK) WHERE postyr = @postingYear AND actprd = @postingPeriod";
				var result =
					await conn.ExecuteScalarAsync<int?>(sql, new
						{
							postingYear = year,
							postingPeriod = period
						}
					);

				return result == 0;
			}
		}

		/// <summary>
		/// Both ids must match on the same lgrsub row, so a subaccount that exists under a
		/// different account reports false.
		/// </summary>
		public async Task<bool> SubaccountExistsUnderGeneralLedgerAccount(long subaccountId, long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM lgrsub WITH (NOLOCK) WHERE ctract = @accountId AND recnum = @subaccountId";
				var result = await conn.ExecuteScalarAsync<long?>(sql,
					new
					{
						accountId,
						subaccountId
					});

				return result.HasValue;
			}
		}

		/// <summary>
		/// Any nonzero subact counts as supporting subaccounts; the next method runs the same query
		/// and returns the opposite answer for the same value.
		/// </summary>
		public async Task<bool> GeneralLedgerAccountSupportsSubaccount(long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT subact FROM lgract WITH (NOLOCK) WHERE recnum = @accountId";
				var result = await conn.ExecuteScalarAsync<int>(sql, new { accountId });

				return result != 0;
			}
		}

		public async Task<bool> GeneralLedgerAccountDoesNotSupportSubaccount(long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT subact FROM lgract WITH (NOLOCK) WHERE recnum = @accountId";
				var result = await conn.ExecuteScalarAsync<int>(sql, new { accountId });

				return result == 0;
			}
		}

		public async Task<bool> JobExistsInSage(long jobId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM actrec WITH (NOLOCK) WHERE recnum = @jobId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new {jobId});

				return result.HasValue;
			}
		}

		/// <summary>
		/// Rows with inactv = 'y' are excluded, and in SQL a NULL inactv also fails the != test, so
		/// such codes report false.
		/// </summary>
		public async Task<bool> CostCodeExistsInSage(decimal costCode)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM cstcde WITH (NOLOCK) where cstcde.inactv != 'y' and recnum = @costCode";
				var result = await conn.QuerySingleOrDefaultAsync<decimal?>(sql, new { costCode });

				return result.HasValue;
			}
		}

		public async Task<bool> CostTypeExistsInSage(int costType)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM csttyp WITH (NOLOCK) where recnum = @costType";
				var result = await conn.QuerySingleOrDefaultAsync<int?>(sql, new { costType });

				return result.HasValue;
			}
		}

		/// <summary>
		/// Sums quantity times price, rounded per line, for lines whose account falls in the
		/// direct-expense range; each line costs two database queries. A positive total with no job
		/// costs fails, and a zero total with no job costs passes. Otherwise the job cost amounts
		/// must sum exactly: direct lines of 20.00 and 5.50 give 25.50, so job costs of 20.00 and
		/// 5.50 pass and a single 25.00 fails. A negative total skips both early returns and is
		/// decided by the final comparison.
		/// </summary>
		public async Task<bool> JobCostTotalMatchesApInvoiceLineDirectExpenseTotal(IEnumerable<line_item> lineItems,
			IEnumerable<job_cost> jobCosts)
		{
			decimal invoiceDirectExpenseTotal = default(decimal);
			foreach (var item in lineItems)
			{
				if (await GeneralLedgerAccountIsDirectExpenseType(item.account_id))
				{
					invoiceDirectExpenseTotal += (item.quantity * item.price).RoundTwoScaleAwayFromZero();
				}
			}

			if (invoiceDirectExpenseTotal > decimal.Zero && !jobCosts.IsAny())
			{
				return false;
			}

			if (invoiceDirectExpenseTotal == decimal.Zero && !jobCosts.IsAny())
			{
				return true;
			}

			return jobCosts.Sum(cost => cost.cost_amount) == invoiceDirectExpenseTotal;
		}

		/// <summary>
		/// The range is inclusive and read from lowdir and hghdir; the local names mention overhead
		/// but hold the direct-expense bounds.
		/// </summary>
		public async Task<bool> GeneralLedgerAccountIsDirectExpenseType(long accountId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var lowAccountOhBoundSql = "SELECT lowdir FROM lgrset WITH (NOLOCK)";

				var lowDirectExpenseBound =
					await conn.ExecuteScalarAsync<long>(lowAccountOhBoundSql);


				var highAccountOhBoundSql = "SELECT hghdir FROM lgrset WITH (NOLOCK)";

				var highDirectExpenseBound =
					await conn.ExecuteScalarAsync<long>(highAccountOhBoundSql);

				return accountId >= lowDirectExpenseBound && accountId <= highDirectExpenseBound;
			}
		}

		public async Task<bool> JobPhaseExistsInSage(long phaseId, long jobId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				// jobphs.recnum is compared with the job id and phsnum with the phase id, so the
				// pair identifies a phase within a job.
				var sql = @"SELECT recnum FROM jobphs WITH (NOLOCK) where recnum = @jobId AND phsnum = @phaseId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new {jobId, phaseId});

				return result.HasValue;
			}
		}

		/// <summary>
		/// The || operators short-circuit, so later range checks and their queries run only when
		/// the earlier ones return false.
		/// </summary>
		public async Task<bool> IsSupportedApInvoiceAccountType(long accountId)
		{
			return await GeneralLedgerAccountIsDirectExpenseType(accountId) ||
			       await GeneralLedgerAccountIsOverheadExpenseType(accountId) ||
			       await GeneralLedgerAccountIsOverEquipmentExpenseType(accountId);
		}

		public async Task<bool> VendorExistsInSage(long vendorId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT recnum FROM actpay WITH (NOLOCK) WHERE recnum = @vendorId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new { vendorId });

				return result.HasValue;
			}
		}

		/// <summary>
		/// A missing order or a NULL jobnum gives null, and comparing a long with null is false, so
		/// the check fails.
		/// </summary>
		public async Task<bool> PurchaseOrderJobMatchesJobId(string purchaseOrderNumber, long jobId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT jobnum FROM pchord WITH (NOLOCK) WHERE ordnum = @purchaseOrderId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new { purchaseOrderId = purchaseOrderNumber });

				return jobId == result;
			}
		}

		public async Task<bool> PurchaseOrderPhaseMatchesPhaseId(string purchaseOrderNumber, long phaseId)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT phsnum FROM pchord WITH (NOLOCK) WHERE ordnum = @purchaseOrderId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new { purchaseOrderId = purchaseOrderNumber });

				return phaseId == result;
			}
		}
		/// <summary>
		/// A null discount is always valid. Otherwise the raw line total is rounded once, unlike
		/// the per-line rounding in the job cost check. For a negative total the discount must lie
		/// strictly between it and zero: with a total of -100, -40 passes and -100, 0 and 10 fail.
		/// For a zero or positive total the discount must be below it: with a total of 100, 99.99
		/// passes, 100 fails and any negative discount passes; with a total of 0 only a negative
		/// discount passes.
		/// </summary>
		public bool ApInvoiceDiscountIsValid(IEnumerable<line_item> lineItems, decimal? discount)
		{
			if (discount == null)
			{
				return true;
			}

			var lineItemTotal = lineItems.Select(item => item.quantity * item.price).Sum().RoundTwoScaleAwayFromZero();

			if (lineItemTotal < decimal.Zero)
			{
				return discount < decimal.Zero && discount > lineItemTotal;
			}
			return discount < lineItemTotal;
		}

		public async Task<bool> PurchaseOrderPhaseIsNullOrDefaultValue(string purchaseOrderNum)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				var sql = @"SELECT phsnum FROM pchord WITH (NOLOCK) WHERE ordnum = @purchaseOrderId";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new { purchaseOrderId = purchaseOrderNum });

				// True when the order is missing, its phsnum is NULL, or phsnum is 0.
				return result == null || result == 0;
			}
		}

		public async Task<bool> EquipmentExistsInSage(string equipment)
		{
			using (var conn = _systemConfig.GetOpenConnection())
			{
				// Only active equipment (inactv = 0) matches; the left join to actpay does not
				// drop rows without a lender, and the constant 1 makes a match read as 1.
				var sql = @"select 1 from eqpmnt WITH (NOLOCK) left join actpay a WITH (NOLOCK) on eqpmnt.lender = a.recnum where eqpmnt.inactv = 0 and eqpmnt.recnum = @recnum";
				var result = await conn.QuerySingleOrDefaultAsync<long?>(sql, new { recnum = equipment });

				return result != null && result != 0;
			}
		}
	}
}
