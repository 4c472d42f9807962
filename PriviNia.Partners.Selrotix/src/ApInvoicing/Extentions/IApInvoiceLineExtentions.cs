/*
 * Fills in a missing invoice line discount from the pay terms' discount rate, read on the caller's
 * open transaction, or sets it to zero when there are no pay terms.
 */
using System.Data;
using Dapper;
using PriviNia.Partners.Selrotix.ApInvoicing;

namespace PriviNia.Partners.Selrotix.ApInvoicing.Extentions
{
    public static class IApInvoiceLineExtentions
    {
        /// <summary>
        /// A discount already present is never overwritten. For example, pay terms with a rate of
        /// 0.02 on a GrossAmt of 500 give a Discount of 10.
        /// </summary>
        public static void SetDiscountByPayTermsOrDefault(this IApInvoiceLine apInvoiceLineVp, string payTerms, IDbTransaction trans)
        {
            if (!apInvoiceLineVp.Discount.HasValue && !string.IsNullOrEmpty(payTerms))
            {
                apInvoiceLineVp.Discount = GetDiscountRateByPayTerms(payTerms, trans) * apInvoiceLineVp.GrossAmt;
            }
            else if (!apInvoiceLineVp.Discount.HasValue)
            {
                apInvoiceLineVp.Discount = 0;
            }

        }
        
        private static decimal GetDiscountRateByPayTerms(string payTerms, IDbTransaction trans)
        {
            var getDiscountRateSql = @"SELECT DiscRate FROM bHQPT WHERE PayTerms = @payTerms";

            // Dapper's QuerySingle throws when the pay terms match no row or several rows, so
            // unknown terms end in an exception rather than a default.
            return trans.Connection.QuerySingle<decimal>(getDiscountRateSql, new { payTerms }, trans);
        }
    }    
    
}
