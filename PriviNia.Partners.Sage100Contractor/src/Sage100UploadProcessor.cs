/*
 * Uploads Sage 100 Contractor records through the shared upload runner, then links the stored rows
 * to one another by their service database ids. RunAsync first runs the base processor.
 * BeforeUpsertAsync overrides the base hook that receives a target type and the objects about to
 * be upserted: it loads the organization's stored parent rows from a fresh
 * Sage100ContractorContext into lookup tables and copies each parent's ServiceDbId into the
 * object's foreign-key fields. After the upload, RunUpdateQueries runs six SQL UPDATEs that fill
 * child line rows whose parent key is still null, using table names read from Entity Framework
 * mapping metadata by GetTableName. Source type names resolve by reflection to model classes in
 * this assembly, and each class serves as both source and target.
 */
namespace PriviNia.Partners.Sage100Contractor
{
    using System;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;
    using Core.ApiClient;
    using Core.ApiSystemModels;
    using Core.Plugins.ServiceRunner;
    using Core.ServiceDatabase;
    using Processors.ServiceRunners.Upload;
    using Sage100Contractor.ConfigModels;
    using Sage100Contractor.Models;
    using GnetLogger;

    /// <summary>
    /// Registers the runner under a display name together with its config type, and binds the
    /// generic base to Sage100ContractorUploadProcessorConfig.
    /// </summary>
    [ServiceRunner("Sage100Contractor Upload Processor", typeof (Sage100ContractorUploadProcessorConfig))]
    public class Sage100UploadProcessor : UploadProcessorServiceRunner<Sage100ContractorUploadProcessorConfig>
    {
        /// <summary>
        /// MEF calls this constructor and fills each parameter from the export with the matching
        /// contract name. The base receives the Sage mapper and a new Sage100ContractorContext, so
        /// this class adds no state of its own.
        /// </summary>
        [ImportingConstructor]
        public Sage100UploadProcessor(
            [Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,
            [Import("jobId")] Guid jobId) :
            base(serviceConfiguration, apiCommunicator, Sage100ContractorMapper.GetMapper(), jobId, new Sage100ContractorContext())
        {
        }

        /// <summary>
        /// The upload must finish before the update queries run. They only link child rows whose
        /// parent key is still null, so rows written by this run get linked in the same job.
        /// </summary>
        public override async Task RunAsync()
        {
            await RunProcessor();
            RunUpdateQueries(Log, OrganizationId);
        }

        /// <summary>
        /// Delegates to the static form so that code without an instance can resolve types the same
        /// way.
        /// </summary>
        public override SourceTargetTypePair GetSourceTargetTypePair(string sourceTypeName)
        {
            return GetSourceTargetTypePairStatic(sourceTypeName);
        }

        /// <summary>
        /// Builds the full model class name from the short name and requires exactly one type in
        /// this assembly to carry it. For example, "Job" becomes
        /// "PriviNia.Partners.Sage100Contractor.Models.Job". The found class is returned as both
        /// source and target, so the mapper works type-to-itself.
        /// </summary>
        public static SourceTargetTypePair GetSourceTargetTypePairStatic(string sourceTypeName)
        {
            var asm = GetSage100ContractorAssembly();
            var types = asm.GetTypes().ToList();
            var inputType = $"PriviNia.Partners.Sage100Contractor.Models.{sourceTypeName}";

            // The query is lazy and is enumerated again by Single and, on failure, by Count, so
            // the count in the message is taken over the same filter.
            var sourceClassQuery = types.Where(t => t.FullName == inputType && t.FullName.Contains("Models"));
            Type sourceClass;
            try
            {
                // Single throws when there are zero matches and also when there are two or more,
                // so an unknown name and a duplicated name land in the same catch.
                sourceClass = sourceClassQuery.Single();
            }
            catch (Exception ex)
            {
                // The rethrown message lists every type name in the assembly and keeps the
                // original exception as the inner one, which makes a misspelled source type
                // visible in the log.
                var cnt = sourceClassQuery.Count();
                throw new Exception(
                    $"Found {cnt} matches, where there should be exactly one, for '{inputType}' in [{string.Join(", ", types.Select(t => t.FullName))}]",
                    ex);
            }

            return new SourceTargetTypePair(sourceClass, sourceClass);
        }

        /// <summary>
        /// Runs the six link queries one after another on one new context, logging each SQL text at
        /// debug level before it runs. Each query touches a different child table, so their
        /// relative order has no effect on the result. An exception from any statement stops the
        /// rest from running.
        /// </summary>
        public static void RunUpdateQueries(ILogger logger, int orgId)
        {
            var context = new Sage100ContractorContext();
            var arupdateQuery = GetArInvoiceUpdateQuery(orgId);
            logger.Debug(arupdateQuery);
            context.Database.ExecuteSqlCommand(arupdateQuery);

            var apupdateQuery = GetApInvoiceUpdateQuery(orgId);
            logger.Debug(apupdateQuery);
            context.Database.ExecuteSqlCommand(apupdateQuery);

            var sbupdateQuery = GetSubcontractUpdateQuery(orgId);
            logger.Debug(sbupdateQuery);
            context.Database.ExecuteSqlCommand(sbupdateQuery);

            var poupdateQuery = GetPurchaseOrderUpdateQuery(orgId);
            logger.Debug(poupdateQuery);
            context.Database.ExecuteSqlCommand(poupdateQuery);

            var copdupdateQuery = GetChangeOrderPrimeDetailUpdateQuery(orgId);
            logger.Debug(copdupdateQuery);
            context.Database.ExecuteSqlCommand(copdupdateQuery);

            var cobscdupdateQuery = GetChangeOrderBudgetAndSubChangeDetailQuery(orgId);
            logger.Debug(cobscdupdateQuery);
            context.Database.ExecuteSqlCommand(cobscdupdateQuery);
        }

        #region GetUpdateQueries
        /// <summary>
        /// Model types are looked up in the assembly that holds this class, so every model has to
        /// be compiled into this project to be found.
        /// </summary>
        public static global::System.Reflection.Assembly GetSage100ContractorAssembly()
        {
            return typeof(Sage100UploadProcessor).Assembly;
        }

        /// <summary>
        /// Builds an UPDATE that copies the parent invoice's ServiceDbId into ArInvoice_Id on
        /// invoice lines. It joins on the line's ParentArInvoiceRef against the parent's ObjectID,
        /// or against Id when ObjectID is null, and on the organization. Only lines of orgId whose
        /// key is still null are touched, so running it again changes nothing already linked. For
        /// example, a parent with ObjectID null and Id '42' matches a line whose ParentArInvoiceRef
        /// is '42'.
        /// </summary>
        public static string GetArInvoiceUpdateQuery(int orgId)
        {
            // A new context is built only to read mapping metadata for the table names. The SQL
            // names the Sage100ContractorSdb database directly with the default schema (..),
            // whatever database this context points to.
            var context = new Sage100ContractorContext();
            var parentTable = GetTableName(typeof(ArInvoice), context);
            var childTable = GetTableName(typeof(ArInvoiceLine), context);
            return
            $@"
                update [Sage100ContractorSdb]..[{childTable}]
                    set [{childTable}].[{nameof(ArInvoiceLine.ArInvoice_Id)}] = [{parentTable}].[{nameof(ArInvoice.ServiceDbId)}]
                from [Sage100ContractorSdb]..[{childTable}]
                inner join [Sage100ContractorSdb]..[{parentTable}]
                    on 
                        [{childTable}].[{nameof(ArInvoiceLine.ParentArInvoiceRef)}] = coalesce([{parentTable}].[{nameof(ArInvoice.ObjectID)}], [{parentTable}].[{nameof(ArInvoice.Id)}])
                        and
                        [{childTable}].[{nameof(ArInvoiceLine.OrganizationId)}] = [{parentTable}].[{nameof(ArInvoice.OrganizationId)}]
				where [{childTable}].[{nameof(ArInvoiceLine.ArInvoice_Id)}] is null
				and [{childTable}].[{nameof(ArInvoiceLine.OrganizationId)}] = {orgId}
            ";
        }
        /// <summary>
        /// Same pattern as the AR query, but it joins lines to invoices on RecordNum = RecordNumber
        /// with no coalesce fallback. It fills ApInvoice_ServiceDbId only where that column is
        /// still null for orgId.
        /// </summary>
        public static string GetApInvoiceUpdateQuery(int orgId)
        {
            var context = new Sage100ContractorContext();
            var parentTable = GetTableName(typeof(ApInvoice), context);
            var childTable = GetTableName(typeof(ApInvoiceLineItem), context);
            return
            $@"
                update [Sage100ContractorSdb]..[{childTable}]
                    set [{childTable}].[{nameof(ApInvoiceLineItem.ApInvoice_ServiceDbId)}] = [{parentTable}].[{nameof(ApInvoice.ServiceDbId)}]
                from [Sage100ContractorSdb]..[{childTable}]
                inner join [Sage100ContractorSdb]..[{parentTable}]
                    on 
                        [{childTable}].[{nameof(ApInvoiceLineItem.RecordNum)}] = [{parentTable}].[{nameof(ApInvoice.RecordNumber)}]
                        and
                        [{childTable}].[{nameof(ApInvoiceLineItem.OrganizationId)}] = [{parentTable}].[{nameof(ApInvoice.OrganizationId)}]
				where [{childTable}].[{nameof(ApInvoiceLineItem.ApInvoice_ServiceDbId)}] is null
				and [{childTable}].[{nameof(ApInvoiceLineItem.OrganizationId)}] = {orgId}
            ";
        }

        /// <summary>
        /// Links subcontract line items to their subcontract by ParentSubcontractRef against
        /// ObjectID, or Id when ObjectID is null. nameof yields only the final identifier, so the
        /// ArInvoice.ServiceDbId reference emits the column name ServiceDbId of the subcontract
        /// table.
        /// </summary>
        public static string GetSubcontractUpdateQuery(int orgId)
        {
            var context = new Sage100ContractorContext();
            var parentTable = GetTableName(typeof(Subcontract), context);
            var childTable = GetTableName(typeof(SubcontractLineItem), context);
            return
            $@"
                update [Sage100ContractorSdb]..[{childTable}]
                    set [{childTable}].[{nameof(SubcontractLineItem.SubcontractSdbId)}] = [{parentTable}].[{nameof(ArInvoice.ServiceDbId)}]
                from [Sage100ContractorSdb]..[{childTable}]
                inner join [Sage100ContractorSdb]..[{parentTable}]
                    on 
                        [{childTable}].[{nameof(SubcontractLineItem.ParentSubcontractRef)}] = coalesce([{parentTable}].[{nameof(Subcontract.ObjectID)}], [{parentTable}].[{nameof(Subcontract.Id)}])
                        and
                        [{childTable}].[{nameof(SubcontractLineItem.OrganizationId)}] = [{parentTable}].[{nameof(Subcontract.OrganizationId)}]
				where [{childTable}].[{nameof(SubcontractLineItem.SubcontractSdbId)}] is null
				and [{childTable}].[{nameof(SubcontractLineItem.OrganizationId)}] = {orgId}
            ";
        }
        /// <summary>
        /// Links purchase order line items to their order through ParentPurchaseOrderRef, matched
        /// against ObjectID with Id as fallback. It fills PurchaseOrderSdbId for orgId rows where
        /// that column is still null.
        /// </summary>
        public static string GetPurchaseOrderUpdateQuery(int orgId)
        {
            var context = new Sage100ContractorContext();
            var parentTable = GetTableName(typeof(PurchaseOrder), context);
            var childTable = GetTableName(typeof(PurchaseOrderLineItem), context);
            return
            $@"
                update [Sage100ContractorSdb]..[{childTable}]
                    set [{childTable}].[{nameof(PurchaseOrderLineItem.PurchaseOrderSdbId)}] = [{parentTable}].[{nameof(PurchaseOrder.ServiceDbId)}]
                from [Sage100ContractorSdb]..[{childTable}]
                inner join [Sage100ContractorSdb]..[{parentTable}]
                    on 
                        [{childTable}].[{nameof(PurchaseOrderLineItem.ParentPurchaseOrderRef)}] = coalesce([{parentTable}].[{nameof(PurchaseOrder.ObjectID)}], [{parentTable}].[{nameof(PurchaseOrder.Id)}])
                        and
                        [{childTable}].[{nameof(PurchaseOrderLineItem.OrganizationId)}] = [{parentTable}].[{nameof(PurchaseOrder.OrganizationId)}]
				where [{childTable}].[{nameof(PurchaseOrderLineItem.PurchaseOrderSdbId)}] is null
				and [{childTable}].[{nameof(PurchaseOrderLineItem.OrganizationId)}] = {orgId}
            ";
        }

        /// <summary>
        /// Links prime change details to their change order. Here the join uses ChangeOrder.Id
        /// alone, so a detail whose reference holds an ObjectID value stays unlinked.
        /// </summary>
        public static string GetChangeOrderPrimeDetailUpdateQuery(int orgId)
        {
            var context = new Sage100ContractorContext();
            var parentTable = GetTableName(typeof(ChangeOrder), context);
            var childTable = GetTableName(typeof(PrimeChangeDetail), context);
            return
            $@"
                update [Sage100ContractorSdb]..[{childTable}]
                    set [{childTable}].[{nameof(PrimeChangeDetail.SdbChangeOrderId)}] = [{parentTable}].[{nameof(ChangeOrder.ServiceDbId)}]
                from [Sage100ContractorSdb]..[{childTable}]
                inner join [Sage100ContractorSdb]..[{parentTable}]
                    on 
                        [{childTable}].[{nameof(PrimeChangeDetail.ParentChangeOrderRef)}] = [{parentTable}].[{nameof(ChangeOrder.Id)}]
                        and
                        [{childTable}].[{nameof(PrimeChangeDetail.OrganizationId)}] = [{parentTable}].[{nameof(ChangeOrder.OrganizationId)}]
				where [{childTable}].[{nameof(PrimeChangeDetail.SdbChangeOrderId)}] is null
				and [{childTable}].[{nameof(PrimeChangeDetail.OrganizationId)}] = {orgId}
            ";
        }

        /// <summary>
        /// Same join as the prime detail query, applied to budget and subcontract change details.
        /// Both child tables point at the same ChangeOrder parent table.
        /// </summary>
        public static string GetChangeOrderBudgetAndSubChangeDetailQuery(int orgId)
        {
            var context = new Sage100ContractorContext();
            var parentTable = GetTableName(typeof(ChangeOrder), context);
            var childTable = GetTableName(typeof(BudgetAndSubChangeDetail), context);
            return
            $@"
                update [Sage100ContractorSdb]..[{childTable}]
                    set [{childTable}].[{nameof(BudgetAndSubChangeDetail.SdbChangeOrderId)}] = [{parentTable}].[{nameof(ChangeOrder.ServiceDbId)}]
                from [Sage100ContractorSdb]..[{childTable}]
                inner join [Sage100ContractorSdb]..[{parentTable}]
                    on 
                        [{childTable}].[{nameof(BudgetAndSubChangeDetail.ParentChangeOrderRef)}] = [{parentTable}].[{nameof(ChangeOrder.Id)}]
                        and
                        [{childTable}].[{nameof(BudgetAndSubChangeDetail.OrganizationId)}] = [{parentTable}].[{nameof(ChangeOrder.OrganizationId)}]
				where [{childTable}].[{nameof(BudgetAndSubChangeDetail.SdbChangeOrderId)}] is null
				and [{childTable}].[{nameof(BudgetAndSubChangeDetail.OrganizationId)}] = {orgId}
            ";
        }
        #endregion

        /// <summary>
        /// Reads the store table name for a CLR entity type from EF6 metadata in three steps. It
        /// finds the object-space entity type for the CLR type, the conceptual entity set with the
        /// same element type name, and that set's mapping fragment to the store. Every Single
        /// requires exactly one match, so a type mapped to several tables or fragments, or a
        /// context with several containers, throws InvalidOperationException.
        /// </summary>
        public static string GetTableName(Type type, global::System.Data.Entity.DbContext context)
        {
            var metadata = ((global::System.Data.Entity.Infrastructure.IObjectContextAdapter) context).ObjectContext.MetadataWorkspace;
            // The cast to ObjectItemCollection exposes GetClrType, which ties each object-space
            // entity type back to its .NET type.
            var objectItemCollection = ((global::System.Data.Entity.Core.Metadata.Edm.ObjectItemCollection) (metadata.GetItemCollection(global::System.Data.Entity.Core.Metadata.Edm.DataSpace.OSpace)));

            var entityType = metadata
                    .GetItems<global::System.Data.Entity.Core.Metadata.Edm.EntityType>(global::System.Data.Entity.Core.Metadata.Edm.DataSpace.OSpace)
                    .Single(e => objectItemCollection.GetClrType(e) == type);

            var entitySet = metadata
                    .GetItems<global::System.Data.Entity.Core.Metadata.Edm.EntityContainer>(global::System.Data.Entity.Core.Metadata.Edm.DataSpace.CSpace)
                    .Single()
                    .EntitySets
                    .Single(s => s.ElementType.Name == entityType.Name);

            var mappingFragment = 
                metadata.GetItems<global::System.Data.Entity.Core.Mapping.EntityContainerMapping>(global::System.Data.Entity.Core.Metadata.Edm.DataSpace.CSSpace)
                .Single()
                .EntitySetMappings
                .Single(s => s.EntitySet == entitySet)
                .EntityTypeMappings.Single()
                .Fragments.Single();

            var table = mappingFragment.StoreEntitySet;
            // The Table metadata property holds null when no explicit table name is set, and the
            // store entity set's own name is used then.
            return (string) table.MetadataProperties["Table"].Value ?? table.Name;
        }

        /// <summary>
        /// Fills service-database foreign keys on the objects about to be upserted, choosing work
        /// by target type. Each branch builds lookups from rows already stored for this
        /// OrganizationId, so parents must be uploaded before their children for links to resolve.
        /// ToDictionary throws on duplicate keys, so two stored parents of one organization with
        /// the same Id make the whole batch fail.
        /// </summary>
        protected override Task BeforeUpsertAsync(Type sourceType, Type targetType, object[] objectsToUpsert)
        {
            // These four types only need their job's ServiceDbId, which the helper methods at the
            // end resolve by matching job ObjectRef.
            if (targetType == typeof(JobCostCodes)) ProcessJobCostCodes(objectsToUpsert);
            if (targetType == typeof(ChangeOrderDetailCostCode)) ProcessChangeOrderDetailCostCodes(objectsToUpsert);
            if (targetType == typeof(ChangeOrderPrimeDetailCostCode)) ProcessChangeOrderPrimeDetailCostCodes(objectsToUpsert);
            if (targetType == typeof(JobPhase)) ProcessJobPhases(objectsToUpsert);
            if (targetType == typeof(ApInvoice))
            {
                var context = new Sage100ContractorContext();
                // Rows with a null Id are excluded because a dictionary cannot hold a null key.
                var vendorDict = context.Vendors.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j=>j.Id, j=>j.ServiceDbId);
                var jobDict = context.Jobs.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                // When the organization has no stored vendors the loop is skipped, and VendorSdbId
                // keeps whatever the mapper set.
                if (vendorDict.Count > 0)
                {
                    foreach (ApInvoice apinv in objectsToUpsert)
                    {
                        try
                        {
                            // A null or unknown vendor ref throws inside the try and is swallowed,
                            // leaving VendorSdbId unchanged for that invoice only.
                            apinv.VendorSdbId = vendorDict[apinv.__VendorRefId];
                        }
                        catch (Exception ex)
                        { }
                    }
                }

                if (jobDict.Count > 0)
                {
                    foreach (ApInvoice apinv in objectsToUpsert)
                    {
                        if(apinv.__JobRefId != null)
                        {
                            // Unlike the vendor loop, this lookup has no try. A non-null job ref
                            // missing from the dictionary throws KeyNotFoundException out of the
                            // hook, while stored jobs exist.
                            apinv.JobSdbId = jobDict[apinv.__JobRefId];
                        }
                    }
                }
            }

            if (targetType == typeof(Job))
            {
                var context = new Sage100ContractorContext();
                var clientDict = context.Clients.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                // Tax districts are keyed by DistrictNum as text, so a job's SalesTaxDistrictRef
                // of "7" matches the district with number 7.
                var taxDistrictDict = context.TaxDistricts.Where(j => j.OrganizationId == OrganizationId && j.DistrictNum != null)
                    .ToDictionary(j=>j.DistrictNum.ToString(), j=>j.ServiceDbId);

                if (clientDict.Count > 0 || taxDistrictDict.Count > 0)
                {
                    foreach (Job job in objectsToUpsert)
                    {
                        // Both lookups check ContainsKey first, so an unknown client or district
                        // leaves that field unchanged instead of throwing.
                        if (job.ClientRef != null && clientDict.Count > 0 && clientDict.ContainsKey(job.ClientRef))
                        {
                            job.ClientRef_ServiceId = clientDict[job.ClientRef];
                        }
                        if (job.SalesTaxDistrictRef != null && taxDistrictDict.Count>0 && taxDistrictDict.ContainsKey(job.SalesTaxDistrictRef))
                        {
                            job.SalesTaxDistrictRef_ServiceId = taxDistrictDict[job.SalesTaxDistrictRef];
                        }
                    }
                }
            }

            if (targetType == typeof(Client))
            {
                var context = new Sage100ContractorContext();
                var salespersonDict = context.Employees.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                if (salespersonDict.Count > 0)
                {
                    foreach (Client client in objectsToUpsert)
                    {
                        if (client.SalespersonRef != null)
                        {
                            // There is no ContainsKey guard here. A non-null salesperson ref that
                            // matches no employee Id for this organization throws
                            // KeyNotFoundException.
                            client.SalespersonRef_ServiceId = salespersonDict[client.SalespersonRef];
                        }
                    }
                }
            }

            if (targetType == typeof(ArPayment))
            {
                var context = new Sage100ContractorContext();
                var invoiceDict = context.ARInvoices.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                if (invoiceDict.Count > 0)
                {
                    foreach (ArPayment payment in objectsToUpsert)
                    {
                        if (payment.ArInvoiceRecNum != null)
                        {
                            // The payment's numeric record number is turned into text to match the
                            // invoice Id key. RecNum 1005 looks up Id "1005", and a missing key
                            // throws.
                            payment.ArInvoiceSdbId = invoiceDict[payment.ArInvoiceRecNum.ToString()];
                        }
                    }
                }
            }

            if (targetType == typeof(CostCode))
            {
                var context = new Sage100ContractorContext();
                var divDict = context.Divisions.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                if (divDict.Count > 0)
                {
                    foreach (CostCode cc in objectsToUpsert)
                    {
                        if (cc.CostDivisionRef != null)
                        {
                            // An unknown non-null division ref throws here, because this lookup
                            // has no try or ContainsKey check.
                            cc.CostDivisionRef_ServiceId = divDict[cc.CostDivisionRef];
                        }
                    }
                }
            }

            if (targetType == typeof(ArInvoice))
            {
                var context = new Sage100ContractorContext();
                // Jobs are loaded into a list because each invoice needs both the job's
                // ServiceDbId and its SalesTaxDistrictRef_ServiceId.
                var jobs = context.Jobs.Where(j => j.OrganizationId == OrganizationId && j.Id != null).Include(j => j.TaxDistrict).ToList();
                var jobDict = jobs.ToDictionary(j => j.Id, j => j.ServiceDbId);

                if (jobDict.Count > 0)
                {
                    foreach (ArInvoice arInv in objectsToUpsert)
                    {
                        // An invoice with a null or unknown job ref is skipped and keeps its job
                        // and tax district as the mapper left them.
                        if (arInv.__JobRefId == null || !jobDict.ContainsKey(arInv.__JobRefId)) continue;
                        var jobSdbId = jobDict[arInv.__JobRefId];
                        arInv.JobSdbId = jobSdbId;
                        // Rereads the job list by ServiceDbId to copy the job's resolved tax
                        // district. This relies on Job rows having been upserted earlier with
                        // SalesTaxDistrictRef_ServiceId filled by the Job branch above.
                        arInv.TaxDistrictSdbId = jobs.Where(j => j.ServiceDbId == jobSdbId).Select(j => j.SalesTaxDistrictRef_ServiceId).FirstOrDefault();
                    }
                }
            }

            if (targetType == typeof(Subcontract))
            {
                var context = new Sage100ContractorContext();
                var vendorDict = context.Vendors.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                var jobDict = context.Jobs.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                // Phases are keyed as "JobId-Number". Job 12 phase 3 gives "12-3", so
                // __JobPhaseRefId must carry that same combined form to match.
                var phaseDict = context.JobPhases.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => $"{j.JobId}-{j.Number}", j => j.ServiceDbId);
                var taxDict = context.TaxDistricts.Where(t => t.OrganizationId == OrganizationId && t.Id != null).ToDictionary(t => t.Id, t => t.ServiceDbId);

                if (vendorDict.Count > 0)
                {
                    foreach (Subcontract subcontract in objectsToUpsert)
                    {
                        try
                        {
                            subcontract.VendorSdbId = vendorDict[subcontract.__VendorRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (jobDict.Count > 0)
                {
                    foreach (Subcontract subcontract in objectsToUpsert)
                    {
                        if (subcontract.__JobRefId != null)
                        {
                            // This job lookup is unguarded, so a non-null unknown job ref throws.
                            // The phase and tax lookups below swallow misses instead.
                            subcontract.JobSdbId = jobDict[subcontract.__JobRefId];
                        }
                    }
                }

                if (phaseDict.Count > 0)
                {
                    foreach (Subcontract subcontract in objectsToUpsert)
                    {
                        if (subcontract.__JobPhaseRefId != null)
                        {
                            try
                            {
                                subcontract.JobPhaseSdbId = phaseDict[subcontract.__JobPhaseRefId];
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }

                if (taxDict.Count > 0)
                {
                    // Casting objectsToUpsert to Subcontract[] requires the runtime array type to
                    // be Subcontract[]. An object[] holding Subcontract items would throw
                    // InvalidCastException, unlike the per-element casts in the foreach loops
                    // above.
                    foreach (var subcontract in ((Subcontract[]) objectsToUpsert).Where(s => s.__TaxDistrictRefId != null))
                    {
                        try
                        {
                            subcontract.TaxDistrictSdbId = taxDict[subcontract.__TaxDistrictRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }

            if (targetType == typeof(SubcontractLineItem))
            {
                var context = new Sage100ContractorContext();
                // Cost codes and cost types are looked up independently. Each assignment swallows
                // a missing key, so a line can end up with one id filled and the other not.
                var costCodeDic = context.CostCodes.Where(c => c.OrganizationId == OrganizationId && c.Id != null).ToDictionary(c => c.Id, c => c.ServiceDbId);
                var costTypeDic = context.CostTypes.Where(c => c.OrganizationId == OrganizationId && c.Id != null).ToDictionary(c => c.Id, c => c.ServiceDbId);

                if (costCodeDic.Any())
                {
                    // Only lines with a non-null cost code ref are visited, and the try skips refs
                    // that match no stored cost code.
                    foreach (var subcontractLineItem in ((SubcontractLineItem[]) objectsToUpsert).Where(p => p.__CostCodeRefId != null))
                    {
                        try
                        {
                            subcontractLineItem.CostCodeSdbId = costCodeDic[subcontractLineItem.__CostCodeRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (costTypeDic.Any())
                {
                    foreach (var subcontractLineItem in ((SubcontractLineItem[]) objectsToUpsert).Where(p => p.__CostTypeRefId != null))
                    {
                        try
                        {
                            subcontractLineItem.CostTypeSdbId = costTypeDic[subcontractLineItem.__CostTypeRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }

            // Five lookups are built up front, one query each, before any object is touched. An
            // empty table skips its whole loop.
            if (targetType == typeof(PurchaseOrder))
            {
                var context = new Sage100ContractorContext();
                var vendorDict = context.Vendors.Where(v => v.OrganizationId == OrganizationId && v.Id != null).ToDictionary(v => v.Id, v => v.ServiceDbId);
                var jobDict = context.Jobs.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => j.Id, j => j.ServiceDbId);
                var phaseDict = context.JobPhases.Where(j => j.OrganizationId == OrganizationId && j.Id != null).ToDictionary(j => $"{j.JobId}-{j.Number}", j => j.ServiceDbId);
                var equipmentDict = context.Equipments.Where(e => e.OrganizationId == OrganizationId && e.Id != null).ToDictionary(e => e.Id, e => e.ServiceDbId);
                var taxDict = context.TaxDistricts.Where(t => t.OrganizationId == OrganizationId && t.Id != null).ToDictionary(t => t.Id, t => t.ServiceDbId);

                if (vendorDict.Count > 0)
                {
                    foreach (PurchaseOrder purchaseOrder in objectsToUpsert)
                    {
                        try
                        {
                            // A null vendor ref raises ArgumentNullException on the indexer and an
                            // unknown one KeyNotFoundException. Both are caught, and VendorSdbId
                            // stays as mapped.
                            purchaseOrder.VendorSdbId = vendorDict[purchaseOrder.__VendorRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (jobDict.Count > 0)
                {
                    foreach (PurchaseOrder purchaseOrder in objectsToUpsert)
                    {
                        if (purchaseOrder.__JobRefId != null)
                        {
                            try
                            {
                                purchaseOrder.JobSdbId = jobDict[purchaseOrder.__JobRefId];
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }

                if (phaseDict.Count > 0)
                {
                    foreach (PurchaseOrder purchaseOrder in objectsToUpsert)
                    {
                        if (purchaseOrder.__JobPhaseRefId != null)
                        {
                            try
                            {
                                // The phase key format is the same "JobId-Number" as in the
                                // Subcontract branch.
                                purchaseOrder.JobPhaseSdbId = phaseDict[purchaseOrder.__JobPhaseRefId];
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }

                if (equipmentDict.Count > 0)
                {
                    // The array cast needs the batch to be a real PurchaseOrder[], and only orders
                    // with an equipment ref are visited.
                    foreach (var purchaseOrder in ((PurchaseOrder[]) objectsToUpsert).Where(p => p.__EquipmentRefId != null))
                    {
                        try
                        {
                            purchaseOrder.EquipmentSdbId = equipmentDict[purchaseOrder.__EquipmentRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (taxDict.Count > 0)
                {
                    foreach (var purchaseOrder in ((PurchaseOrder[]) objectsToUpsert).Where(p => p.__TaxDistrictRefId != null))
                    {
                        try
                        {
                            purchaseOrder.TaxDistrictSdbId = taxDict[purchaseOrder.__TaxDistrictRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }

            if (targetType == typeof(PurchaseOrderLineItem))
            {
                var context = new Sage100ContractorContext();
                var costCodeDic = context.CostCodes.Where(c => c.OrganizationId == OrganizationId && c.Id != null).ToDictionary(c => c.Id, c => c.ServiceDbId);
                var costTypeDic = context.CostTypes.Where(c => c.OrganizationId == OrganizationId && c.Id != null).ToDictionary(c => c.Id, c => c.ServiceDbId);
                // Ledger accounts and subaccounts are each keyed by their stored Id. The
                // subaccount lookup below combines the line's two refs to build its key.
                var accountDic = context.LedgerAccounts.Where(a => a.OrganizationId == OrganizationId && a.Id != null).ToDictionary(a => a.Id, a => a.ServiceDbId);
                var subAccountDic = context.LedgerSubaccounts.Where(s => s.OrganizationId == OrganizationId && s.Id != null).ToDictionary(s => s.Id, s => s.ServiceDbId);

                if (costCodeDic.Any())
                {
                    foreach (var purchaseOrderLineItem in ((PurchaseOrderLineItem[]) objectsToUpsert).Where(p => p.__CostCodeRefId != null))
                    {
                        try
                        {
                            purchaseOrderLineItem.CostCodeSdbId = costCodeDic[purchaseOrderLineItem.__CostCodeRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (costTypeDic.Any())
                {
                    foreach (var purchaseOrderLineItem in ((PurchaseOrderLineItem[]) objectsToUpsert).Where(p => p.__CostTypeRefId != null))
                    {
                        try
                        {
                            purchaseOrderLineItem.CostTypeSdbId = costTypeDic[purchaseOrderLineItem.__CostTypeRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (accountDic.Any())
                {
                    foreach (var purchaseOrderLineItem in ((PurchaseOrderLineItem[]) objectsToUpsert).Where(p => p.__AccountRefId != null))
                    {
                        try
                        {
                            purchaseOrderLineItem.LedgerAccountSdbId = accountDic[purchaseOrderLineItem.__AccountRefId];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                if (subAccountDic.Any())
                {
                    foreach (var purchaseOrderLineItem in ((PurchaseOrderLineItem[]) objectsToUpsert).Where(p => p.__SubAccountRefId != null))
                    {
                        try
                        {
                            // The key joins account and subaccount refs, so account "4000" and
                            // subaccount "10" look up "4000-10". It only hits when the stored
                            // subaccount Id has that combined form, and a miss leaves
                            // LedgerSubaccountSdbId unchanged.
                            var qualified = $"{purchaseOrderLineItem.__AccountRefId}-{purchaseOrderLineItem.__SubAccountRefId}";
                            purchaseOrderLineItem.LedgerSubaccountSdbId = subAccountDic[qualified];
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }

            // All work above is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Loads every job of the organization into an array, then for each phase takes the first
        /// job whose ObjectRef equals the phase's JobId as text. When nothing matches, the ?. gives
        /// null and Job_ServiceDbId is cleared. The search is linear per phase, so cost grows with
        /// phases times jobs.
        /// </summary>
        private void ProcessJobPhases(object[] objectsToUpsert)
        {
            var jobsDict =
                new Sage100ContractorContext().Jobs.Where(j => j.OrganizationId == OrganizationId)
                    .ToArray();

            foreach (var phase in ((JobPhase[]) objectsToUpsert))
            {
                phase.Job_ServiceDbId = jobsDict
                    .FirstOrDefault(j => j.ObjectRef == phase.JobId.ToString())?.ServiceDbId;
            }
        }
        
        /// <summary>
        /// Same job resolution as for phases, applied to job cost code rows. The array cast
        /// requires the batch to be a JobCostCodes[].
        /// </summary>
        private void ProcessJobCostCodes(object[] objectsToUpsert)
        {
            var jobsDict =
                new Sage100ContractorContext().Jobs.Where(j => j.OrganizationId == OrganizationId)
                    .ToArray();

            foreach (var jobCostCode in ((JobCostCodes[]) objectsToUpsert))
            {
                jobCostCode.Job_ServiceDbId = jobsDict
                    .FirstOrDefault(j => j.ObjectRef == jobCostCode.JobId.ToString())?.ServiceDbId;
            }
        }
        
        /// <summary>
        /// Resolves the job of each change order detail cost code by ObjectRef. An unmatched JobId
        /// sets Job_ServiceDbId to null.
        /// </summary>
        private void ProcessChangeOrderDetailCostCodes(object[] objectsToUpsert)
        {
            var jobsDict =
                new Sage100ContractorContext().Jobs.Where(j => j.OrganizationId == OrganizationId)
                    .ToArray();

            foreach (var jobCostCode in ((ChangeOrderDetailCostCode[]) objectsToUpsert))
            {
                jobCostCode.Job_ServiceDbId = jobsDict
                    .FirstOrDefault(j => j.ObjectRef == jobCostCode.JobId.ToString())?.ServiceDbId;
            }
        }

        /// <summary>
        /// Same resolution for prime change detail cost codes. It queries the jobs again with its
        /// own new context instead of sharing one with the other helpers.
        /// </summary>
        private void ProcessChangeOrderPrimeDetailCostCodes(object[] objectsToUpsert)
        {
            var jobsDict =
                new Sage100ContractorContext().Jobs.Where(j => j.OrganizationId == OrganizationId)
                    .ToArray();

            foreach (var jobCostCode in ((ChangeOrderPrimeDetailCostCode[]) objectsToUpsert))
            {
                jobCostCode.Job_ServiceDbId = jobsDict
                    .FirstOrDefault(j => j.ObjectRef == jobCostCode.JobId.ToString())?.ServiceDbId;
            }
        }
    }
}
