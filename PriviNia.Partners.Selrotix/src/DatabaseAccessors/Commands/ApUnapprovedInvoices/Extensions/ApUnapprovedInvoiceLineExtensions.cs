/*
 * Fills in a missing discount on an unapproved AP invoice line. When pay terms are given, it looks
 * up their discount rate inside the caller's transaction and multiplies it by the line's gross
 * amount. With no pay terms it sets the discount to zero. A discount already on the line is left
 * untouched.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Dapper;
using Dapper.Contrib.Extensions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models;
using GnetLogger;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Extensions
{
    public static class ApUnapprovedInvoiceLineExtensions
    {
        public static void SetDiscountByPayTermsOrDefault(this ApUnapprovedInvoiceLine apInvoiceLineVp, string payTerms, IDbTransaction trans)
        {
            if(!apInvoiceLineVp.Discount.HasValue && !String.IsNullOrEmpty(payTerms)) 
            {
                apInvoiceLineVp.Discount = GetDiscountRateByPayTerms(payTerms, trans) * apInvoiceLineVp.GrossAmt;
            }
            else if(!apInvoiceLineVp.Discount.HasValue)
            {
                apInvoiceLineVp.Discount = 0;
            }
        }

        private static decimal GetDiscountRateByPayTerms(string payTerms, IDbTransaction trans)
        {
            const string sql = "SELECT DiscRate FROM bHQPT WHERE PayTerms = @payTerms";
            // Dapper's QuerySingle throws unless the pay terms match exactly one bHQPT row.
            return trans.Connection.QuerySingle<decimal>(sql, new { payTerms }, trans);
        }
    }
}
