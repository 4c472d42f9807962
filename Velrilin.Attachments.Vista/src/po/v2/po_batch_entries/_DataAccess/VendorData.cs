/*
 * Reads one vendor row from APVM by vendor group and vendor code on the caller's transaction,
 * returning it as a JObject, or null when nothing matches.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.po.v2.po_batch_entries._DataAccess
{
    public static class VendorData
    {
        public static JObject GetVendorById(int vendorGroup, string vendor, IDbTransaction transaction)
        {
            var paramList = new Dictionary<string, dynamic>
            {
                { "@vendorGroup", vendorGroup },
                { "@vendor", vendor },
            };
            
            // Passing the transaction runs the read inside the caller's open transaction, and the
            // returned row's columns become the JObject's properties.
            var dapperResult = transaction.Connection.QueryFirstOrDefault(
              @"SELECT *
                  FROM APVM WITH (NOLOCK)
                  WHERE VendorGroup = @vendorGroup AND Vendor = @vendor;", paramList, transaction: transaction);
            // When no vendor matches, QueryFirstOrDefault returns null, and null is returned
            // to signal that the vendor was not found.
            if (dapperResult == null)
            {
                return null;
            }
            return JObject.FromObject(dapperResult);
        }
    }
}
