/*
 * Exposes named endpoints through which a client pulls pending Sage 100 Contractor records for its
 * organization and pushes back the keys, statuses and errors produced when those records are
 * written. The constructor binds each endpoint name to a handler that takes a payload and an
 * organization id. Download handlers query rows flagged Download, some with navigation properties
 * loaded. Write handlers look up the stored entity by its service database id, reject it if it
 * belongs to another organization, update Id, ModifiedUtc and Download, and save. Most handlers
 * use the inherited Context, while RegisterSdbResponse and SetUploadedFile open a new
 * Sage100ContractorContext per call.
 */
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ObjectProcessor;
using PriviNia.Partners.Sage100Contractor.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using PriviNia.Core.ApiSystemModels;
using System.Collections.Concurrent;

namespace PriviNia.Partners.Sage100Contractor
{
    [ObjectProcessor(PluginName)]
    public class Sage100ContractorObjectProcessor : ObjectProcessor
    {
        /// <summary>
        /// Also passed to the ObjectProcessor attribute above, so this value is the name the plugin
        /// is registered under.
        /// </summary>
        public const string PluginName = "Sage100Contractor";

        public const string SetSdbResponseEndpoint = "SetSdbResponse";
        public const string SetSdbResponseBatchEndpoint = "SetSdbResponseBatch";

        #region Download Endpoints
        /// <summary>
        /// Endpoint names for the download handlers; registrations made through
        /// RegisterDownloadWithIncludes compute their names from the model type instead of using
        /// these constants.
        /// </summary>
        public const string Sage100Contractor = "Sage100Contractor";
        public const string ClientDownload = "ClientDownload";
        public const string EmployeeDownload = "EmployeeDownload";
        public const string EquipmentDownload = "EquipmentDownload";
        public const string JobDownload = "JobDownload";
        public const string VendorDownload = "VendorDownload";
        public const string DivisionDownload = "DivisionDownload";
        public const string CostCodeDownload = "CostCodeDownload";
        public const string GLAccountDownload = "GLAccountDownload";
        public const string GLSubAccountDownload = "GLSubAccountDownload";
        public const string ArPaymentHeaderDownload = "ArPaymentHeaderDownload";
        public const string ArPaymentDownload = "ArPaymentDownload";
        public const string DailyPayrollDownload = "DailyPayrollDownload";
        public const string ApPaymentHeaderDownload = "ApPaymentHeaderDownload";
        public const string ApPaymentDownload = "ApPaymentDownload";
        public const string LedgerTransactionDownload = "LedgerTransactionDownload";
        public const string SubcontractDownload = "SubcontractDownload";
        public const string PurchaseorderDownload = "PurchaseorderDownload";
        public const string ChangeOrderDownload = "ChangeOrderDownload";
        public const string AttachmentDownload = "AttachmentDownload";
        #endregion Download Endpoints



        /// <summary>
        /// Builds the per-model response endpoint name from the type name, for example Client gives
        /// "SetClientSdbResponse".
        /// </summary>
        public static string GetSdbResponseEndpoint<T>() where T:Sage100ContractorBase
        {
            var model = typeof(T).Name;
            return "Set" + model + "SdbResponse";
        }

        /// <summary>
        /// Appends "Download" to the type name, so ArInvoice gives "ArInvoiceDownload"; unlike
        /// GetSdbResponseEndpoint it puts no constraint on the type.
        /// </summary>
        public static string GetDownloadEndpoint<TModel>()
        {
            return typeof(TModel).Name + "Download";
        }

        public Sage100ContractorObjectProcessor() : base(new Sage100ContractorContext())
        {
            // Passing true for Client, Job and Vendor makes their endpoints also return flagged
            // rows that already have an Id; the other models return only flagged rows whose Id is
            // still empty.
            RegisterDownload<Client>(ClientDownload, true);
            RegisterDownload<Employee>(EmployeeDownload);
            RegisterDownload<Equipment>(EquipmentDownload);
            RegisterDownload<Job>(JobDownload, true);
            RegisterDownload<Vendor>(VendorDownload, true);
            RegisterDownload<Division>(DivisionDownload);
            RegisterDownload<CostCode>(CostCodeDownload);
            RegisterDownload<LedgerAccount>(GLAccountDownload);
            RegisterDownload<LedgerSubaccount>(GLSubAccountDownload);
            RegisterDownload<DailyPayroll>(DailyPayrollDownload);
            RegisterDownload<ApPayment>(ApPaymentDownload);
            RegisterDownload<LedgerTransaction>(LedgerTransactionDownload);



            // Each call registers an endpoint such as "SetClientSdbResponse" that overwrites the
            // stored row with the posted model.
            RegisterSdbResponse<Client>();
            RegisterSdbResponse<Employee>();
            RegisterSdbResponse<Equipment>();
            RegisterSdbResponse<Job>();
            RegisterSdbResponse<Vendor>();
            RegisterSdbResponse<Division>();
            RegisterSdbResponse<CostCode>();
            RegisterSdbResponse<LedgerAccount>();
            RegisterSdbResponse<LedgerSubaccount>();
            // The strings are Entity Framework include paths; a dotted path such as
            // "ApInvoice.Vendor" loads the nested navigation as well as its parent.
            RegisterDownloadWithIncludes<ArInvoice>("ArInvoiceLines");
            RegisterDownloadWithIncludes<ApInvoice>("ApInvoiceLineItems", "Attachments");
            RegisterDownloadWithIncludes<ArPayment>("ArInvoice");
            RegisterDownloadWithIncludes<ApPaymentHeader>("LineItems");
            RegisterDownloadWithIncludes<ArPaymentHeader>("LineItems");
            RegisterDownloadWithIncludes<Subcontract>("SubcontractLineItems");
            RegisterDownloadWithIncludes<PurchaseOrder>("PurchaseOrderLineItems");
            RegisterDownloadWithIncludes<ChangeOrder>("PrimeChangeDetails", "BudgetAndSubChangeDetails");
            RegisterDownloadWithIncludes<Attachment>("ApInvoice", "ApInvoice.Vendor","ArInvoice","ArInvoice.Job");


            // The entity set is chosen by the type name in the payload and the row by ServiceDbId.
            // An existing Id may be resent unchanged but not replaced. Setting Download to false
            // stops the download endpoints from returning the row again.
            RegisterObjectProcessor<SetKeyParameters>("SetKey", async (setKey, orgId) => {
                var entity = (Sage100ContractorBase)Context.Set(setKey.EntityTypeName).Find(setKey.ServiceDbId);
                if (entity.OrganizationId != orgId)
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");
                if (!string.IsNullOrEmpty(entity.Id) && entity.Id != setKey.Id)
                    throw new InvalidOperationException("Can't update an object that has a KeyID already");

                entity.Id = setKey.Id;
                entity.ModifiedUtc = DateTime.UtcNow;
                entity.Download = false;
                Context.Entry(entity).State = EntityState.Modified;
                await Context.SaveChangesAsync();

                return null;
            });


            // Both response handlers are built by the static factories below and bound to this
            // processor's inherited Context.
            RegisterObjectProcessor<SdbResponse>(SetSdbResponseEndpoint, GetSdbResponseProcessor(Context));
            RegisterObjectProcessor<SdbResponseBatch>(SetSdbResponseBatchEndpoint, GetSdbResponseBatchProcessor(Context));
          

            // The organization check trusts the OrganizationId carried on the posted cache itself;
            // the cache is then inserted as a new row.
            RegisterObjectProcessor<ProcessCache>("SetUploadedFile", async (cache, orgId) =>
            {
                var context = new Sage100ContractorContext();
                if (cache.OrganizationId != orgId)
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");

                context.ProcessCaches.Add(cache);
                await context.SaveChangesAsync();
                return null;
            });


        }

        /// <summary>
        /// Result of writing one record to Sage: ServiceDbId picks the stored row, EntityTypeName
        /// picks its entity set, and SdbStatus and SdbError carry the XML status and error details.
        /// </summary>
        public class SdbResponse
        {
            public int ServiceDbId { get; set; }
            public string Id { get; set; }
            public string EntityTypeName { get; set; }
            public XElement SdbStatus { get; set; }
            public XElement SdbError { get; set; }
            public bool DownloadAgain { get; set; }
        }

        public class SdbResponseBatch 
        {
            public List<SdbResponse> SdbResponses { get; set; }
        }

        public class SetKeyParameters
        {
            public int ServiceDbId { get; set; }
            public string Id { get; set; }
            public string EntityTypeName { get; set; }

        }
        /// <summary>
        /// Static so it can be bound to any DbContext, not only this processor's own.
        /// </summary>
        public static Func<SdbResponse, int, Task<object>> GetSdbResponseProcessor(DbContext context)
        {
            return new Func<SdbResponse, int, Task<object>>(async (sdbResponse, orgId) => {
                var entity = (Sage100ContractorBase)context.Set(sdbResponse.EntityTypeName).Find(sdbResponse.ServiceDbId);
                if (entity.OrganizationId != orgId)
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");

                // Lets a record gain an Id or receive the same one again. Existing "A" with
                // incoming "A" passes, existing empty with any incoming passes, existing "A" with
                // incoming "B" throws.
                var entityHasId = !string.IsNullOrEmpty(entity.Id);
                var entityDiffersFromUpdate = entity.Id != sdbResponse.Id;
                if (entityHasId && entityDiffersFromUpdate)
                    throw new InvalidOperationException($"Tried to change the existing Id of a database object from {entity.Id} to {sdbResponse.Id}");

                entity.Id = sdbResponse.Id;
                entity.ModifiedUtc = DateTime.UtcNow;
                // The record stays queued for download when no Id came back or an error was
                // reported. Id "K1" with no error gives false; an empty Id, or any error, gives
                // true.
                entity.Download = string.IsNullOrWhiteSpace(sdbResponse.Id) || sdbResponse.SdbError != null;
                entity.AddSdbStatus(sdbResponse.SdbStatus);
                entity.SetErrorStatus(sdbResponse.SdbError);
                context.Entry(entity).State = EntityState.Modified;
                await context.SaveChangesAsync();

                return null;
            });
        }

        /// <summary>
        /// Applies many responses with one save; all of them must name the same entity type.
        /// </summary>
        public static Func<SdbResponseBatch, int, Task<object>> GetSdbResponseBatchProcessor(DbContext context)
        {
            return new Func<SdbResponseBatch, int, Task<object>>(async (sdbResponseBatch, orgId) => {
                var sdbResponses = sdbResponseBatch.SdbResponses.Select(x => x.EntityTypeName).Distinct();
                // Two distinct EntityTypeName values, such as "Job" and "Vendor", throw before any
                // entity is read.
                if (sdbResponses.Count() > 1)
                    throw new InvalidOperationException("Sdb Response collection contains more than one Sage 100 Object Type. Types: " + string.Join(", ", sdbResponses));

                // An empty list returns null here, before Single would throw on an empty sequence.
                if (!sdbResponses.Any()) return null;

                var collection = context.Set(sdbResponses.Single());

                foreach (var sdbResponse in sdbResponseBatch.SdbResponses)
                {
                    var entity = (Sage100ContractorBase)collection.Find(sdbResponse.ServiceDbId);
                    if (entity.OrganizationId != orgId)
                        throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");

                    var entityHasId = !string.IsNullOrEmpty(entity.Id);
                    var entityDiffersFromUpdate = entity.Id != sdbResponse.Id;
                    if (entityHasId && entityDiffersFromUpdate)
                        throw new InvalidOperationException($"Tried to change the existing Id of a database object from {entity.Id} to {sdbResponse.Id}");

                    entity.Id = sdbResponse.Id;
                    entity.ModifiedUtc = DateTime.UtcNow;
                    entity.Download = string.IsNullOrWhiteSpace(sdbResponse.Id) || sdbResponse.SdbError != null;
                    entity.AddSdbStatus(sdbResponse.SdbStatus);
                    entity.SetErrorStatus(sdbResponse.SdbError);
                    context.Entry(entity).State = EntityState.Modified;
                }
                // Saved once after the loop, so an exception on any item ends the call before
                // SaveChangesAsync runs for the batch.
                await context.SaveChangesAsync();

                return null;
            });
        }

        /// <summary>
        /// Each call returns every row of T for the organization whose Download flag is set; the
        /// posted obj is not used.
        /// </summary>
        private void RegisterDownload<T>(string methodName, bool allowUpdates = false) where T:Sage100ContractorBase
        {
            RegisterObjectProcessor(methodName, new Func<T, int, Task<object>>(async (obj, organizationId) =>
            {
                var datasource = Context.Set<T>().Where(c => c.OrganizationId == organizationId && c.Download);
                // With allowUpdates false, rows that already have an Id are left out, so only
                // records not yet created in Sage are returned.
                if(!allowUpdates) datasource = datasource.Where(c => string.IsNullOrEmpty(c.Id));
                return await datasource.ToArrayAsync();
            }));
        }

        /// <summary>
        /// Takes up to four include paths and picks the branch by the first blank selector. Two
        /// selectors take the second branch. A blank selector stops the chain, so any later
        /// selectors are ignored.
        /// </summary>
        private void RegisterDownloadWithIncludes<TModel>(string selector1, string selector2 = null, string selector3 = null, string selector4 = null)
            where TModel : Sage100ContractorBase
        {
            RegisterObjectProcessor(GetDownloadEndpoint<TModel>(), new Func<TModel, int, Task<object>>(async (obj, organizationId) =>
            {
                if (string.IsNullOrWhiteSpace(selector2)) return await Context.Set<TModel>().Include(selector1).Where(c => c.OrganizationId == organizationId && c.Download).ToArrayAsync();
                if (string.IsNullOrWhiteSpace(selector3)) return await Context.Set<TModel>().Include(selector1).Include(selector2).Where(c => c.OrganizationId == organizationId && c.Download).ToArrayAsync();
                if (string.IsNullOrWhiteSpace(selector4)) return await Context.Set<TModel>().Include(selector1).Include(selector2).Include(selector3).Where(c => c.OrganizationId == organizationId && c.Download).ToArrayAsync();


                return await Context.Set<TModel>().Include(selector1).Include(selector2).Include(selector3).Include(selector4).Where(c => c.OrganizationId == organizationId && c.Download).ToArrayAsync();
            }));
        }


        /// <summary>
        /// The organization is checked twice: once on the posted model's claim and once on the
        /// stored row found by ServiceDbId. Single throws unless exactly one row matches.
        /// </summary>
        public void RegisterSdbResponse<TSdbModel>() where TSdbModel : Sage100ContractorBase
        {
            RegisterObjectProcessor(GetSdbResponseEndpoint<TSdbModel>(), new Func<TSdbModel, int, Task<object>>(async (tSdbModel, orgId) =>
            {
                var context = new Sage100ContractorContext();
                if (tSdbModel.OrganizationId != orgId)
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");

                var serviceEntity = context.Set<TSdbModel>().Single(pc => pc.ServiceDbId == tSdbModel.ServiceDbId);
                if (serviceEntity.OrganizationId != orgId)
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");
                // Copies every scalar property of the posted model onto the tracked row, so values
                // omitted by the client overwrite stored ones with their defaults.
                context.Entry(serviceEntity).CurrentValues.SetValues(tSdbModel);
                context.Entry(serviceEntity).State = EntityState.Modified;
                await context.SaveChangesAsync();

                return null;
            }));

        }

        /// <summary>
        /// Exception type carrying a message and, optionally, the exception that caused it.
        /// </summary>
        public class UploadException : Exception
        {
            public UploadException(string message) : base(message) { }
            public UploadException(string message, Exception innerException) : base(message, innerException)
            { }
        }
    }
}
