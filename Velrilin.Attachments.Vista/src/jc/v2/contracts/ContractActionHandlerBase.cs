/*
 * Gives contract action handlers shared helpers over the Viewpoint data: loading the JCCI form
 * inside the caller's transaction, building a cache upsert for one contract record, and reading a
 * contract's department, region, tax, bill type and retainage columns from JCCM. The helpers keep
 * no state of their own beyond the configuration, logger and organization context handed to the
 * base constructor.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.jc.v2._Models;
using System.Data;
using Dapper;
using System;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.jc.v2.contracts
{
    public abstract class ContractActionHandlerBase : ActionHandlerBase
    {
        protected ContractActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext)
        {
        }

        /// <summary>
        /// The form is loaded within the supplied transaction, so its reads run alongside the
        /// caller's uncommitted work.
        /// </summary>
        protected Form GetContractMasterForm(IDbTransaction transaction)
        {
            return FormFactory.LoadForm<Form>("JCCI", transaction);
        }

        protected Dictionary<string, List<CacheChange>> GetCacheChanges(long contractKeyId)
        {
            var dataReader = new DataReader(this.SystemConfig, this.Logger);
            var dbObject = dataReader.GetViewpointObject(new ContractsKey() { KeyID = contractKeyId });
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            // When no record is found, the method logs a warning and returns an empty dictionary,
            // so callers get no cache change rather than an exception.
            if (dbObject == null)
            {
                this.Logger.Warn($"Could not find contract record. KeyID: {contractKeyId}");
            }
            else
            {
                // Builds a single upsert entry keyed as keyid/{id}; for contractKeyId 57 the key
                // is keyid/57, filed under the contracts cache path.
                var changes = new List<CacheChange>(1)
                {
                    new CacheChange()
                    {
                        Data = dbObject,
                        Key = $"keyid/{contractKeyId}",
                        Operation = "upsert"
                    }
                };

                cacheChanges.Add("jc/2/data/contracts", changes);
            }

            return cacheChanges;
        }

        protected (string Department, string SIRegion, string TaxGroup, string TaxCode, string DefaultBillType, string RetainagePCT) GetContractData(int company, string contract, IDbTransaction tran)
        {
            // Dapper's QuerySingleOrDefault returns null for no row and throws if more than one
            // row matches; the timeout is 300 seconds, and NOLOCK lets the read see uncommitted
            // rows.
            var contractData = tran.Connection.QuerySingleOrDefault(
                "SELECT Department, SIRegion, TaxGroup, TaxCode, DefaultBillType, RetainagePCT FROM JCCM WITH (NOLOCK) "
                + " WHERE JCCo = @company and Contract = @contract", new { company,  contract }, tran, 300);

            if (contractData == null)
            {
                throw new Exception($"Unable to find contract information for company {company} and contract {contract}.");
            }
            else
            {
                // Each column becomes its ToString text and a null column stays null, so every
                // tuple member, RetainagePCT included, is returned as a string.
                var Department = (string)contractData.Department?.ToString();
                var SIRegion = (string)contractData.SIRegion?.ToString();
                var TaxGroup = (string)contractData.TaxGroup?.ToString();
                var TaxCode = (string)contractData.TaxCode?.ToString();
                var DefaultBillType = (string)contractData.DefaultBillType?.ToString();
                var RetainagePCT = (string)contractData.RetainagePCT?.ToString();

                return (Department, SIRegion, TaxGroup, TaxCode, DefaultBillType, RetainagePCT);
            }
        }
    }
}
