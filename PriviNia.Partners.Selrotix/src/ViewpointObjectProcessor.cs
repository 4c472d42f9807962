/*
 * Registers named handlers on the ObjectProcessor base, each taking an organization id, which read
 * and write the record tables behind ViewpointContext and a few tables reached through
 * AccountDbContext. Download handlers return rows whose Download flag is set. SetKey and SetKeys
 * later write the returned KeyId and clear that flag with raw SQL through Dapper, so a row stops
 * being returned once its key is stored. Error handlers record download failures through Entity
 * Framework. Upload handlers stamp the organization id and upsert by KeyId through
 * ProcessUploadObjects. Generic private registrars at the end build the repeated download,
 * key-list and timestamp handlers.
 */
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Integrations;
using PriviNia.Core.Plugins.ObjectProcessor;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json;
using SqlGenerator;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Dapper;
using EntityFramework.Metadata.Extensions;
using Polly;
using SqlGenerator.Extensions;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Every handler is registered inside the constructor, so the set of callable names is fixed
    /// once an instance exists. Most handlers share the one ViewpointContext given to the
    /// constructor. ProcessUploadObjects, the account-database handlers and the raw SQL updates
    /// each open their own context or connection instead.
    /// </summary>
    [ObjectProcessor("Selrotix")]
    public class ViewpointObjectProcessor : ObjectProcessor
    {
        /// <summary>
        /// Hides the base Context with a typed view. The cast holds because both constructors hand
        /// a ViewpointContext to the base constructor.
        /// </summary>
        public new ViewpointContext Context
        {
            get
            {
                return (ViewpointContext) base.Context;
            }
        }

        public ILogger Logger
        {
            get
            {
                // Each read of this property builds a new Logger for the runtime type of the
                // processor.
                return new Logger(this.GetType());
            }
        }

        /// <summary>
        /// Creates its own ViewpointContext, which then serves every handler of this instance.
        /// </summary>
        public ViewpointObjectProcessor() : this(new ViewpointContext())
        {

        }

        public ViewpointObjectProcessor(ViewpointContext context) : base(context)
        {
            // Upserts company group configurations. A row counts as the same when both CompanyId
            // and the caller's organization id match. SingleOrDefaultAsync throws if more than one
            // row matches.
            this.RegisterObjectProcessor<IEnumerable<CompanyGroupConfiguration>>("CompanyGroupConfigs", async (configs, organizationId) =>
            {
                foreach (var config in configs)
                {
                    CompanyGroupConfiguration existingConfiguration =
                        await context.CompanyGroupConfigurations.SingleOrDefaultAsync(c =>
                            c.CompanyId == config.CompanyId && c.OrganizationId == organizationId);
                    // The incoming organization id is replaced by the caller's, so an added or
                    // updated row always belongs to the calling organization.
                    config.OrganizationId = organizationId;
                    if (existingConfiguration == null)
                    {
                        context.CompanyGroupConfigurations.Add(config);
                    }
                    else
                    {
                        // Copying the stored Id onto the incoming object keeps SetValues from
                        // trying to change the key of the tracked entity.
                        config.Id = existingConfiguration.Id;
                        context.Entry(existingConfiguration).CurrentValues.SetValues(config);
                    }
                }

                // One save runs after the loop. Entity Framework 6 wraps SaveChanges in a
                // transaction, so either the whole batch is stored or none of it is.
                await context.SaveChangesAsync();
                return null;
            });

            // Passing false makes the handler return only pending rows that have no KeyId yet.
            // With the default true, pending rows that already carry a KeyId are returned as well,
            // for example to push updates.
            this.RegisterDownload<JobPhase>("GetNewJobPhases", false);
            this.RegisterDownload<PurchaseOrder>("GetNewPurchaseOrders");
            this.RegisterDownload<Job>("GetNewJobs");
            this.RegisterDownload<JcOriginalEstimate>("GetNewEstimates");
            this.RegisterDownload<MasterContract>("GetNewMasterContracts");
            this.RegisterDownload<Vendor>("GetNewVendors");
            this.RegisterDownload<Contact>("GetNewContacts");
            // The no-limit variant has no 500-row cap and ignores any ServiceDbIds filter.
            this.RegisterNoLimitDownload<MaterialUsage>("GetNewMaterialUsages", false);
            this.RegisterNoLimitDownload<EquipmentUsage>("GetNewEquipmentUsages", false);
            this.RegisterDownload<Customer>("GetNewCustomers");
            this.RegisterDownload<Material>("GetNewMaterials");
            this.RegisterDownload<ApInvoiceVp>("GetNewApInvoices", false);
            this.RegisterDownload<ArInvoiceVp>("GetNewArInvoices", false);
            this.RegisterDownload<MaterialCategory>("GetNewMaterialCategories");
            this.RegisterDownload<Submittal>("GetNewSubmittals");
            this.RegisterDownload<PendingChangeOrder>("GetNewChangeOrders");
            this.RegisterDownload<TimeEntry>("GetNewTimeEntries");
            this.RegisterDownload<PmDrawingLog>("GetNewPMDrawingLogs");
            this.RegisterDownload<PmDrawingLogRevision>("GetNewPMDrawingLogRevisions");
            this.RegisterDownload<PmProjectIssue>("GetNewPMIssues");
            this.RegisterDownload<PmRfiResponse>("GetNewPmRfiResponse");
            this.RegisterDownload<HQAttachment>("GetNewHQAttachments",false);
            // Key-id handlers return the KeyIds of every keyed, non-deleted row of the type for
            // the organization.
            this.RegisterGetKeyIds<HQAttachment>("GetAttachmentKeyIds");
            // Dictionary handlers map ServiceDbId to KeyId for every keyed row, whether or not it
            // is marked deleted.
            this.RegisterGetIdDictionary<PmDrawingLogRevision>("GetPmDrawingLogRevKeyDictionary");
            this.RegisterGetIdDictionary<PmProjectIssue>("GetPmIssueKeyDictionary");
            this.RegisterGetIdDictionary<PmRequestForInfo>("GetPmRfiKeyDictionary");
            this.RegisterGetIdDictionary<ApInvoiceVp>("GetApInvoiceKeyDictionary");
            this.RegisterGetIdDictionary<PrEmployee>("GetPrEmployeeKeyDictionary");
            this.RegisterDownload<VendorInsuranceCoverageSet>("GetNewVendorInsuranceCoverageSets");
            this.RegisterDownload<VendorInsuranceCoverage>("GetNewVendorInsuranceCoverages");
            this.RegisterDownload<VendorCompliance>("GetNewVendorCompliances");
            this.RegisterDownload<SubcontractVendorCompliance>("GetNewSubcontractVendorCompliances");
            this.RegisterDownload<VendorInsurancePolicy>("GetNewVendorInsurancePolicies");
            this.RegisterDownload<SubcontractVendorInsurancePolicy>("GetNewSubcontractVendorInsurancePolicies");
            this.RegisterDownload<Subcontract>("GetNewSubcontracts", false);
            this.RegisterDownload<SubcontractChangeOrder>("GetSubcontractChangeOrders", false);
            // PurchaseOrder is registered a second time under another name. This handler returns
            // only unkeyed pending orders, while GetNewPurchaseOrders also returns keyed ones.
            this.RegisterDownload<PurchaseOrder>("GetPurchaseOrders", false);
            this.RegisterDownload<PurchaseOrderChangeOrder>("GetPurchaseOrderChangeOrders", false);
            this.RegisterDownload<ContractChangeOrder>("GetNewMasterContractChangeOrders", false);
            this.RegisterDownload<PrEmployee>("GetNewPrEmployees", false);
            // Uses the default allowUpdates, so employees that already have a KeyId but are
            // flagged for download are returned too. GetNewPrEmployees returns only unkeyed ones.
            this.RegisterDownload<PrEmployee>("GetPrEmployeesForUpdate");
            this.RegisterDownload<PrEmployeeDirectDeposit>("GetNewPrEmployeesDirectDeposits");
            // Each timestamp handler filters audit records by the given table name string, which
            // is passed as it stands.
            this.RegisterDeletionTimeStampGet<Phase>("GetPhaseDateTimeFilter", "bJCPM");
            this.RegisterDeletionTimeStampGet<JobPhase>("GetJobPhaseDateTimeFilter", "bJCJP");
            this.RegisterDeletionTimeStampGet<PurchaseOrder>("GetPurchaseOrderDateTimeFilter", "bPOHD");
            this.RegisterDeletionTimeStampGet<Subcontract>("GetSubcontractDateTimeFilter", "bSLHD");
            this.RegisterDeletionTimeStampGet<JcOriginalEstimate>("GetOriginalEstimateDateTimeFilter", "bJCCH");
            this.RegisterDeletionTimeStampGet<PurchaseOrderChangeOrder>("GetPurchaseOrderChangeOrderDateTimeFilter", "bPOCD");
            this.RegisterDeletionTimeStampGet<SubcontractChangeOrder>("GetSubcontractChangeOrderDateTimeFilter", "bSLCD");
            this.RegisterGetKeyIds<MasterContract>("GetMasterContractKeyIds");
            this.RegisterGetKeyIds<ContractChangeOrder>("GetContractChangeOrderKeyIds");
            this.RegisterGetKeyIds<Job>("GetJobKeyIds");
            this.RegisterGetKeyIds<Vendor>("GetVendorKeyIds");
            this.RegisterGetKeyIds<ContractItem>("GetContractItemKeyIds");
            this.RegisterGetKeyIds<Phase>("GetPhaseKeyIds");
            this.RegisterGetKeyIds<JobPhase>("GetJobPhaseKeyIds");
            this.RegisterGetKeyIds<JcOriginalEstimate>("GetJcOriginalEstimateKeyIds");
            this.RegisterGetKeyIds<Subcontract>("GetSubcontractKeyIds");
            this.RegisterGetKeyIds<SubcontractItem>("GetSubcontractItemKeyIds");
            this.RegisterGetKeyIds<PurchaseOrder>("GetPurchaseOrderKeyIds");
            this.RegisterGetKeyIds<PurchaseOrderItem>("GetPurchaseOrderItemKeyIds");
            this.RegisterGetKeyIds<PurchaseOrderChangeOrder>("GetPurchaseOrderChangeOrderKeyIds");
            this.RegisterGetKeyIds<SubcontractChangeOrder>("GetSubcontractChangeOrderKeyIds");

            // Unlike RegisterDownload handlers, this one ignores its parameters, sorts by
            // RFINumber and does not check KeyId. Any pending RFI can be returned, up to 500.
            this.RegisterObjectProcessor<ObjectProcessorDownloadParameters>("GetNewPmRfis", async (prms, organizationId) =>
            {
                return await Context.Set<PmRequestForInfo>().Where(c => c.OrganizationId == organizationId && c.Download).OrderBy(q => q.RFINumber).Take(500).ToArrayAsync();
            });


            this.RegisterObjectProcessor<PurchaseOrderChangeOrderHeader>("GetPurchaseOrderChangeOrderHeaders",
                async (obj, organizationId) =>
                {
                    // Returns headers that have at least one pending line without a KeyId. Include
                    // loads every line of such a header, not only the pending ones.
                    return await Context.PurchaseOrderChangeOrders.Where(c => c.OrganizationId == organizationId && c.ChangeOrderLines.Any(x=>x.Download && x.KeyId==null)).Include(x=> x.ChangeOrderLines).ToArrayAsync();
                });

            this.RegisterObjectProcessor<SubcontractChangeOrderHeader>("GetSubcontractChangeOrderHeaders",
                async (obj, organizationId) =>
                {
                    return await Context.SubcontractChangeOrders.Where(c => c.OrganizationId == organizationId && c.ChangeOrderLines.Any(x => x.Download && x.KeyId == null)).Include(x => x.ChangeOrderLines).ToArrayAsync();
                });

            // Maps ServiceDbId to UniqueAttchID for keyed submittals that have an attachment id
            // and whose Job is selected for sync.
            this.RegisterObjectProcessor<Submittal>("GetSubmittalsWithAttachments", async (obj, organizationId) =>
            {
                return await Context.Set<Submittal>().Where(
                                 c => c.OrganizationId == organizationId && c.KeyId != null && c.UniqueAttchID != null && c.Job.IsSelectedForSync)
                             .ToDictionaryAsync(s => s.ServiceDbId, k => k.UniqueAttchID);
            });

            this.RegisterObjectProcessor<PmRequestForInfo>("GetRfisWithAttachments", async (obj, organizationId) =>
            {
                return await Context.Set<PmRequestForInfo>().Where(
                                 c => c.OrganizationId == organizationId && c.KeyId != null && c.UniqueAttchID != null && c.Job.IsSelectedForSync)
                             .ToDictionaryAsync(s => s.ServiceDbId, k => k.UniqueAttchID);
            });

            // Writes the KeyId for one record of the type named by EntityTypeName. The update is
            // scoped to the caller's organization.
            this.RegisterObjectProcessor<SetKeyParameters>("SetKey", async (setKey, orgId) =>
            {
                var entityTypeName = setKey.EntityTypeName;
                try
                {
                    // The entity type is chosen by name at run time. A name that matches no DbSet
                    // stops the handler before any SQL runs.
                    var set = Context.Set(entityTypeName);
                    if (set == null)
                    {
                        throw new InvalidOperationException("Specified type " + entityTypeName +
                                                            " does not correspond to a DbSet.");
                    }

                    // Schema and table name come from the Entity Framework mapping of the set's
                    // element type. The database name is fixed in the SQL text.
                    var mapping = Context.Db(set.ElementType);
                    // Setting Download to 0 is what removes the record from the download handlers.
                    // ModifiedUtc and LastDownloadAttemptUtc receive the same UtcNow value.
                    string sql = $@"UPDATE [SelrotixSdb].[{mapping.Schema}].[{mapping.TableName}]
                                SET KeyId = @KeyId
                                ,ModifiedUtc = @UtcNow
                                ,LastDownloadAttemptUtc = @UtcNow
                                ,Download = 0
                                WHERE ServiceDbId = @ServiceDbId AND OrganizationId = @orgId";

                    // A separate connection from the ConformedDatabase connection string runs the
                    // update outside the Entity Framework context. Entities already tracked by
                    // Context do not see the new values.
                    using (var con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConformedDatabase"]
                        .ConnectionString))
                    {
                        // Dapper opens a closed connection for the call itself. If no row matches
                        // the id and organization, nothing is updated and no error is raised.
                        await con.ExecuteAsync(sql, new { UtcNow = DateTime.UtcNow, KeyId = setKey.KeyId, ServiceDbId = setKey.ServiceDbId, orgId = orgId });
                    }
                }
                catch (Exception e)
                {
                    // The error is logged with the organization and job id and then rethrown, so
                    // the caller still receives the failure.
                    Logger.Error("Error setting key for object type " + entityTypeName + ".",
                        e, new LogContext() {OrganizationId = orgId, jobid = setKey.JobId});
                    throw;
                }

                return null;
            });

            // Batch form of SetKey. It returns one MultipleSetKeyResponse per pair it actually
            // tried to update.
            this.RegisterObjectProcessor<MultipleSetKeyParameters>("SetKeys",
                async (setKeys, orgId) =>
                {
                    List<MultipleSetKeyResponse> responses = new List<MultipleSetKeyResponse>();
                    // A null dictionary makes ?.Any() yield null, !null stays null, and ?? true
                    // turns it into true. So a null or empty dictionary returns an empty list
                    // without touching the database.
                    if (!setKeys.ServiceDatabaseKeyIdPairs?.Any() ?? true)
                    {
                        return responses;
                    }


                    var entityTypeName = setKeys.EntityTypeName;
                    // The type check happens before any pair is processed, so an unknown type name
                    // updates nothing.
                    var set = Context.Set(entityTypeName);
                    if (set == null)
                    {
                        throw new InvalidOperationException("Specified type " + entityTypeName +
                                                            " does not correspond to a DbSet.");

                    }
                    var mapping = Context.Db(set.ElementType);
                    string sql = $@"UPDATE [SelrotixSdb].[{mapping.Schema}].[{mapping.TableName}]
                            SET KeyId = @keyId
                            ,ModifiedUtc = @UtcNow
                            ,LastDownloadAttemptUtc = @UtcNow
                            ,Download = 0
                            WHERE ServiceDbId = @serviceDbId AND OrganizationId = @orgId";
                    using (var con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConformedDatabase"]
                        .ConnectionString))
                    {
                        // The connection is opened once and reused for every pair in the loop.
                        if (con.State != System.Data.ConnectionState.Open)
                        {
                            con.Open();
                        }
                        foreach(var pair in setKeys.ServiceDatabaseKeyIdPairs)
                        {

                                int serviceDbId = pair.Key;
                                var keyId = pair.Value;
                            try
                            {
                                // Pairs whose KeyId is zero or negative are skipped and get no
                                // response entry. For example, {5:100, 6:0} gives a single
                                // response, for ServiceDbId 5.
                                if (keyId <= 0)
                                {
                                    continue;
                                }
                                var rows = await con.ExecuteAsync(sql,
                                           new
                                           {
                                               UtcNow = DateTime.UtcNow,
                                               keyId = keyId,
                                               serviceDbId = serviceDbId,
                                               orgId = orgId
                                           });
                                // Success means exactly one row changed. Zero rows, because the id
                                // is missing or belongs to another organization, yields the "could
                                // not be updated" message instead.
                                responses.Add(new MultipleSetKeyResponse()
                                {
                                    Message = rows == 1
                                           ? "Success"
                                           : $"Specified type {entityTypeName} with SdbId = {serviceDbId} could not be updated.",
                                       ServiceDbId = serviceDbId,
                                       Success = rows == 1
                                }) ;
                            }catch(Exception e)
                            {
                                // An exception ends the whole batch. Updates already executed for
                                // earlier pairs stay in place because there is no surrounding
                                // transaction.
                                Logger.Error("Error setting key for object type " + entityTypeName + ".",
                                    e, new LogContext() { OrganizationId = orgId, jobid = setKeys.JobId });
                                throw;
                            }
                            
                        }
                    }

                    return responses;
                });

            // Writes the BatchId, BatchMonth and InvoiceNumber the caller supplies for one AP
            // invoice, matched by ServiceDbId within the organization. No match changes nothing
            // and raises no error.
            this.RegisterObjectProcessor<ApInvoiceVp>("SetApInvoiceNaturalKey",
                async (invoice, orgId) =>
                {
                    var mapping = Context.Db(typeof(ApInvoiceVp));
                    string sql = $@"UPDATE [SelrotixSdb].[{mapping.Schema}].[{mapping.TableName}]
SET BatchId = @BatchId
,BatchMonth = @BatchMonth
,InvoiceNumber = @InvoiceNumber
WHERE ServiceDbId = @ServiceDbId AND OrganizationId = @orgId";

                    using (var con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConformedDatabase"]
                        .ConnectionString))
                    {
                        await con.ExecuteAsync(sql,
                                               new
                                               {
                                                   BatchId = invoice.BatchId,
                                                   BatchMonth = invoice.BatchMonth,
                                                   InvoiceNumber = invoice.InvoiceNumber,
                                                   ServiceDbId = invoice.ServiceDbId,
                                                   orgId = orgId
                                               });
                    }

                    return null;
                });

            // Batch form that also writes APLine on each invoice line. Every statement runs on its
            // own, one after another, on a single open connection.
            this.RegisterObjectProcessor<IEnumerable<ApInvoiceVp>>("SetApInvoiceNaturalKeys",
                async (invoices, orgId) =>
                {
                    var mapping = Context.Db(typeof(ApInvoiceVp));
                    string sql = $@"UPDATE [SelrotixSdb].[{mapping.Schema}].[{mapping.TableName}]
SET BatchId = @BatchId
,BatchMonth = @BatchMonth
,InvoiceNumber = @InvoiceNumber
WHERE ServiceDbId = @ServiceDbId 
AND OrganizationId = @orgId";

                    var lineMapping = Context.Db(typeof(ApInvoiceLineVp));
                    string lineSql = $@"UPDATE [SelrotixSdb].[{lineMapping.Schema}].[{lineMapping.TableName}]
SET APLine = @APLine
WHERE ServiceDbId = @ServiceDbId 
AND OrganizationId = @orgId";

                    using (var con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConformedDatabase"]
                        .ConnectionString))
                    {
                        if (con.State != System.Data.ConnectionState.Open)
                        {
                            con.Open();
                        }
                        foreach (var invoice in invoices)
                        {
                            await con.ExecuteAsync(sql,
                                new
                                {
                                    BatchId = invoice.BatchId,
                                    BatchMonth = invoice.BatchMonth,
                                    InvoiceNumber = invoice.InvoiceNumber,
                                    ServiceDbId = invoice.ServiceDbId,
                                    orgId = orgId
                                });
                            foreach (var line in invoice.ApInvoiceLines)
                            {
                                // Each line is matched only by its own ServiceDbId and the
                                // organization, not by the parent invoice's id.
                                await con.ExecuteAsync(lineSql,
                                    new
                                    {
                                        APLine = line.ApLine,
                                        ServiceDbId = line.ServiceDbId,
                                        orgId = orgId
                                    });
                            }
                        }
                    }

                    return null;
                });

            this.RegisterObjectProcessor<int>("GetApInvoiceByServiceDbId",
                async (invoiceSdbId, orgId) =>
                {
                    // FindAsync looks up by primary key. A record from another organization is
                    // answered with null, the same as a missing one.
                    var invoice = await Context.ApInvoices.FindAsync(invoiceSdbId);
                    return invoice != null && invoice.OrganizationId == orgId ? invoice : null;
                });

            // Returns keyed jobs that are linked, through the account database's SystemKeys, to a
            // Projects row in ProcoreSDB that has a ProcoreConnectId. Jobs with JobStatus 3 are
            // left out.
            this.RegisterObjectProcessor<Job>(GetProjectsSyncedWithProcore, async (obj, organizationId) =>
            {
                AccountDbContext accountContext = new AccountDbContext();
                // The link takes two SystemKeys rows that share one target Projects key. Jobs
                // ServiceDbId 10 maps through sk1 to target key 77, sk2 with target 77 gives a
                // source key, and that key is the ServiceDbId of the matching row p.
                var sql =
            @"SELECT KeyId, JobCostTransactionsSyncEnabled, JobCostTransactionsSyncEnabledDate FROM SelrotixSdb..Jobs j
                INNER JOIN TwiAccount..SystemKeys sk1 ON
                sk1.SourceSystemObjectPrimaryKey = j.ServiceDbId
                AND
                sk1.OrganizationId = j.OrganizationId
                AND
                sk1.TargetSystemObjectInfo_Id = (SELECT Id FROM TwiAccount..SystemObjectInfoes WHERE DatabaseName = 'TwiAccount' AND TableName = 'Projects')
                AND
                sk1.SourceSystemObjectInfo_Id = (SELECT Id FROM TwiAccount..SystemObjectInfoes WHERE DatabaseName = 'SelrotixSdb' AND TableName = 'Jobs')
                INNER JOIN TwiAccount..SystemKeys sk2  ON
                sk2.TargetSystemObjectPrimaryKey = sk1.TargetSystemObjectPrimaryKey
                AND
                sk2.OrganizationId = sk1.OrganizationId
                AND
                sk2.TargetSystemObjectInfo_Id = sk1.TargetSystemObjectInfo_Id
                AND
                sk2.SourceSystemObjectInfo_Id = (SELECT Id FROM TwiAccount..SystemObjectInfoes WHERE DatabaseName = 'ProcoreSDB' AND TableName = 'Projects')
                INNER JOIN ProcoreSDB..Projects p  ON
                p.ServiceDbId = sk2.SourceSystemObjectPrimaryKey
                AND
                p.OrganizationId = sk2.OrganizationId
                WHERE j.OrganizationId = @organizationId AND j.KeyId IS NOT NULL AND j.JobStatus != 3 AND p.ProcoreConnectId IS NOT NULL";

                // The query uses three-part database names, so every database it joins must be
                // reachable from the account connection. The using block disposes that connection
                // afterwards.
                using (var conn = accountContext.Database.Connection)
                {
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    // Only KeyId and the two sync columns are selected, and Dapper maps them onto
                    // SyncedJobModel by name.
                    return await conn.QueryAsync<SyncedJobModel>(sql, new {organizationId = organizationId});

                }
            });

            // Takes the JobId of an existing log entry from the "Selrotix Micro Download" service.
            // It reads the FxRequestId stored in that entry's configuration and queues a new event
            // run that carries the same id.
            this.RegisterObjectProcessor<ViewpointMicroDownloadQueueParameters>("QueueProcoreSyncEventRunner", async (prms, orgId) =>
            {
                AccountDbContext objectAccountContext = new AccountDbContext();

                var jobId = prms?.JobId;
                // A null parameter object gives a null jobId, which matches no log, so the handler
                // throws. SingleOrDefault also throws if more than one log matches.
                var logObj = objectAccountContext.ServiceRunnerJobLogs.SingleOrDefault(l =>
                    l.JobId == jobId && l.ServiceConfiguration.Service.ServiceName ==
                    "Selrotix Micro Download");

                if (logObj == null)
                {
                    throw new InvalidOperationException(
                        "The Job Log ID specified doesn't exist or it exists and doesn't belong to a Viewpoint Micro Download Runner.");

                }

                // FxRequestId comes from the log's configuration, deserialized as
                // ViewpointMicroDownloadServiceRunConfig. A missing configuration or id leaves it
                // null.
                var fxRequestId = logObj.ConfigurationAs<ViewpointMicroDownloadServiceRunConfig>()?.FxRequestId;

                if (!fxRequestId.HasValue)
                {
                    throw new InvalidOperationException($"The configuration for job ID {jobId} does not have an FxRequestId attached.");
                }
                
                // The organization used for queuing is taken from the log's service configuration,
                // not from the orgId argument.
                await QueueViewpointMicroDownloadAsync(logObj.ServiceConfiguration.Organization_Id, fxRequestId.Value);
                return null;
            });

            // Records a download failure on one record of the named type. The record is found by
            // primary key, must be a ViewpointRecordBase and must belong to the caller's
            // organization.
            this.RegisterObjectProcessor<DownloadErrorParameters>("SetDownloadError", async (setKey, orgId) =>
            {
                var entityTypeName = setKey.EntityTypeName;
                var set = Context.Set(entityTypeName);
                if (set == null)
                {
                    throw new InvalidOperationException("Specified type " + entityTypeName +
                                                        " does not correspond to a DbSet.");
                }

                var serviceDbId = setKey.ServiceDbId;
                // The as cast gives null when the found entity is not a ViewpointRecordBase, and
                // that case gets the same "no object" error as a missing id.
                var selectedObj = set.Find(serviceDbId) as ViewpointRecordBase;
                if (selectedObj == null)
                {
                    throw new InvalidOperationException("Specified type " + entityTypeName +
                        " has no object with PK ID " + serviceDbId);
                }

                if (selectedObj.OrganizationId != orgId)
                {
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");
                }

                selectedObj.DownloadErrorMessage = setKey.ErrorMessage;
                selectedObj.DownloadExceptionText = setKey.ExceptionText;
                // LastDownloadAttemptUtc and ModifiedUtc receive the same instant.
                selectedObj.LastDownloadAttemptUtc = selectedObj.ModifiedUtc = DateTime.UtcNow;
                selectedObj.DownloadErrorCode = setKey.DownloadErrorCode;
                // ShouldDownload decides whether the download handlers return this record again.
                selectedObj.Download = setKey.ShouldDownload;
                // Marking the entry Modified writes every column of the record, not only the ones
                // changed here.
                Context.Entry(selectedObj).State = EntityState.Modified;
                await Context.SaveChangesAsync();
                return null;
            });

            // Batch form of SetDownloadError. Every error is validated and applied before a single
            // save, so one invalid entry throws before anything in the batch is saved.
            this.RegisterObjectProcessor<MultipleDownloadErrorParameters>("SetDownloadErrors", async (parameters, orgId) =>
            {
                var entityTypeName = parameters.EntityTypeName;
                var set = Context.Set(entityTypeName);
                if (set == null)
                {
                    throw new InvalidOperationException("Specified type " + entityTypeName +
                                                        " does not correspond to a DbSet.");
                }

                // This check comes after the type lookup, so an unknown type name throws even when
                // there are no errors to apply.
                if (!parameters.Errors?.Any() ?? true)
                {
                    return null;
                }

                foreach (var error in parameters.Errors)
                {
                    var serviceDbId = error.ServiceDbId;
                    var selectedObj = set.Find(serviceDbId) as ViewpointRecordBase;
                    if (selectedObj == null)
                    {
                        throw new InvalidOperationException("Specified type " + entityTypeName +
                                                            " has no object with PK ID " + serviceDbId);
                    }

                    if (selectedObj.OrganizationId != orgId)
                    {
                        throw new InvalidOperationException(
                            "Can't update the given entity as it belongs to a different organization.");
                    }

                    selectedObj.DownloadErrorMessage = error.ErrorMessage;
                    selectedObj.DownloadExceptionText = error.ExceptionText;
                    selectedObj.LastDownloadAttemptUtc = selectedObj.ModifiedUtc = DateTime.UtcNow;
                    selectedObj.DownloadErrorCode = error.DownloadErrorCode;
                    selectedObj.Download = error.ShouldDownload;
                    Context.Entry(selectedObj).State = EntityState.Modified;
                }

                await Context.SaveChangesAsync();
                return null;
            });

            // Marks records as deleted by KeyId and returns the number of rows changed. Ids that
            // match no row, or a row of another organization, add nothing to the count.
            this.RegisterObjectProcessor<DeletedKeyIdCollection>("SetDeletedRecords", async (parameters, orgId) =>
            {
                var entityTypeName = parameters.EntityTypeName;
                var set = Context.Set(entityTypeName);
                if (set == null)
                {
                    throw new InvalidOperationException("Specified type " + entityTypeName +
                                                        " does not correspond to a DbSet.");
                }

                string tableName = Context.TableName(set.ElementType);

                int count = 0;
                if (!parameters.KeyIds?.Any() ?? true)
                {
                    return count;
                }


                // Ids are sent in pages of 25. For 60 ids, cur takes the values 0, 25 and 50,
                // giving three UPDATEs of 25, 25 and 10 ids.
                int cur = 0;
                int psize = 25;

                // Dapper expands IN @keyIds into one SQL parameter per array element. The table
                // name comes from the Entity Framework mapping of the set's element type.
                string sql = $"UPDATE SelrotixSdb.." + tableName + " SET " +
                             $"Deleted = @deleted, ModifiedUtc = @utcNow WHERE OrganizationId = @orgId AND KeyId IN @keyIds";
                // Runs on the ViewpointContext's own connection and opens it if needed.
                using (var connection = Context.Database.Connection as SqlConnection)
                {
                    if (connection.State != ConnectionState.Open)
                    {
                        connection.Open();
                    }
                    while (cur < parameters.KeyIds.Count())
                    {
                        var curIds = parameters.KeyIds.Skip(cur).Take(psize);
                        // The last argument is a 120-second command timeout that applies to each
                        // page.
                        int curCount = await connection.ExecuteAsync(sql,
                            new
                            {
                                deleted = true,
                                keyIds = curIds.ToArray(),
                                utcNow = DateTime.UtcNow,
                                orgId = orgId
                            }, null, 120);
                        count += curCount;
                        cur+=psize;
                    }
                }

                return count;
            });

            // Upload handlers replace each object's OrganizationId with the caller's, then upsert
            // the whole batch through ProcessUploadObjects. The same pattern repeats for every
            // upload type below.
            this.RegisterObjectProcessor<IEnumerable<Employee>>("ProcessEmployees", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<Vendor>>("ProcessVendors", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<Job>>("ProcessJobs", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<JobPhase>>("ProcessJobPhases", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<Phase>>("ProcessPhases", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<Customer>>("ProcessCustomers", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<EquipmentCategory>>("ProcessEquipmentCategories", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<Equipment>>("ProcessEquipment", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<ContractItem>>("ProcessContractItems", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<ProjectItem>>("ProcessProjectItems", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            this.RegisterObjectProcessor<IEnumerable<Material>>("ProcessMaterials", async (objs, orgId) =>
            {
                foreach (var obj in objs)
                {
                    obj.OrganizationId = orgId;
                }
                await ProcessUploadObjects(objs);
                return null;
            });

            // Returns pending, unkeyed attachments whose parent AP invoice or invoice line already
            // has a KeyId, so an attachment is only offered after its parent is keyed. Results are
            // capped at 500 by ServiceDbId, and the parameters are ignored.
            this.RegisterObjectProcessor<ObjectProcessorDownloadParameters>("GetApInvoiceHQAttachments", async (prms, organizationId) =>
            {
                return await Context.HqAttachments.Where(c => c.OrganizationId == organizationId && c.Download && c.KeyId == null && ((c.ApInvoice_ServiceDbId != null && c.ApInvoiceVp.KeyId != null) || (c.ApInvoiceLine_ServiceDbId != null && c.ApInvoiceLineVp.KeyId != null))).Include(x=>x.ApInvoiceVp).Include(x=>x.ApInvoiceLineVp).OrderBy(q => q.ServiceDbId).Take(500).ToArrayAsync();
            });

            // Inserts the cache row after checking that it claims the caller's organization.
            this.RegisterObjectProcessor<ProcessCache>("SetUploadedFile",
                async (cache, orgId) =>
                {
                    if (cache.OrganizationId != orgId)
                    {
                        throw new InvalidOperationException(
                            "Can't update the given entity as it belongs to a different organization.");
                    }

                    Context.ProcessCaches.Add(cache);


                    await Context.SaveChangesAsync();
                    return null;
                });

            // Inserts the attachment row under the same organization check as SetUploadedFile.
            this.RegisterObjectProcessor<HQAttachment>("SetAttachmentFile",
                async (attach, orgId) =>
                {
                    if (attach.OrganizationId != orgId)
                    {
                        throw new InvalidOperationException(
                            "Can't update the given entity as it belongs to a different organization.");
                    }

                    Context.HqAttachments.Add(attach);


                    await Context.SaveChangesAsync();
                    return null;
                });


            // The filter value must parse as an int company number, otherwise an ArgumentException
            // is thrown. Matching pending invoices are returned with their lines and Vendor, with
            // no row cap.
            RegisteredObjectProcessorFiltered<ApInvoiceVp>("GetApInvoicesByCompany", async (orgId, filterValue) =>
            {
                if (int.TryParse(filterValue, out int companyId))
                {
                    return Context.ApInvoices.Where(i => i.Company == companyId && i.Download && i.OrganizationId == orgId)
                        .Include(i => i.ApInvoiceLines).Include(i => i.Vendor).ToArray();
                }

                throw new ArgumentException($"{filterValue} is not a valid company number.");
            });
        }

        /// <summary>
        /// Used as the registration name of the synced-projects handler.
        /// </summary>
        public const string GetProjectsSyncedWithProcore = "GetProjectsSyncedWithProcore";

        public class ObjectProcessorDownloadParameters
        {
            /// <summary>
            /// When null, download handlers apply no id filter. An empty array filters down to no
            /// rows, because Contains never matches.
            /// </summary>
            public int[] ServiceDbIds { get; set; }
        }

        public class DownloadErrorParameters
        {
            public string ErrorMessage { get; set; }
            public string ExceptionText { get; set; }
            public string EntityTypeName { get; set; }
            public DownloadErrorCode? DownloadErrorCode { get; set; }
            public int ServiceDbId { get; set; }
            /// <summary>
            /// Copied into the record's Download flag.
            /// </summary>
            public bool ShouldDownload { get; set; }
        }

        public class MultipleDownloadErrorParameters
        {
            public string EntityTypeName { get; set; }
            public DownloadErrorParameters[] Errors { get; set; }
        }

        public class DeletedKeyIdCollection
        {
            public string EntityTypeName { get; set; }
            /// <summary>
            /// Compared against KeyId, not ServiceDbId.
            /// </summary>
            public IEnumerable<long> KeyIds { get; set; }
        }

        public class ViewpointMicroDownloadQueueParameters
        {
            /// <summary>
            /// Matched against ServiceRunnerJobLog.JobId.
            /// </summary>
            public Guid JobId { get; set; }
        }

        /// <summary>
        /// Finds or creates the organization's service configuration for the "Procore to Viewpoint
        /// Micro Sync Event Runner" service, then adds a queued job log that carries the
        /// FxRequestId.
        /// </summary>
        public async Task QueueViewpointMicroDownloadAsync(int organizationid, int originalFxRequestId)
        {
            AccountDbContext conformedContext = new AccountDbContext();

            var serviceConfig = await
                conformedContext.ServiceConfiguration.FirstOrDefaultAsync(s =>
                    s.Organization_Id == organizationid && s.Service.ServiceName ==
                    "Procore to Viewpoint Micro Sync Event Runner");

            if (serviceConfig == null)
            {
                // When the Service row is missing too, a new Event-type service is built.
                // SingleAsync throws unless exactly one System named "Procore" exists.
                var service = await conformedContext.Services.SingleOrDefaultAsync(
                                  s => s.ServiceName == "Procore to Viewpoint Micro Sync Event Runner") ??
                              new Service()
                              {
                                  ServiceName = "Procore to Viewpoint Micro Sync Event Runner",
                                  CreatedUtc = DateTime.UtcNow,
                                  ServiceType = ServiceType.Event,
                                  System =
                                      await conformedContext.Systems.SingleAsync(s => s.Name == "Procore")
                              };

                serviceConfig = new ServiceConfigurationBase()
                {
                    CreatedUtc = DateTime.UtcNow,
                    Service = service, Organization_Id = organizationid,
                    Description = "Created by FX API for use by the Procore/Viewpoint integration",
                    SourceType = ConfigurationSourceType.IntegrationFeatureResource
                };

                conformedContext.ServiceConfiguration.Add(serviceConfig);
            }

            // The new log gets a fresh JobId and Queued status, and expires ten minutes after
            // creation. Its configuration JSON holds only FxRequestId.
            conformedContext.ServiceRunnerJobLogs.Add(new ServiceRunnerJobLog()
            {
                ServiceConfiguration = serviceConfig,
                ConfigurationJson = JsonConvert.SerializeObject(new
                {
                    FxRequestId = originalFxRequestId
                }),
                JobId = Guid.NewGuid(),
                JobStatus = JobStatus.Queued,
                ExpirationDateUtc = DateTime.UtcNow.AddMinutes(10)

            });

            // One save stores any new Service, the new configuration and the log together.
            await conformedContext.SaveChangesAsync();
        }

        public class SetKeyParameters
        {
            public int ServiceDbId { get; set; }

            public long KeyId { get; set; }

            public string EntityTypeName { get; set; }
            /// <summary>
            /// Used only in the log context when the update fails.
            /// </summary>
            public string JobId { get; set; }
        }


        public class MultipleSetKeyParameters
        {
            public string EntityTypeName { get; set; }
            /// <summary>
            /// Maps each record's ServiceDbId to the KeyId to store for it.
            /// </summary>
            public Dictionary<int, long> ServiceDatabaseKeyIdPairs { get; set; }
            public string JobId { get; set; }
        }

        public class MultipleSetKeyResponse
        {
            public int ServiceDbId { get; set; }
            public bool Success { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Thrown by ProcessUploadObjects to wrap a per-object failure with the type name and key
        /// id.
        /// </summary>
        public class UploadException : Exception
        {
            public UploadException(string message) : base(message)
            {
            }

            public UploadException(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Upserts records matched by KeyId and OrganizationId in a new ViewpointContext, then
        /// saves once at the end. A KeyId that appears twice in one batch is looked up in the
        /// database each time, not among the objects added earlier in the loop, so a new KeyId
        /// listed twice is added twice.
        /// </summary>
        private static async Task ProcessUploadObjects<T>(IEnumerable<T> objs) where T : ViewpointRecordBase
        {

            using (ViewpointContext context = new ViewpointContext())
            {

                foreach (T obj in objs)
                {
                    try
                    {
                        DbSet<T> set = context.Set<T>();
                        T selectedObj = await set.FirstOrDefaultAsync(e => e.KeyId == obj.KeyId && e.OrganizationId == obj.OrganizationId);
                        if (selectedObj != null)
                        {
                            // ServiceDbId, the timestamps and Download are copied from the stored
                            // row, so SetValues keeps them instead of taking the incoming values.
                            obj.ServiceDbId = selectedObj.ServiceDbId;
                            obj.ModifiedUtc = selectedObj.ModifiedUtc;
                            obj.CreatedUtc = selectedObj.CreatedUtc;
                            obj.Download = selectedObj.Download;
                            context.Entry(selectedObj).CurrentValues.SetValues(obj);
                            // SetValues marks a property modified only when its value differs, so
                            // the entry is Modified only if some column changed. An identical
                            // upload leaves the row and its ModifiedUtc untouched.
                            if (context.Entry(selectedObj).State == EntityState.Modified)
                            {
                                selectedObj.ModifiedUtc = DateTime.UtcNow;
                                context.Entry(selectedObj).State = EntityState.Modified;
                            }
                        }
                        else
                        {
                            // New rows get matching CreatedUtc and ModifiedUtc timestamps.
                            obj.CreatedUtc = obj.ModifiedUtc = DateTime.UtcNow;
                            set.Add(obj);
                        }
                    }
                    catch (Exception e)
                    {
                        // Only exceptions from the lookup and tracking steps are wrapped. Failures
                        // while saving propagate unwrapped.
                        throw new UploadException(string.Format("Error uploading Viewpoint object of type {0} with key ID {1}.", typeof(T).Name, obj.KeyId), e);
                    }

                }

                try
                {
                    await context.SaveChangesAsync();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns a date filter for deletion checks. It gives the latest audit time of a "D"
        /// action on the given table, or, with no such audit, the earliest CreatedUtc of the
        /// organization's records.
        /// </summary>
        private void RegisterDeletionTimeStampGet<T>(string methodName, string tableName) where T : ViewpointRecordBase
        {
            RegisterObjectProcessor<T>(methodName, async (obj, organizationId) =>
            {
                var maxUtc = await Context.AuditRecords.Where(c =>
                                                                c.OrganizationId == organizationId &&
                                                                c.RecordActionType == "D" && c.TableName == tableName)
                                         .MaxAsync(x => x.ActionDateTime);
                if (maxUtc != null)
                {
                    return maxUtc;
                }

                var set = Context.Set<T>();
                if (!set.Any(x => x.OrganizationId == organizationId))
                {
                    // When the organization has no records, the handler returns DateTime.Now, the
                    // server's local clock.
                    return DateTime.Now;
                }

                var mostRecent = await set.Where(c => c.OrganizationId == organizationId)
                                              .MinAsync(x => x.CreatedUtc);

                return mostRecent;
            });
        }

        /// <summary>
        /// Like RegisterDownload, but it returns every matching row and takes no id filter.
        /// </summary>
        private void RegisterNoLimitDownload<T>(string methodName, bool allowUpdates = true)
            where T : ViewpointRecordBase
        {
            RegisterObjectProcessor<T>(methodName, async (obj, organizationId) =>
            {
                return await Context.Set<T>()
                    .Where(c => c.OrganizationId == organizationId && (!allowUpdates ? c.Download && c.KeyId == null : c.Download))
                                    .OrderBy(q => q.ServiceDbId)
                                    .ToArrayAsync();
            });
        }

        /// <summary>
        /// Returns at most 500 pending rows by ServiceDbId. Once SetKey or SetKeys clears Download
        /// on them, the next call returns the following rows.
        /// </summary>
        private void RegisterDownload<T>(string methodName, bool allowUpdates = true)
            where T : ViewpointRecordBase
        {
            RegisterObjectProcessor<ObjectProcessorDownloadParameters>(methodName, async (prms, organizationId) =>
            {
                var query = Context.Set<T>().Where(c => c.OrganizationId == organizationId && (!allowUpdates ? c.Download && c.KeyId == null : c.Download));
                if (prms?.ServiceDbIds != null)
                {
                    query = query.Where(q => prms.ServiceDbIds.Contains(q.ServiceDbId));
                }

                return await query.OrderBy(q => q.ServiceDbId).Take(500).ToArrayAsync();
            });
        }

        private void RegisterGetKeyIds<T>(string methodName)
            where T : ViewpointRecordBase
        {
            RegisterObjectProcessor<T>(methodName,
                async (obj, organizationId) =>
                {
                    // Deleted rows are left out, so a soft-deleted record's KeyId no longer
                    // appears.
                    return await Context.Set<T>()
                        .Where(c => c.OrganizationId == organizationId && c.KeyId != null && !c.Deleted)
                        .Select(c => c.KeyId.Value).ToArrayAsync();
                });
        }

        private void RegisterGetIdDictionary<T>(string methodName)
            where T : ViewpointRecordBase
        {
            RegisterObjectProcessor<T>(methodName, async (obj, organizationId) =>
            {
                // Unlike the key-id list, this map also includes rows marked Deleted.
                return await Context.Set<T>().Where(c=>c.OrganizationId == organizationId && c.KeyId!=null)
                    .ToDictionaryAsync(s => s.ServiceDbId, k => k.KeyId.Value);
            });
        }
    }
}
