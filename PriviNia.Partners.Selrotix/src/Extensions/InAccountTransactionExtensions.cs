/*
 * Fills in AP invoice line discounts and pay-term dates from HQ pay-term data within the caller's
 * transaction. The line discount uses the bHQPT discount rate. The vendor's discount date, due
 * date and rate come from the bspHQPayTermsDateCalc stored procedure.
 */
using System.Data;
using Dapper;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using System;
using System.Data.SqlClient;
using Dapper.Contrib.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;

namespace PriviNia.Partners.Selrotix.Extensions
{
	public static class ApInvoiceLineVpExtensions
	{
		/// <summary>
		/// An existing discount is never overwritten. A rate of 0.02 on a TotalCost of 1000 gives a
		/// discount of 20. With no pay terms and no discount, the discount becomes 0.
		/// </summary>
		public static void SetDiscountByPayTermsOrDefault(this ApInvoiceLineVp apInvoiceLineVp, string payTerms,
			IDbTransaction trans)
		{
			if (!apInvoiceLineVp.Discount.HasValue && !string.IsNullOrEmpty(payTerms))
			{
				apInvoiceLineVp.Discount = GetDiscountRateByPayTerms(payTerms, trans) * apInvoiceLineVp.TotalCost;
			}
			else if (!apInvoiceLineVp.Discount.HasValue)
			{
				apInvoiceLineVp.Discount = 0;
			}
		}

		private static decimal GetDiscountRateByPayTerms(string payTerms, IDbTransaction trans)
		{
			var sql = "SELECT DiscRate FROM bHQPT WHERE PayTerms = @payTerms";
			// Dapper's QuerySingle throws when the pay terms match no row or more than one.
			return trans.Connection.QuerySingle<decimal>(sql, new { payTerms }, transaction: trans);
		}
	}

	public static class ApVendorInvoiceExtensions
	{
		/// <summary>
		/// conn must be the connection trans belongs to, because ADO.NET rejects a command whose
		/// transaction is bound to another connection.
		/// </summary>
		public static PayTermDates CalculateHqPayTermDates(this ApVendorInvoiceVal apVendor,
			DateTime invoiceDate, IDbTransaction trans, IDbConnection conn)
		{
			// Without pay terms, no procedure runs: both dates equal the invoice date and the rate
			// is zero.
			if (string.IsNullOrEmpty(apVendor.payterms))
			{
				return new PayTermDates
				{
					discdate = invoiceDate,
					duedate = invoiceDate,
					discrate = 0
				};
			}

			var parameter = new DynamicParameters(new
			{
				payterms = apVendor.payterms,
				invoicedate = invoiceDate
			});
			parameter.Add("@discdate", null, DbType.DateTime, ParameterDirection.Output);
			parameter.Add("@duedate", null, DbType.DateTime, ParameterDirection.Output);
			// Precision 6 and scale 4 let the returned rate keep four decimal places.
			parameter.Add("@discrate", null, DbType.Decimal, ParameterDirection.Output, null, 6, 4);
			parameter.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
			parameter.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

			conn.Execute("bspHQPayTermsDateCalc", parameter, transaction: trans,
				commandType: CommandType.StoredProcedure);

			var returnValue = parameter.Get<int>("@rcode");

			// A return code of 0 means success. Any other code throws with the procedure's
			// message, which aborts the batch insert.
			if (returnValue == 0)
			{
				return new PayTermDates
				{
					discdate = parameter.Get<DateTime?>("@discdate"),
					duedate = parameter.Get<DateTime?>("@duedate"),
					discrate = parameter.Get<decimal>("@discrate"),
					msg = parameter.Get<string>("@msg")
				};
			}

			var msg = parameter.Get<string>("@msg");
			throw new BatchInsertException("Error Getting HQ Pay Terms. " + msg);
		}
	}
}
