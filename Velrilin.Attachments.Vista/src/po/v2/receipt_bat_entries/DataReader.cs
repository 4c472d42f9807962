/*
 * Reads PO receipt batch entries from PORB as JSON objects. It reads either all configured
 * companies in one query or a single company and KeyID. Both paths share one set of trailing-space
 * trims for the PO, receiver and received-by columns. Both use a timeout of 60 and yield rows
 * lazily while their single connection stays open.
 */
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;

using System.Linq;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.po.v2.receipt_bat_entries
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Both queries use this field, so bulk and single-key reads return identically trimmed
        /// objects; the Old-prefixed columns are trimmed like their current counterparts.
        /// </summary>
        private readonly Dictionary<string, Func<JProperty, JProperty>> _receiptHeaderPropertyOperations = new Dictionary<string, Func<JProperty, JProperty>>()
        {
            {"PO", p => p.TrimTrailingWhiteSpace() },
            {"RecvdBy",p => p.TrimTrailingWhiteSpace() },
            {"OldPO", p => p.TrimTrailingWhiteSpace() },
            {"OldRecvdBy", p => p.TrimTrailingWhiteSpace() },
            {"Receiver#", p => p.TrimTrailingWhiteSpace() },
            {"OldReceiver#", p => p.TrimTrailingWhiteSpace() }
        };

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {            
            using (var conn = GetOpenConnection())
            {

                // Each company is wrapped as an InClauseValue for the @Co_List placeholder; unlike
                // the other readers, one connection and one query serve every company.
                var companyValues = companyConfigSquashed.Companies.Select(company => new DbConnectionExtensions.InClauseValue()
                {
                    Value = company
                }).ToList();

                    // No date filter applies here, so every batch entry for the listed companies
                    // is read, ordered by company, month, batch and sequence.
                    var poReceiptBatchEntries = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                        FROM PORB WITH (NOLOCK)
                        WHERE Co IN (@Co_List)
                        ORDER BY Co, Mth, BatchId, BatchSeq",
                      new Dictionary<string, object> {
                          { "@Co_List",companyValues }
                      }, propertyOperations: _receiptHeaderPropertyOperations,
                      timeout:60);

                    foreach (var po in poReceiptBatchEntries)
                    {
                        yield return po;
                    }
                
            }
        }

        /// <summary>
        /// Returns rows for one company and KeyID in the same order as the bulk read; as an
        /// iterator, it runs no query until the result is enumerated.
        /// </summary>
        public IEnumerable<JObject> GetReceiptEntriesForKeyId(int company, long keyId)
        {
            using (var conn = GetOpenConnection())
            {

           
                    var poReceiptBatchEntries = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                        FROM PORB WITH (NOLOCK)
                        WHERE Co = @co and KeyID = @keyId
                        ORDER BY Co, Mth, BatchId, BatchSeq",
                      new Dictionary<string, object> {
                          { "@co",company },
                          {"@keyId",keyId }
                      }, propertyOperations: _receiptHeaderPropertyOperations,
                      timeout:60);
                    foreach (var po in poReceiptBatchEntries)
                    {
                        yield return po;
                    }
                
            }

        }
    }
}
