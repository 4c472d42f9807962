/*
 * Registers named handlers with the object-processor base, each taking a deserialized payload and
 * the caller's organization id and sharing one PelrodorSdbContext. Download handlers return that
 * organization's rows whose Download flag is set, can be limited to rows with no Code yet, and can
 * clear the flag as they read. Write-back handlers store an uploaded cache record, copy onboarding
 * results, record an image document id, and assign Codes to one row or many rows by primary key.
 * Each write handler checks or filters by organization id, and each one that updates an existing
 * row clears Download so the row leaves later download results.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using EntityFramework.Extensions;
using System.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ObjectProcessor;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa
{
    [ObjectProcessor("SeltaZa")]
    public class SeltaZaObjectProcessor : ObjectProcessor
    {
        /// <summary>
        /// Operation names passed as the method name to the registration calls in the constructor.
        /// </summary>
        public const string EmployeeUpload = "EmployeeUpload";
        public const string EmployeeDownload = "EmployeeDownload";
        public const string VendorUpload = "VendorUpload";
        public const string VendorDownload = "VendorDownload";
        public const string JobUpload = "JobUpload";
        public const string JobDownload = "JobDownload";
        public const string CustomerUpload = "CustomerUpload";
        public const string CustomerDownload = "CustomerDownload";
        public const string PhaseUpload = "PhaseUpload";
        public const string PhaseDownload = "PhaseDownload";
        public const string EquipmentUpload = "EquipmentUpload";
        public const string EquipmentDownload = "EquipmentDownload";
        public const string JobCostDownload = "JobCostDownload";
        public const string EquipmentRevenueDownload = "EquipmentRevenueDownload";
        public const string GLTransDownload = "GLTransDownload";
        public const string JobPhaseDownload = "JobPhaseDownload";
        public const string WorkOrderAddressDownload = "WorkOrderAddressDownload";
        public const string WoSitesUdfDownload = "WoSitesUdfDownload";
        public const string PaContactDownload = "PaContactDownload";
        public const string PaAddressDownload = "PaAddressDownload";
        public const string CrContactDownload = "CrContactDownload";
        public const string PaPhoneDownload = "PaPhoneDownload";
        public const string ServiceContractsDownload = "ServiceContractsDownload";
        public const string WorkOrdersDownload = "WorkOrdersDownload";
        public const string WorkOrderNotesDownload = "WorkOrderNotesDownload";
        public const string EmployeeOnboardDownload = "EmployeeOnboardDownload";
        public const string EmployeeImageDownload = "EmployeeImageDownload";
        public const string SetEmployeeDownloadFields = "SetEmployeeDownloadFields";
        public const string SetEmployeeImageDownloadFields = "SetEmployeeImageDownloadFields";

        /// <summary>
        /// Further download names, used in the constructor the same way as the constants above.
        /// </summary>
        public static string ApInvoiceHeaderDownload = "ApInvoiceHeaderDownload";
        public static string ApInvoiceDetailDownload = "ApInvoiceDetailDownload";
        public static string PreTimeCardDownload = "PreTimeCardDownload";
        public static string ScaleTicketDownload = "ScaleTicketDownload";
        public const string SeltaZa = "SeltaZa";

        /// <summary>
        /// Hides the base property with a typed view; the cast relies on the PelrodorSdbContext
        /// instance handed to the base constructor below.
        /// </summary>
        public new PelrodorSdbContext Context
        {
            get { return (PelrodorSdbContext)base.Context; }
        }

        /// <summary>
        /// All handlers are registered once per processor instance and all work through the same
        /// context instance.
        /// </summary>
        public SeltaZaObjectProcessor() : base(new PelrodorSdbContext())
        {
            // With allowUpdates true, every flagged row is returned, including rows that already
            // hold a Code; markAsDownloaded false leaves the flag set until a SetKey or SetKeys
            // call clears it, so a row keeps being returned until then.
            RegisterDownload<PreTimeCard>(PreTimeCardDownload, true, false);
            RegisterDownload<ApInvoiceHeader>(ApInvoiceHeaderDownload, true, false);
            RegisterDownload<ApInvoiceDetail>(ApInvoiceDetailDownload, true, false);
            RegisterDownload<JobCostTransaction>(JobCostDownload, true, false);
            RegisterDownload<EquipmentRevenueTransaction>(EquipmentRevenueDownload, true, false);
            // The one download with allowUpdates false and markAsDownloaded true: it returns only
            // flagged rows without a Code and clears their flag during the same call, so each such
            // ticket is returned by one call only.
            RegisterDownload<ScaleTicket>(ScaleTicketDownload, false, true);
            RegisterDownload<GLTrans>(GLTransDownload, true, false);
            RegisterDownload<Customer>(CustomerDownload, true, false);
            RegisterDownload<WorkOrderAddress>(WorkOrderAddressDownload, true, false);
            RegisterDownload<WoSitesUserDefinedFields>(WoSitesUdfDownload, true, false);
            RegisterDownload<WorkOrder>(WorkOrdersDownload, true, false);
            RegisterDownload<ServiceContract>(ServiceContractsDownload, true, false);
            // These three types go through the other helper because their base type is
            // SeltaZaBaseWithoutCompanyCode, which the RegisterDownload constraint does not
            // accept.
            RegisterDownloadWithNullCompanyCode<PaContact>(PaContactDownload, true, false);
            RegisterDownload<CrContact>(CrContactDownload, true, false);
            RegisterDownload<WorkOrderNote>(WorkOrderNotesDownload, true, false);
            RegisterDownloadWithNullCompanyCode<PaPhone>(PaPhoneDownload, true, false);
            RegisterDownloadWithNullCompanyCode<PaAddress>(PaAddressDownload, true, false);
            RegisterDownload<Employee>(EmployeeDownload, true, false);
            RegisterDownload<EmployeeOnBoard>(EmployeeOnboardDownload, true, false);
            RegisterDownload<EmployeeImage>(EmployeeImageDownload, true, false); ;

            RegisterObjectProcessor<ProcessCache>("SetUploadedFile", async (cache, orgId) =>
            {
                // The organization check runs before the Add, so a mismatched cache is never
                // tracked and nothing is saved.
                if (cache.OrganizationId != orgId)
                {
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");
                }
                Context.ProcessCaches.Add(cache);
                await Context.SaveChangesAsync();
                return null;
            });

            // Looks up the onboarding row by organization and ServiceDbId; SingleOrDefault throws
            // if more than one row matches, and when none matches the handler saves nothing and
            // still returns null.
            RegisterObjectProcessor<EmployeeParameters>(SetEmployeeDownloadFields, async (employeeOnBoard, orgId) =>
            {
                var empOnBoard = Context.EmployeeOnBoards.SingleOrDefault(x => x.OrganizationId == orgId && x.ServiceDbId == employeeOnBoard.ServiceDbId);
                if (empOnBoard != null)
                {
                    empOnBoard.AddEmp_ReqStatus = employeeOnBoard.AddEmp_ReqStatus;
                    empOnBoard.PurposedEmployeeCode = employeeOnBoard.PurposedEmployeeCode;
                    empOnBoard.ResponseAddEmp_ReqMessage = employeeOnBoard.ResponseAddEmp_ReqMessage;
                    empOnBoard.UpdateEmp_PersonalStatus = employeeOnBoard.UpdateEmp_PersonalStatus;
                    empOnBoard.ResponseUpdateEmp_PersonalMessage = employeeOnBoard.ResponseUpdateEmp_PersonalMessage;
                    empOnBoard.UpdateEmp_PR_TaxStatus = employeeOnBoard.UpdateEmp_PR_TaxStatus;
                    empOnBoard.ResponseUpdateEmp_PR_TaxMessage = employeeOnBoard.ResponseUpdateEmp_PR_TaxMessage;
                    empOnBoard.UpdateEmp_ReqStatus = employeeOnBoard.UpdateEmp_ReqStatus;
                    empOnBoard.ResponseUpdateEmp_ReqMessage = employeeOnBoard.ResponseUpdateEmp_ReqMessage;
                    empOnBoard.ModifiedUtc = DateTime.UtcNow;
                    // Clearing the flag drops the row from EmployeeOnboardDownload results, whose
                    // query keeps only rows with Download set.
                    empOnBoard.Download = false;
                    // Setting the state to Modified marks every property as changed, so the update
                    // writes all columns of the row, not only the ones assigned above.
                    Context.Entry(empOnBoard).State = EntityState.Modified;
                    await Context.SaveChangesAsync();
                }
                return null;
            });

            // Reuses SetKeyParameters but stores Code as the image's DocumentId rather than in a
            // Code field; EntityTypeName is not read here.
            RegisterObjectProcessor<SetKeyParameters>(SetEmployeeImageDownloadFields, async (setKeyParameters, orgId) =>
            {
                var obj = Context.EmployeeImages.SingleOrDefault(x => x.OrganizationId == orgId && x.ServiceDbId == setKeyParameters.ServiceDbId);
                if (obj != null)
                {
                    obj.DocumentId = setKeyParameters.Code;
                    obj.ModifiedUtc = DateTime.UtcNow;
                    obj.Download = false;
                    Context.Entry(obj).State = EntityState.Modified;
                    await Context.SaveChangesAsync();
                }
                return null;
            });
            
            // Looks up the set named by EntityTypeName and the row with primary key ServiceDbId,
            // then applies the Code after organization and existing-key checks; every failure is
            // thrown rather than returned.
            RegisterObjectProcessor<SetKeyParameters>("SetKey", async (setKey, orgId) =>
            {
                var entityTypeName = setKey.EntityTypeName;
                var set = Context.Set(entityTypeName);
                if (set == null)
                {
                    throw new InvalidOperationException("Specified type " + entityTypeName + " does not correspond to a DbSet.");
                }
                var serviceDbId = setKey.ServiceDbId;
                // The cast expects the found entity to implement ISpectrumBase; an entity type
                // that does not fails here with an invalid cast.
                var obj = (ISpectrumBase)set.Find(serviceDbId);
                if (obj == null)
                {
                    throw new InvalidOperationException(string.Format("Specified type {0} has no object with PK ID {1}", entityTypeName, serviceDbId));
                }
                if (obj.OrganizationId != orgId)
                {
                    throw new InvalidOperationException("Can't update the given entity as it belongs to a different organization.");
                }
                // A row that already holds a non-blank Code only accepts the same Code again:
                // stored "A100" with request "A100" passes and just clears Download, while request
                // "B200" throws.
                if (!string.IsNullOrWhiteSpace(obj.Code) && obj.Code != setKey.Code)
                {
                    throw new InvalidOperationException("Can't update an object that has a KeyID already");
                }
                // An empty Code leaves the stored Code as it is, yet the row is still marked as no
                // longer pending.
                if (setKey.Code.Length > 0)
                {
                    obj.Code = setKey.Code;
                }
                obj.ModifiedUtc = DateTime.UtcNow;
                obj.Download = false;
                Context.Entry(obj).State = EntityState.Modified;
                await Context.SaveChangesAsync();
                return null;
            });

            // Batch form of SetKey: each pair is checked on its own, failures are collected
            // instead of thrown, and all accepted pairs are written in one save at the end. With
            // three pairs where one id is unknown, the result holds one failure entry and the
            // other two rows are updated.
            RegisterObjectProcessor<MultipleSetKeyParameters>("SetKeys", async (setKeys, orgId) =>
            {
                var failedResponse = new List<MultipleSetKeyResponse>();
                var entityTypeName = setKeys.EntityTypeName;
                var set = Context.Set(entityTypeName);
                if (set == null)
                {
                    throw new InvalidOperationException("Specified type " + entityTypeName + " does not correspond to a DbSet.");
                }

                // A null or empty dictionary returns the empty failure list without touching the
                // database.
                if (setKeys.ServiceDatabaseKeyIdPairs == null || !setKeys.ServiceDatabaseKeyIdPairs.Any())
                    return failedResponse;

                // Each pair maps a primary key to the Code to assign; the checks below mirror
                // SetKey but add an entry and skip to the next pair instead of stopping.
                foreach (var pair in setKeys.ServiceDatabaseKeyIdPairs)
                {
                    var serviceDbId = pair.Key;
                    var code = pair.Value;
                    var obj = (SeltaZaBase)set.Find(serviceDbId);
                    if (obj == null)
                    {
                        failedResponse.Add(new MultipleSetKeyResponse
                        {
                            Message = string.Format("Specified type {0} has no object with PK ID {1}", entityTypeName, serviceDbId),
                            ServiceDbId = serviceDbId,
                            Success = false
                        });
                        continue;
                    }
                    if (obj.OrganizationId != orgId)
                    {
                        failedResponse.Add(new MultipleSetKeyResponse
                        {
                            Message = "Can't update the given entity as it belongs to a different organization.",
                            ServiceDbId = serviceDbId,
                            Success = false
                        });
                        continue;
                    }
                    if (!string.IsNullOrWhiteSpace(obj.Code) && obj.Code != code)
                    {
                        failedResponse.Add(new MultipleSetKeyResponse
                        {
                            Message = "Can't update an object that has a KeyID already.",
                            ServiceDbId = serviceDbId,
                            Success = false
                        });
                        continue;
                    }
                    if (code.Length > 0)
                    {
                        obj.Code = code;
                    }
                    obj.ModifiedUtc = DateTime.UtcNow;
                    obj.Download = false;
                    Context.Entry(obj).State = EntityState.Modified;
                }
                // One save covers every accepted pair; an exception from it is not turned into
                // per-pair entries and reaches the caller instead of the failure list.
                await Context.SaveChangesAsync();
                // Only failures are returned, so an empty list means every pair was applied.
                return failedResponse;
            });
        }

        /// <summary>
        /// Builds a download handler for T: it filters the set to the caller's organization and
        /// flagged rows, reads them, optionally clears their flag, and returns the array. With
        /// allowUpdates false a flagged row with Code "X" is left out, while a flagged row with a
        /// null or empty Code is included.
        /// </summary>
        private void RegisterDownload<T>(string methodName, bool allowUpdates = true, bool markAsDownloaded = false) where T : SeltaZaBase, new()
        {
            RegisterObjectProcessor<T>(methodName, async (obj, organizationId) =>
            {
                var collection = Context.Set<T>()
                    .Where(c => c.OrganizationId == organizationId);
                // The filters are composed on the IQueryable, so they run in the database query
                // rather than in memory.
                if (!allowUpdates)
                {
                    collection = collection.Where(c => string.IsNullOrEmpty(c.Code) && c.Download);
                }
                else
                {
                    collection = collection.Where(c => c.Download);
                }
                // Rows are read into memory first, so the caller gets exactly the pending set that
                // was read, and only those rows have their flag cleared.
                var array = await collection.ToArrayAsync();
                if (markAsDownloaded)
                {
                    // The rows read above are tracked, so only they are cleared and saved. A record
                    // flagged after the read stays pending for a later call.
                    foreach (var item in array)
                    {
                        item.Download = false;
                        item.ModifiedUtc = DateTime.UtcNow;
                    }
                    await Context.SaveChangesAsync();
                }
                return array;
            });
        }
 
        /// <summary>
        /// Same behavior as RegisterDownload, for types deriving from
        /// SeltaZaBaseWithoutCompanyCode.
        /// </summary>
        private void RegisterDownloadWithNullCompanyCode<T>(string methodName, bool allowUpdates = true, bool markAsDownloaded = false) where T : SeltaZaBaseWithoutCompanyCode, new()
        {
            RegisterObjectProcessor<T>(methodName, async (obj, organizationId) =>
            {
                var collection = Context.Set<T>()
                    .Where(c => c.OrganizationId == organizationId);
                if (!allowUpdates)
                {
                    collection = collection.Where(c => string.IsNullOrEmpty(c.Code) && c.Download);
                }
                else
                {
                    collection = collection.Where(c => c.Download);
                }
                // ToArrayAsync loads and tracks these instances, so the flag changes below are
                // made on the same objects that SaveChangesAsync writes.
                var array = await collection.ToArrayAsync();
                if (markAsDownloaded)
                {
                    foreach (var item in array)
                    {
                        item.Download = false;
                        item.ModifiedUtc = DateTime.UtcNow;
                    }
                    await Context.SaveChangesAsync();
                }
                return array;
            });
        }



        /// <summary>
        /// Payload for SetEmployeeDownloadFields: ServiceDbId selects the onboarding row and every
        /// other property is copied onto it unchanged.
        /// </summary>
        public class EmployeeParameters
        {
            public int ServiceDbId { get; set; }
            public string PurposedEmployeeCode { get; set; }
            public bool AddEmp_ReqStatus { get; set; }
            public string ResponseAddEmp_ReqMessage { get; set; }
            public bool UpdateEmp_PersonalStatus { get; set; }
            public string ResponseUpdateEmp_PersonalMessage { get; set; }
            public bool UpdateEmp_PR_TaxStatus { get; set; }
            public string ResponseUpdateEmp_PR_TaxMessage { get; set; }
            public bool UpdateEmp_ReqStatus { get; set; }
            public string ResponseUpdateEmp_ReqMessage { get; set; }
        }

        /// <summary>
        /// Shared by SetKey, which reads all three properties, and SetEmployeeImageDownloadFields,
        /// which reads only ServiceDbId and Code.
        /// </summary>
        public class SetKeyParameters
        {
            public int ServiceDbId { get; set; }
            public string Code { get; set; }
            public string EntityTypeName { get; set; }
        }

        /// <summary>
        /// Keys are primary keys and values are the Codes to assign; because dictionary keys are
        /// unique, each row is addressed at most once per call.
        /// </summary>
        public class MultipleSetKeyParameters
        {
            public string EntityTypeName { get; set; }
            public Dictionary<int, string> ServiceDatabaseKeyIdPairs { get; set; }
        }

        /// <summary>
        /// SetKeys creates these entries only for failed pairs, so Success is false in every entry
        /// it returns.
        /// </summary>
        public class MultipleSetKeyResponse
        {
            public int ServiceDbId { get; set; }
            public bool Success { get; set; }
            public string Message { get; set; }
        }

        public class UploadException : Exception
        {
            public UploadException(string message) : base(message) { }
            public UploadException(string message, Exception innerException) : base(message, innerException) { }
        }
    }
}
