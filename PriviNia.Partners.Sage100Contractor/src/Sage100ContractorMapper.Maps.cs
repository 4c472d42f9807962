/*
 * Builds the single AutoMapper configuration that the partial class keeps in MapperConfiguration,
 * so every map exists before the class is first used. Maps going up set Id from a record, district
 * or account number, copy referenced numbers into __...RefId members and ignore every navigation
 * object. Maps going down mostly ignore Id so the model's key is never written into the row's own
 * Id. The order of registration does not matter, but a member renamed on either side only maps if
 * it is configured here.
 */
using System;
using System.Globalization;
using AutoMapper;
using PriviNia.Core.UniApiModels;
using PriviNia.Core.UniApiModels.TimeTracking;
using Db = PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using Helpers = PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;

namespace PriviNia.Partners.Sage100Contractor
{
    public static partial class Sage100ContractorMapper
    {
        /// <summary>
        /// The maps its callers use: company database rows to service database records (the stream
        /// uploader), service database records back to company database rows (the downloader) and
        /// daily payrolls to and from universal time entries. Members of the same name map by
        /// convention; a record's Id is the key that the upload processor and the download
        /// write-back look it up by (its record number, or its number for master data), and the
        /// __...RefId members carry the numbers of the records it refers to.
        /// </summary>
        static Sage100ContractorMapper()
        {
            // Assigned once in the static constructor. An exception while building it makes every
            // later use of the class throw TypeInitializationException.
            MapperConfiguration = new MapperConfiguration(cfg =>
            {
                // Status codes are stored as smallints in the company database.
                cfg.CreateMap<short, Models.SubcontractStatus>().ConvertUsing(s => (Models.SubcontractStatus)s);
                // The reverse conversion lets the downloader write a status back as its smallint.
                // A plain cast keeps the number, so 3 becomes the member valued 3 and returns as
                // 3, even if no named member has that value.
                cfg.CreateMap<Models.SubcontractStatus, short>().ConvertUsing(s => (short)s);
                // Purchase order statuses convert the same way as subcontract statuses, by casting
                // in both directions.
                cfg.CreateMap<short, Models.PurchaseOrderStatus>().ConvertUsing(s => (Models.PurchaseOrderStatus)s);
                cfg.CreateMap<Models.PurchaseOrderStatus, short>().ConvertUsing(s => (short)s);

                // Company database -> service database
                cfg.CreateMap<Db.Client, Models.Client>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum));
                // Master data sets both Id and ObjectRef from Recnum. A vendor row with Recnum 120
                // gets Id 120 and ObjectRef "120", so either member can find it.
                cfg.CreateMap<Db.Vendor, Models.Vendor>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum));
                // Employee numbers reach the ObjectRef lookup of Sage100EmployeeRepository through
                // this map.
                cfg.CreateMap<Db.Employee, Models.Employee>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum));
                // Equipment is keyed by its record number like the other master data.
                cfg.CreateMap<Db.Equipment, Models.Equipment>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum));
                // CostDivision is ignored so no Division object is built from the row. The
                // division link is left to CostDivisionRef.
                cfg.CreateMap<Db.CostCode, Models.CostCode>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.CostDivision, o => o.Ignore());
                // Client and TaxDistrict are ignored. ClientRef and SalesTaxDistrictRef, matched
                // by name, carry the numbers that are resolved to keys later.
                cfg.CreateMap<Db.Job, Models.Job>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.Client, o => o.Ignore())
                    .ForMember(m => m.TaxDistrict, o => o.Ignore());
                // Divisions are keyed by record number, the value a cost code's CostDivisionRef
                // refers to.
                cfg.CreateMap<Db.Division, Models.Division>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.Recnum))
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Recnum));
                // Cost types keep their own Id, matched by name, and copy it into ObjectRef as
                // well.
                cfg.CreateMap<Db.CostType, Models.CostType>()
                    .ForMember(m => m.ObjectRef, o => o.MapFrom(d => d.Id));
                // Tax districts take their district number as Id, the value that
                // Job.SalesTaxDistrictRef and the __TaxDistrictRefId members hold.
                cfg.CreateMap<Db.TaxDistrict, Models.TaxDistrict>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.DistrictNum));
                // Ledger accounts take their account number as Id, the value a line's AccountRef
                // or __AccountRefId holds.
                cfg.CreateMap<Db.LedgerAccount, Models.LedgerAccount>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.AccountNum));
                // Subaccounts are looked up as "account-subaccount", for example "4000-10".
                cfg.CreateMap<Db.LedgerSubaccount, Models.LedgerSubaccount>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.ControlAccount + "-" + d.RecordNumber));
                // These maps rely on member names alone. A destination member with no same-named
                // source keeps its default value unless the configuration is asserted valid.
                cfg.CreateMap<Db.LedgerSetupValues, Models.LedgerSetupValues>();
                cfg.CreateMap<Db.StateTax, Models.StateTax>();
                cfg.CreateMap<Db.TaxEntity, Models.TaxEntity>();
                cfg.CreateMap<Db.Part, Models.Part>();
                // Account ranges and dedicated accounts come from the database helpers rather than
                // table models, but map the same way.
                cfg.CreateMap<Helpers.AccountRange, Models.AccountRange>();
                cfg.CreateMap<Helpers.DedicatedAccount, Models.DedicatedAccount>();
                cfg.CreateMap<Db.PayGroup, Models.PayGroup>();
                cfg.CreateMap<Db.PayrollPosition, Models.PayrollPosition>();
                // Job is ignored, so a phase is linked to its job only through the members it
                // copies.
                cfg.CreateMap<Db.JobPhase, Models.JobPhase>()
                    .ForMember(m => m.Job, o => o.Ignore());
                // Rows of the singular JobCostCode type map into the plural JobCostCodes model.
                cfg.CreateMap<Db.JobCostCode, Models.JobCostCodes>()
                    .ForMember(m => m.Job, o => o.Ignore());
                // One row type feeds two models, so the same change order cost code row can be
                // loaded as a prime detail code or as a budget detail code. Both maps ignore Job.
                cfg.CreateMap<Db.ChangeOrderCostCode, Models.ChangeOrderPrimeDetailCostCode>()
                    .ForMember(m => m.Job, o => o.Ignore());
                cfg.CreateMap<Db.ChangeOrderCostCode, Models.ChangeOrderDetailCostCode>()
                    .ForMember(m => m.Job, o => o.Ignore());
                // Budgets and their line items map by name alone.
                cfg.CreateMap<Db.Budget, Models.Budget>();
                cfg.CreateMap<Db.BudgetLineItem, Models.BudgetLineItem>();

                // An AR invoice is keyed by its record number, which its lines name as their parent.
                cfg.CreateMap<Db.ArInvoice, Models.ArInvoice>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.__JobRefId, o => o.MapFrom(d => d.JobId))
                    .ForMember(m => m.Desc, o => o.MapFrom(d => d.Description))
                    .ForMember(m => m.Memo, o => o.MapFrom(d => d.Notes))
                    .ForMember(m => m.InvoiceType, o => o.MapFrom(d => d.Type))
                    .ForMember(m => m.InvoiceStatus, o => o.MapFrom(d => d.Status))
                    .ForMember(m => m.EntryDate, o => o.MapFrom(d => d.EnteredDate))
                    .ForMember(m => m.AccountingPeriod, o => o.MapFrom(d => d.Period))
                    .ForMember(m => m.PaidTotal, o => o.MapFrom(d => d.TotalPaid))
                    .ForMember(m => m.ArInvoiceLines, o => o.Ignore())
                    .ForMember(m => m.Job, o => o.Ignore())
                    .ForMember(m => m.TaxDistrict, o => o.Ignore());
                // The parent ref is the invoice's RecordNum, the same value the invoice map puts
                // in Id. Lines of invoice 500 therefore carry ParentArInvoiceRef "500". LineNum
                // becomes LineID, and the ledger columns become the *Ref members.
                cfg.CreateMap<Db.ArInvoiceLineItem, Models.ArInvoiceLine>()
                    .ForMember(m => m.ParentArInvoiceRef, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.LineID, o => o.MapFrom(d => d.LineNum))
                    .ForMember(m => m.Desc, o => o.MapFrom(d => d.Description))
                    .ForMember(m => m.UnitPrice, o => o.MapFrom(d => d.Price))
                    .ForMember(m => m.IsTaxable, o => o.MapFrom(d => d.Taxable))
                    .ForMember(m => m.AccountRef, o => o.MapFrom(d => d.LedgerAccount))
                    .ForMember(m => m.SubaccountRef, o => o.MapFrom(d => d.LedgerSubAccount))
                    .ForMember(m => m.CostCodeRef, o => o.MapFrom(d => d.CostCode))
                    .ForMember(m => m.ArInvoice, o => o.Ignore());
                // ArInvoice is ignored; a payment's invoice link is left to the members it copies
                // by name.
                cfg.CreateMap<Db.ArPayment, Models.ArPayment>()
                    .ForMember(m => m.ArInvoice, o => o.Ignore());

                // AP invoices are keyed by RecordNumber, a different column name from the AR
                // invoice's RecordNum. The vendor and job numbers go into __VendorRefId and
                // __JobRefId. Line items and attachments are left unset.
                cfg.CreateMap<Db.ApInvoice, Models.ApInvoice>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.RecordNumber))
                    .ForMember(m => m.__VendorRefId, o => o.MapFrom(d => d.VendorId))
                    .ForMember(m => m.__JobRefId, o => o.MapFrom(d => d.JobId))
                    .ForMember(m => m.Vendor, o => o.Ignore())
                    .ForMember(m => m.Job, o => o.Ignore())
                    .ForMember(m => m.ApInvoiceLineItems, o => o.Ignore())
                    .ForMember(m => m.Attachments, o => o.Ignore());
                // Cost code, cost type and parent invoice objects are ignored, and no parent ref
                // is configured for these lines.
                cfg.CreateMap<Db.ApInvoiceLineItem, Models.ApInvoiceLineItem>()
                    .ForMember(m => m.CostCode, o => o.Ignore())
                    .ForMember(m => m.CostType, o => o.Ignore())
                    .ForMember(m => m.ApInvoice, o => o.Ignore());

                // The phase key joins job and phase numbers with a hyphen: JobNumber 100 and
                // PhaseNumber 2 give "100-2". Vendor, job and tax district numbers go into their
                // __...RefId members, and all navigation objects are ignored.
                cfg.CreateMap<Db.Subcontract, Models.Subcontract>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.__VendorRefId, o => o.MapFrom(d => d.VendorNumber))
                    .ForMember(m => m.__JobRefId, o => o.MapFrom(d => d.JobNumber))
                    .ForMember(m => m.__JobPhaseRefId, o => o.MapFrom(d => d.JobNumber + "-" + d.PhaseNumber))
                    .ForMember(m => m.__TaxDistrictRefId, o => o.MapFrom(d => d.TaxDistrict))
                    .ForMember(m => m.Division, o => o.Ignore())
                    .ForMember(m => m.Vendor, o => o.Ignore())
                    .ForMember(m => m.Job, o => o.Ignore())
                    .ForMember(m => m.JobPhase, o => o.Ignore())
                    .ForMember(m => m.TaxDistrict, o => o.Ignore())
                    .ForMember(m => m.SubcontractLineItems, o => o.Ignore());
                // Each line names its subcontract through RecordNum, the value the subcontract map
                // puts in Id. Its cost code and cost type numbers go into __...RefId members.
                cfg.CreateMap<Db.SubcontractLineItem, Models.SubcontractLineItem>()
                    .ForMember(m => m.ParentSubcontractRef, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.__CostCodeRefId, o => o.MapFrom(d => d.CostCode))
                    .ForMember(m => m.__CostTypeRefId, o => o.MapFrom(d => d.CostType))
                    .ForMember(m => m.CostCode, o => o.Ignore())
                    .ForMember(m => m.CostType, o => o.Ignore())
                    .ForMember(m => m.Subcontract, o => o.Ignore());

                // Built like the subcontract map, with the same "job-phase" key, and adds the
                // equipment number in __EquipmentRefId.
                cfg.CreateMap<Db.PurchaseOrder, Models.PurchaseOrder>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.__VendorRefId, o => o.MapFrom(d => d.VendorNumber))
                    .ForMember(m => m.__JobRefId, o => o.MapFrom(d => d.JobNumber))
                    .ForMember(m => m.__JobPhaseRefId, o => o.MapFrom(d => d.JobNumber + "-" + d.PhaseNumber))
                    .ForMember(m => m.__EquipmentRefId, o => o.MapFrom(d => d.EquipmentNumber))
                    .ForMember(m => m.__TaxDistrictRefId, o => o.MapFrom(d => d.TaxDistrict))
                    .ForMember(m => m.Vendor, o => o.Ignore())
                    .ForMember(m => m.Job, o => o.Ignore())
                    .ForMember(m => m.JobPhase, o => o.Ignore())
                    .ForMember(m => m.Equipment, o => o.Ignore())
                    .ForMember(m => m.TaxDistrict, o => o.Ignore())
                    .ForMember(m => m.PurchaseOrderLineItems, o => o.Ignore());
                // Four reference numbers are copied into __...RefId members: cost code, cost type,
                // account and subaccount. The subaccount key is presumably in the
                // "account-subaccount" form used for subaccounts. Location and all other
                // navigation objects are ignored.
                cfg.CreateMap<Db.PurchaseOrderLineItem, Models.PurchaseOrderLineItem>()
                    .ForMember(m => m.ParentPurchaseOrderRef, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.__CostCodeRefId, o => o.MapFrom(d => d.CostCode))
                    .ForMember(m => m.__CostTypeRefId, o => o.MapFrom(d => d.CostType))
                    .ForMember(m => m.__AccountRefId, o => o.MapFrom(d => d.LedgerAccount))
                    .ForMember(m => m.__SubAccountRefId, o => o.MapFrom(d => d.LedgerSubAccount))
                    .ForMember(m => m.CostCode, o => o.Ignore())
                    .ForMember(m => m.CostType, o => o.Ignore())
                    .ForMember(m => m.LedgerAccount, o => o.Ignore())
                    .ForMember(m => m.LedgerSubaccount, o => o.Ignore())
                    .ForMember(m => m.Location, o => o.Ignore())
                    .ForMember(m => m.PurchaseOrder, o => o.Ignore());

                // Change orders are keyed by RecNum and name their job through the Job column. The
                // phase key joins the Job and Phase columns with a hyphen, as the subcontract map
                // does. Both detail lists are left unset.
                cfg.CreateMap<Db.ChangeOrder, Models.ChangeOrder>()
                    .ForMember(m => m.Id, o => o.MapFrom(d => d.RecNum))
                    .ForMember(m => m.__JobRefId, o => o.MapFrom(d => d.Job))
                    .ForMember(m => m.__JobPhaseRefId, o => o.MapFrom(d => d.Job + "-" + d.Phase))
                    .ForMember(m => m.JobObj, o => o.Ignore())
                    .ForMember(m => m.JobPhase, o => o.Ignore())
                    .ForMember(m => m.PrimeChangeDetails, o => o.Ignore())
                    .ForMember(m => m.BudgetAndSubChangeDetails, o => o.Ignore());
                // Prime details name their change order through RecordNum, which the upload
                // processor turns into SdbChangeOrderId.
                cfg.CreateMap<Db.PrimeChangeDetail, Models.PrimeChangeDetail>()
                    .ForMember(m => m.ParentChangeOrderRef, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.ChangeOrder, o => o.Ignore());
                // Budget and subcontract details carry the parent ref plus cost code and cost type
                // numbers. Every object-valued member is ignored.
                cfg.CreateMap<Db.BudgetAndSubChangeDetail, Models.BudgetAndSubChangeDetail>()
                    .ForMember(m => m.ParentChangeOrderRef, o => o.MapFrom(d => d.RecordNum))
                    .ForMember(m => m.__CostCodeRefId, o => o.MapFrom(d => d.CostCode))
                    .ForMember(m => m.__CostTypeRefId, o => o.MapFrom(d => d.CostType))
                    .ForMember(m => m.ChangeOrder, o => o.Ignore())
                    .ForMember(m => m.SubcontractObj, o => o.Ignore())
                    .ForMember(m => m.SubcontractLineObj, o => o.Ignore())
                    .ForMember(m => m.CostCodeObj, o => o.Ignore())
                    .ForMember(m => m.CostTypeObj, o => o.Ignore());

                // Service database -> company database (the downloader inserts or updates these)
                cfg.CreateMap<Models.Client, Db.Client>();
                // These master data maps going down configure no members, so only same-named
                // members are copied, and Id is not ignored as it is for the transaction records
                // below.
                cfg.CreateMap<Models.Vendor, Db.Vendor>();
                cfg.CreateMap<Models.Employee, Db.Employee>();
                cfg.CreateMap<Models.Equipment, Db.Equipment>();
                cfg.CreateMap<Models.CostCode, Db.CostCode>();
                cfg.CreateMap<Models.Job, Db.Job>();
                cfg.CreateMap<Models.Division, Db.Division>();
                // Id is ignored so the model's Id, which holds the record number, is never written
                // into the row's Id. The renamed columns mirror the up map.
                cfg.CreateMap<Models.ArInvoice, Db.ArInvoice>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.Description, o => o.MapFrom(m => m.Desc))
                    .ForMember(d => d.Notes, o => o.MapFrom(m => m.Memo))
                    .ForMember(d => d.Type, o => o.MapFrom(m => m.InvoiceType))
                    .ForMember(d => d.Status, o => o.MapFrom(m => m.InvoiceStatus))
                    .ForMember(d => d.EnteredDate, o => o.MapFrom(m => m.EntryDate))
                    .ForMember(d => d.Period, o => o.MapFrom(m => m.AccountingPeriod))
                    .ForMember(d => d.TotalPaid, o => o.MapFrom(m => m.PaidTotal));
                // Mirrors the up map for the renamed columns. ParentArInvoiceRef has no reverse
                // mapping here.
                cfg.CreateMap<Models.ArInvoiceLine, Db.ArInvoiceLineItem>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.LineNum, o => o.MapFrom(m => m.LineID))
                    .ForMember(d => d.Description, o => o.MapFrom(m => m.Desc))
                    .ForMember(d => d.Price, o => o.MapFrom(m => m.UnitPrice))
                    .ForMember(d => d.Taxable, o => o.MapFrom(m => m.IsTaxable))
                    .ForMember(d => d.LedgerAccount, o => o.MapFrom(m => m.AccountRef))
                    .ForMember(d => d.LedgerSubAccount, o => o.MapFrom(m => m.SubaccountRef))
                    .ForMember(d => d.CostCode, o => o.MapFrom(m => m.CostCodeRef));
                // Only Id is ignored; the other members match by name.
                cfg.CreateMap<Models.ApInvoice, Db.ApInvoice>()
                    .ForMember(d => d.Id, o => o.Ignore());
                // Id is ignored, along with the row's CostCode and CostType, which this map does
                // not fill.
                cfg.CreateMap<Models.ApInvoiceLineItem, Db.ApInvoiceLineItem>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.CostCode, o => o.Ignore())
                    .ForMember(d => d.CostType, o => o.Ignore());
                // Payments made out to vendors map only in this direction, with Id ignored.
                cfg.CreateMap<Models.ApPayment, Db.ApPayment>()
                    .ForMember(d => d.Id, o => o.Ignore());
                cfg.CreateMap<Models.ArPayment, Db.ArPayment>();
                // The row's SubcontractLines are built from the model's SubcontractLineItems
                // through the line map below, so lines go down with their subcontract.
                cfg.CreateMap<Models.Subcontract, Db.Subcontract>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.SubcontractLines, o => o.MapFrom(m => m.SubcontractLineItems));
                // The __CostCodeRefId and __CostTypeRefId numbers go back into the row's CostCode
                // and CostType columns, reversing the up map.
                cfg.CreateMap<Models.SubcontractLineItem, Db.SubcontractLineItem>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.CostCode, o => o.MapFrom(m => m.__CostCodeRefId))
                    .ForMember(d => d.CostType, o => o.MapFrom(m => m.__CostTypeRefId));
                // Like subcontracts, the row's PurchaseOrderLines are built from the model's line
                // items through the next map.
                cfg.CreateMap<Models.PurchaseOrder, Db.PurchaseOrder>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.PurchaseOrderLines, o => o.MapFrom(m => m.PurchaseOrderLineItems));
                // All four reference numbers go back into their columns: cost code, cost type,
                // ledger account and subaccount.
                cfg.CreateMap<Models.PurchaseOrderLineItem, Db.PurchaseOrderLineItem>()
                    .ForMember(d => d.Id, o => o.Ignore())
                    .ForMember(d => d.CostCode, o => o.MapFrom(m => m.__CostCodeRefId))
                    .ForMember(d => d.CostType, o => o.MapFrom(m => m.__CostTypeRefId))
                    .ForMember(d => d.LedgerAccount, o => o.MapFrom(m => m.__AccountRefId))
                    .ForMember(d => d.LedgerSubAccount, o => o.MapFrom(m => m.__SubAccountRefId));
                // Change orders and both detail types go down with only Id ignored.
                cfg.CreateMap<Models.ChangeOrder, Db.ChangeOrder>()
                    .ForMember(d => d.Id, o => o.Ignore());
                cfg.CreateMap<Models.PrimeChangeDetail, Db.PrimeChangeDetail>()
                    .ForMember(d => d.Id, o => o.Ignore());
                cfg.CreateMap<Models.BudgetAndSubChangeDetail, Db.BudgetAndSubChangeDetail>()
                    .ForMember(d => d.Id, o => o.Ignore());

                // Daily payrolls <-> universal time entries; the pay type is held as its number.
                cfg.CreateMap<TimeEntry, Models.DailyPayroll>()
                    .ForMember(m => m.EmployeeRef, o => o.MapFrom(t => t.Employee))
                    .ForMember(m => m.JobRef, o => o.MapFrom(t => t.Job))
                    .ForMember(m => m.CostCodeRef, o => o.MapFrom(t => t.CostCode))
                    .ForMember(m => m.PhaseRef, o => o.MapFrom(t => t.Phase))
                    .ForMember(m => m.DepartmentRef, o => o.MapFrom(t => t.Department))
                    .ForMember(m => m.ServiceOrderRef, o => o.MapFrom(t => t.ServiceOrder))
                    .ForMember(m => m.WorkDate, o => o.MapFrom(t => t.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)))
                    .ForMember(m => m.Duration, o => o.MapFrom(t => t.Hours))
                    .ForMember(m => m.PayType, o => o.MapFrom(t => ((int)t.PayType).ToString(CultureInfo.InvariantCulture)))
                    .ForMember(m => m.Desc, o => o.MapFrom(t => t.Notes));
                // Reading back parses WorkDate and PayType with the invariant culture. A null
                // gives the default date or pay type, but malformed text throws from
                // DateTime.Parse or int.Parse. SyncInfo is ignored because the daily payroll has
                // no source for it.
                cfg.CreateMap<Models.DailyPayroll, TimeEntrySingleGetResponse>()
                    .ForMember(t => t.Employee, o => o.MapFrom(m => m.EmployeeRef))
                    .ForMember(t => t.Job, o => o.MapFrom(m => m.JobRef))
                    .ForMember(t => t.CostCode, o => o.MapFrom(m => m.CostCodeRef))
                    .ForMember(t => t.Phase, o => o.MapFrom(m => m.PhaseRef))
                    .ForMember(t => t.Department, o => o.MapFrom(m => m.DepartmentRef))
                    .ForMember(t => t.ServiceOrder, o => o.MapFrom(m => m.ServiceOrderRef))
                    .ForMember(t => t.Date, o => o.MapFrom(m => m.WorkDate == null ? default(DateTime) : DateTime.Parse(m.WorkDate, CultureInfo.InvariantCulture)))
                    .ForMember(t => t.Hours, o => o.MapFrom(m => m.Duration))
                    .ForMember(t => t.PayType, o => o.MapFrom(m => m.PayType == null ? default(PayType) : (PayType)int.Parse(m.PayType, CultureInfo.InvariantCulture)))
                    .ForMember(t => t.Notes, o => o.MapFrom(m => m.Desc))
                    .ForMember(t => t.SyncInfo, o => o.Ignore());
            });
        }
    }
}
