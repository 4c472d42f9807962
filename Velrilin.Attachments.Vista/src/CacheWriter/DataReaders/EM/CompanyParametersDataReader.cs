/*
 * Reads EM company parameter rows from the EMCO table and yields each one as a JObject.
 * GetViewpointObjects asks GetSqlString for the query, which scopes rows to the configured company
 * list when no key is given and to a single KeyID otherwise. _keyId is never assigned, so the
 * company-scoped form is the one run. Audit-based change detection is not offered: AuditCheck
 * reports false and FindChangedRecordParametersViaAudit throws.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.EM;
using Velrilin.Attachments.Vista.ConfigModels;
using Autofac;
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Data.SqlClient;

//***Requirements***
//Naming class convention {TableName}DataReader
//Value to be pulled in memory from Viewpoint DB {DataObjectCacheEndpoint}
//Array of properties to be used for Where conditions when posting {UniqueProperties}

//***FYI***
//this code runs in parallel. don't create cross dependency

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM
{
    public class CompanyParametersDataReader : ViewpointDataReaderBase
    {
        public CompanyParametersDataReader(ViewpointSystemConfig systemConfig,
                                                IOrganizationContext organizationContext,
                                                ILogger logger,
                                                IHttpClientFactory httpClientFactory,
                                                ILifetimeScope autofac)
                                            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }

        protected override string DataObjectCacheEndpoint => "Viewpoint/em/1/company_parameters";

        /// <summary>
        /// Only KeyID is listed, so rows are matched on that single column; it is selected under
        /// the alias KeyId.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Private and assigned nowhere in the class, this stays null; it is read on each
        /// enumeration, so the company-scoped query is chosen every time.
        /// </summary>
        private int? _keyId;

        protected override bool AuditCheck()
        {//there is currently no audit functionality
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {//there is currently no audit functionality
            throw new NotImplementedException();
        }

        /// <summary>
        /// Like the other EM readers, this reads only the rows of the companies in
        /// companyConfigSquashed.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Being inside an iterator, the connection opens on the first request for a row, not
            // when the method is called, and is disposed when enumeration ends or the enumerator
            // is disposed.
            using (var conn = GetOpenConnection())
            {
                // SQL Server parameter names are not case-sensitive, so KeyId binds to @KeyID in
                // the keyed query.
                var data = conn.QueryUnbuffered<CompanyParameters>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyId = _keyId });
                // QueryUnbuffered hands over rows one by one from the open reader, so the query
                // keeps running while the caller consumes them; stopping early disposes of the
                // enumerator and with it the connection.
                foreach (var item in data)
                {
                    // Each typed row becomes a JObject built from the serialized properties of the
                    // CompanyParameters object, not from the SQL column text.
                    yield return JObject.FromObject(item);
                }
            }
        }

        /// <summary>
        /// A null key gives the rows of the configured companies, unordered; a key adds a KeyID
        /// filter.
        /// </summary>
        public static string GetSqlString(int? keyId = null)
        {
            // A null key, the default, selects by company. Dapper expands @Companies into one
            // parameter per list entry, and an empty list matches no rows.
            if (keyId == null)
            {
                return SqlString + " WHERE EMCo IN @Companies";
            }
            // The line break puts the clause on its own line after the trailing space of
            // SqlString; the SQL is the same either way. GetSqlString(7) ends in WHERE KeyID =
            // @KeyID, and the caller must bind the value 7.
            return SqlString + "\r\n                        WHERE KeyID = @KeyID";
        }

        /// <summary>
        /// Each column is aliased to its own name except UniqueAttchID and KeyID, which become
        /// UniqueAttchId and KeyId; Dapper matches column names to properties without regard to
        /// case. The trailing space after the hint lets GetSqlString append its WHERE clause.
        /// NOLOCK reads do not wait on locks held by writers and can return uncommitted changes.
        /// </summary>
        public static string SqlString => "SELECT [EMCo] [EMCo],\r\n                                                    [EMGroup] [EMGroup],\r\n                                                    [INCo] [INCo],\r\n                                                    [JCCo] [JCCo],\r\n                                                    [PRCo] [PRCo],\r\n                                                    [GLCo] [GLCo],\r\n                                                    [AdjstGLLvl] [AdjstGLLvl],\r\n                                                    [AdjstGLSumDesc] [AdjstGLSumDesc],\r\n                                                    [AdjstGLDetlDesc] [AdjstGLDetlDesc],\r\n                                                    [AdjstGLJrnl] [AdjstGLJrnl],\r\n                                                    [UseAutoGL] [UseAutoGL],\r\n                                                    [UseGLLvl] [UseGLLvl],\r\n                                                    [UseGLSumDesc] [UseGLSumDesc],\r\n                                                    [UseGLDetlDesc] [UseGLDetlDesc],\r\n                                                    [UseGLJrnl] [UseGLJrnl],\r\n                                                    [UseRateOride] [UseRateOride],\r\n                                                    [UseRevBkdwnCodeDefault] [UseRevBkdwnCodeDefault],\r\n                                                    [HoursUM] [HoursUM],\r\n                                                    [MatlGLLvl] [MatlGLLvl],\r\n                                                    [MatlGLSumDesc] [MatlGLSumDesc],\r\n                                                    [MatlGLDetlDesc] [MatlGLDetlDesc],\r\n                                                    [MatlGLJrnl] [MatlGLJrnl],\r\n                                                    [MatlMiscGLAcct] [MatlMiscGLAcct],\r\n                                                    [MatlTax] [MatlTax],\r\n                                                    [MatlValid] [MatlValid],\r\n                                                    [DeprCalcReqd] [DeprCalcReqd],\r\n                                                    [DeprLstMnthCalc] [DeprLstMnthCalc],\r\n                                                    [DeprLstMnthBdgted] [DeprLstMnthBdgted],\r\n                                                    [DeprCostCode] [DeprCostCode],\r\n                                                    [DeprCostType] [DeprCostType],\r\n                                                    [GLOverride] [GLOverride],\r\n                                                    [WOBeginStat] [WOBeginStat],\r\n                                                    [WOCostCodeChg] [WOCostCodeChg],\r\n                                                    [WOPostFinal] [WOPostFinal],\r\n                                                    [WOBeginPartStatus] [WOBeginPartStatus],\r\n                                                    [WODefaultRepType] [WODefaultRepType],\r\n                                                    [LaborCT] [LaborCT],\r\n                                                    [LaborCostCodeChg] [LaborCostCodeChg],\r\n                                                    [PartsCT] [PartsCT],\r\n                                                    [OutsideRprCT] [OutsideRprCT],\r\n                                                    [FuelCostCode] [FuelCostCode],\r\n                                                    [FuelCostType] [FuelCostType],\r\n                                                    [CompPostCosts] [CompPostCosts],\r\n                                                    [CompUnattachedEquip] [CompUnattachedEquip],\r\n                                                    [AuditCompany] [AuditCompany],\r\n                                                    [AuditEquipment] [AuditEquipment],\r\n                                                    [AuditDepartmentGL] [AuditDepartmentGL],\r\n                                                    [AuditAsset] [AuditAsset],\r\n                                                    [AuditRevenueRateCateg] [AuditRevenueRateCateg],\r\n                                                    [AuditRevenueRateEquip] [AuditRevenueRateEquip],\r\n                                                    [AuditLocXfer] [AuditLocXfer],\r\n                                                    [AuditCompXfer] [AuditCompXfer],\r\n                                                    [Notes] [Notes],\r\n                                                    [WOAutoSeq] [WOAutoSeq],\r\n                                                    [WorkOrderOption] [WorkOrderOption],\r\n                                                    [LastWorkOrder] [LastWorkOrder],\r\n                                                    [UniqueAttchID] [UniqueAttchId],\r\n                                                    [UsageMeterUpdate] [UsageMeterUpdate],\r\n                                                    [CostPartsMeterUpdate] [CostPartsMeterUpdate],\r\n                                                    [FuelMeterUpdate] [FuelMeterUpdate],\r\n                                                    [JobLocationUpdate] [JobLocationUpdate],\r\n                                                    [ShowAllWO] [ShowAllWO],\r\n                                                    [AllSMG] [AllSMG],\r\n                                                    [KeyID] [KeyId],\r\n                                                    [MatlLastUsedYN] [MatlLastUsedYN],\r\n                                                    [AttachBatchReportsYN] [AttachBatchReportsYN],\r\n                                                    [DefaultWarrantyStartDate] [DefaultWarrantyStartDate],\r\n                                                    [AuditWarrantys] [AuditWarrantys],\r\n                                                    [AlwaysInitLinkedSMG] [AlwaysInitLinkedSMG]\r\n                                         FROM [EMCO] WITH (NOLOCK) ";
    }
}
