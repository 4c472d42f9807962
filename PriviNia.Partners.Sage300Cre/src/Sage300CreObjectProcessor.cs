/*
 * Maps named endpoints to async handlers on the ObjectProcessor base; each handler receives a
 * parameter object and an organization id and works against a Sage 300 CRE data context. Download
 * handlers return entities of that organization whose Download flag is set. Setter handlers write
 * back a key, an XML response, an upload cache or an attachment result, and most of them clear
 * Download so the row leaves later download results. Every query filters on OrganizationId, and
 * the setters that take an entity reject one whose organization differs from the caller's. All
 * registration happens in the constructor.
 */
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ObjectProcessor;
using PriviNia.Partners.Sage300Cre.Models;
using PriviNia.Partners.Sage300Cre.Models.ApMessaging;
using PriviNia.Partners.Sage300Cre.Models.GlMessaging;
using PriviNia.Partners.Sage300Cre.Models.Timberline;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using System.Linq.Expressions;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;

namespace PriviNia.Partners.Sage300Cre
{
    [ObjectProcessor(Sage300Cre)]
    public class Sage300CreObjectProcessor : ObjectProcessor
    {
        public const string EmployeeDownload = "EmployeeDownload";
        public const string Sage300Cre = "Sage300Cre";
        public const string SetId = "SetId";
        public const string GetEmployeeAttachmentRecords = "GetEmployeeAttachmentRecords";
        public const string GetEmployeeAttachmentBytes = "GetEmployeeAttachmentBytes";
        public const string SetEmployeeAttachmentDownload = "SetEmployeeAttachmentDownload";

        /// <summary>
        /// Builds the endpoint name from the type name; for example, GlProcessBatch gives
        /// "SetGlProcessBatchXmlResponse".
        /// </summary>
        public static string GetXmlResponseEndpoint<T>() where T : IMessagingApiResponse
        {
            string type = typeof(T).Name;
            return $"Set{type}XmlResponse";
        }

        /// <summary>
        /// For example, ApInvoiceBatch gives "DownloadApInvoiceBatch", which is the name both
        /// include-based downloads register under.
        /// </summary>
        public static string GetDownloadEndpoint<TModel>()
        {
            string type = typeof(TModel).Name;
            return $"Download{type}";
        }
        
        /// <summary>
        /// Hides the base Context with a typed view; the cast holds because the constructor always
        /// passes a Sage300CreContext to the base.
        /// </summary>
        public new Sage300CreContext Context
        {
            get { return (Sage300CreContext)base.Context; }
        }

        public Sage300CreObjectProcessor() : base(new Sage300CreContext())
        {
            this.RegisterObjectProcessor<SetKeyParameters>(SetId, async (setKey, orgId) =>
            {
                // EntityTypeName picks the entity set, and ServiceDbId is its primary key for
                // Find.
                var entity = (Sage300CreBase)this.Context.Set(setKey.EntityTypeName).Find(setKey.ServiceDbId);

                if (entity.OrganizationId != orgId)
                    throw new InvalidOperationException(
                        "Can't update the given entity as it belongs to a different organization.");

                // Writing the same Id again is allowed, so a repeated call is harmless, but an
                // existing different Id is never overwritten.
                if (!String.IsNullOrEmpty(entity.Id) && entity.Id != setKey.Id)
                {
                    throw new InvalidOperationException("Can't update an object that has a KeyID already");
                }

                entity.Id = setKey.Id;
                entity.ModifiedUtc = DateTime.UtcNow;
                // Clearing Download drops the row from every download query here, since they all
                // filter on it.
                entity.Download = false;

                this.Context.Entry(entity).State = EntityState.Modified;
                await Context.SaveChangesAsync();

                return null;
            });

            RegisterObjectProcessor<PrEmployeeAttachment>(
                GetEmployeeAttachmentRecords, async (obj, organizationId) =>
                {
                    // Pending means flagged for download and not yet successful, so
                    // FileDownloadSuccess of null or false both qualify and failed files are
                    // offered again. The projection leaves out FileBytes; the bytes come from
                    // GetEmployeeAttachmentBytes by ServiceDbId.
                    var records = await Context.PrEmployeeAttachments
                        .Where(c => 
                        c.OrganizationId == organizationId
                        && c.Download
                        && c.FileDownloadSuccess != true)
                        .Select(x => new PrEmployeeAttachment()
                            {
                                EmployeeSdbId = x.EmployeeSdbId,
                                Employee = x.Employee,
                                ServiceDbId = x.ServiceDbId,
                                FileName = x.FileName,
                                EmployeeSageId = x.Employee.Id
                            })
                        .ToArrayAsync();

                    return records;
                }
            );

            RegisterObjectProcessor<SetEmployeeAttachmentDownloadParameters>(
                SetEmployeeAttachmentDownload, async (prms, organizationId) =>
                {
                    // SingleOrDefault throws if two rows match; when none match, nothing is saved
                    // and the handler still returns null.
                    var attachment = Context.PrEmployeeAttachments
                        .SingleOrDefault(c => c.OrganizationId == organizationId && prms.ServiceDbId == c.ServiceDbId);

                    if (attachment != null)
                    {
                        attachment.FileDownloadErrorMessage = prms.FileDownloadErrorMessage;
                        attachment.FileDownloadSuccess = prms.FileDownloadSuccess;
                        attachment.ModifiedUtc = DateTime.UtcNow;
                        // Download is cleared on failure as well, so a failed attachment is only
                        // listed again if Download is set once more.
                        attachment.Download = false;

                        Context.Entry(attachment).State = EntityState.Modified;
                        await Context.SaveChangesAsync();
                    }

                    return null;
                }
            );

            RegisterObjectProcessor<EmployeeAttachmentDownloadParameter>(
                GetEmployeeAttachmentBytes, async (prms, organizationId) =>
                {
                    var attachment = Context.PrEmployeeAttachments
                        .SingleOrDefault(x => x.OrganizationId == organizationId && x.ServiceDbId == prms.ServiceDbId);

                    // Returns null when no attachment of this organization has that ServiceDbId.
                    return attachment?.FileBytes;
                }
            );

            // Resolves to the single-argument RegisterDownload, so only employees that already
            // have a non-null Id are returned.
            this.RegisterDownload<PrmMasterEmployeeTm>(EmployeeDownload);
            // "TransactionList" is a string include path; the endpoint is registered as
            // "DownloadGlProcessBatch".
            this.RegisterDownloadWithInclude<GlProcessBatch>("TransactionList");
            this.RegisterXmlResponse<GlProcessBatch>();
            RegisterApInvoiceDownload();
            this.RegisterXmlResponse<ApInvoiceBatch>();

            this.RegisterObjectProcessor<ProcessCache>("SetUploadedFile", async (cache, orgId) =>
            {
                // A separate context is used here, so the added cache is tracked apart from the
                // shared Context.
                Sage300CreContext _context = new Sage300CreContext();

                if (cache.OrganizationId != orgId)
                    throw new InvalidOperationException(
                        "Can't update the given entity as it belongs to a different organization.");

                // Add inserts the cache as a new row; nothing checks whether it already exists.
                _context.ProcessCaches.Add(cache);

                await _context.SaveChangesAsync();

                return null;
            });

            // With one argument, C# picks the overload without optional parameters, so this also
            // goes through GetObjects.
            RegisterDownload<JcmMasterCommitmentTm>("GetJcmMasterCommitmentTms");

            RegisterObjectType<Invoice>();
            RegisterObjectType<Distribution>();

        }

        /// <summary>
        /// Registers a download that uses GetObjects as the handler.
        /// </summary>
        private void RegisterDownload<T>(string methodName) where T : Sage300CreBase
        {
            this.RegisterObjectProcessor<T>(methodName, GetObjects);
        }

        private void RegisterDownloadWithInclude<TModel>(string selector) where TModel : Sage300CreBase
        {
            var methodName = GetDownloadEndpoint<TModel>();

            RegisterObjectProcessor<TModel>(
                methodName, async (obj, organizationId) =>
                {
                    TModel[] objects = await Context.Set<TModel>()
                        .Include(selector)
                        .Where(c => c.OrganizationId == organizationId && c.Download)
                        .ToArrayAsync();

                    return objects;
                }
            );
        }

        private void RegisterApInvoiceDownload()
        {
            var methodName = GetDownloadEndpoint<ApInvoiceBatch>();

            RegisterObjectProcessor<ApInvoiceBatch>(
                methodName,
                async (obj, organizationId) =>
                {
                    // The nested Select include loads each batch's invoices and each invoice's
                    // distributions in the same query.
                    ApInvoiceBatch[] objects = await this.Context.Set<ApInvoiceBatch>()
                        .Include(b => b.InvoiceList.Select(il => il.DistributionList))
                        .Where(c => c.OrganizationId == organizationId && c.Download)
                        .ToArrayAsync();

                    return objects;
                }
            );
        }

        /// <summary>
        /// The handler copies only ResponseXml from the posted model onto the stored row of the
        /// same ServiceDbId and organization; Single throws if that row does not exist.
        /// </summary>
        public void RegisterXmlResponse<TMessagingModel>() where TMessagingModel : Sage300CreBase, IMessagingApiResponse
        {
            var methodName = GetXmlResponseEndpoint<TMessagingModel>();

            this.RegisterObjectProcessor<TMessagingModel>(methodName,
                async (xmlMessagingModel, orgId) =>
                {
                    if (xmlMessagingModel.OrganizationId != orgId)
                        throw new InvalidOperationException(
                            "Can't update the given entity as it belongs to a different organization.");

                    // The entity loaded by Single is tracked by this new context, so the
                    // ResponseXml assignment is saved without setting its state.
                    var _context = new Sage300CreContext();

                    _context.Set<TMessagingModel>()
                        .Single(pc => pc.ServiceDbId == xmlMessagingModel.ServiceDbId && pc.OrganizationId == orgId)
                        .ResponseXml = xmlMessagingModel.ResponseXml;

                    await _context.SaveChangesAsync();

                    return null;
                });
        }

        /// <summary>
        /// With allowUpdates false, only rows whose Id is null or empty are returned; with true,
        /// the Id is ignored.
        /// </summary>
        private void RegisterDownload<T>(string methodName, bool allowUpdates = true) where T : Sage300CreBase
        {
            RegisterObjectProcessor<T>(methodName,
                async (obj, organizationId) =>
                {
                    var objects = await this.Context.Set<T>()
                        .Where(c => c.OrganizationId == organizationId && c.Download && ( allowUpdates ? true : String.IsNullOrEmpty(c.Id)))
                        .ToArrayAsync();

                    return objects;
                });
        }

        /// <summary>
        /// c.Id != null still admits rows whose Id is an empty string.
        /// </summary>
        private async Task<object> GetObjects<T>(T obj, int organizationId) where T : Sage300CreBase
        {
            var objects = await this.Context.Set<T>()
                .Where(c => c.OrganizationId == organizationId && c.Download && c.Id != null)
                .ToArrayAsync();

            return objects;
        }
        
        /// <summary>
        /// Input for SetId: the entity set name, the row's primary key and the Id to store.
        /// </summary>
        public class SetKeyParameters
        {
            public int ServiceDbId { get; set; }
            public string Id { get; set; }
            public string EntityTypeName { get; set; }
        }

        /// <summary>
        /// Result of one attachment download, stored on the row with that ServiceDbId.
        /// </summary>
        public class SetEmployeeAttachmentDownloadParameters
        {
            public int ServiceDbId { get; set; }
            public bool FileDownloadSuccess { get; set; }
            public string FileDownloadErrorMessage { get; set; }
        }
        /// <summary>
        /// Carries a message and optionally the exception that caused it.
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
        /// Selects the attachment whose bytes GetEmployeeAttachmentBytes returns.
        /// </summary>
        public class EmployeeAttachmentDownloadParameter
        {
            public int ServiceDbId { get; set; }
        }
    }
}
