/*
 * Gives callers one Entity Framework 6 DbSet property per entity type, covering invoices, time
 * cards, employees, jobs, equipment, work orders, general ledger entries and purchase orders, so
 * all of them are queried and saved through a single context. Both constructors pass the same
 * fixed database name to the shared base context. The second constructor also passes on whether
 * the base should use its encryption and decryption services.
 */
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.SeltaZa.Models;

namespace PriviNia.Partners.SeltaZa
{
    /// <summary>
    /// No mapping configuration is declared in this class. To expose another entity type, add a
    /// model class and a matching DbSet property.
    /// </summary>
    public class PelrodorSdbContext : ConnectorSdbContext
    {
        /// <summary>
        /// Passes only the database name, so the encryption and decryption choice is left to
        /// whatever the base constructor does by default. Callers that need to choose explicitly
        /// use the other overload.
        /// </summary>
        public PelrodorSdbContext()
            : base("DexterAndChaneySpectrumSdb")
        {
        }

        /// <summary>
        /// Uses the same database name as the parameterless constructor, so the two overloads
        /// differ only in the encryption flag. Changing the name in one but not the other would
        /// point the overloads at different databases.
        /// </summary>
        public PelrodorSdbContext(bool useEncryptionDecryptionServices)
            : base("DexterAndChaneySpectrumSdb", useEncryptionDecryptionServices)
        {
        }
        
        /// <summary>
        /// Every set is public, virtual and has a setter. When the base is an Entity Framework
        /// DbContext, such properties are filled in as the context is constructed, and being
        /// virtual lets tests substitute fake sets.
        /// </summary>
        public virtual System.Data.Entity.DbSet<ApInvoice> ApInvoices { get; set; }
        /// <summary>
        /// Invoice data is exposed as three separate sets: invoices, headers and details. A query
        /// against one loads nothing from the others unless it joins them or includes them.
        /// </summary>
        public virtual System.Data.Entity.DbSet<ApInvoiceHeader> ApInvoiceHeaders { get; set; }
        public virtual System.Data.Entity.DbSet<ApInvoiceDetail> ApInvoiceDetails { get; set; }
        public virtual System.Data.Entity.DbSet<CostType> CostTypes { get; set; }
        /// <summary>
        /// The property is spelled PretimeCards while its element type is PreTimeCard, so callers
        /// must use the property name exactly as written.
        /// </summary>
        public virtual System.Data.Entity.DbSet<PreTimeCard> PretimeCards { get; set; }
        public virtual System.Data.Entity.DbSet<PreTimeCardImport> PreTimeCardImports { get; set; }
        public virtual System.Data.Entity.DbSet<Employee> Employees { get; set; }
        public virtual System.Data.Entity.DbSet<EmployeeMC3> EmployeeMc3s { get; set; }
        public virtual System.Data.Entity.DbSet<EmployeeImage> EmployeeImages { get; set; }
        public virtual System.Data.Entity.DbSet<SupervisorEmployees> SupervisorEmployees { get; set; }
        public virtual System.Data.Entity.DbSet<Vendor> Vendors { get; set; }
        public virtual System.Data.Entity.DbSet<JobPhase> JobPhases { get; set; }
        public virtual System.Data.Entity.DbSet<Job> Jobs { get; set; }
        public virtual System.Data.Entity.DbSet<Equipment> Equipments { get; set; }
        /// <summary>
        /// Customer, Model, Category and Manufacturer have singular names but each holds many rows.
        /// For example, context.Customer.Where(...) can return any number of records.
        /// </summary>
        public virtual System.Data.Entity.DbSet<Customer> Customer { get; set; }
        public virtual System.Data.Entity.DbSet<Model> Model { get; set; }
        public virtual System.Data.Entity.DbSet<Category> Category { get; set; }
        public virtual System.Data.Entity.DbSet<Manufacturer> Manufacturer { get; set; }
        
        public virtual System.Data.Entity.DbSet<EquipmentRevenueTransaction> EquipmentRevenueTransactions { get; set; }
        public virtual System.Data.Entity.DbSet<JobCostTransaction> JobCostTransactions { get; set; }
        public virtual System.Data.Entity.DbSet<JobRequisition> JobRequisitions { get; set; }
        public virtual System.Data.Entity.DbSet<ScaleTicket> ScaleTickets { get; set; }
        public virtual System.Data.Entity.DbSet<PrDepartment> PrDepartments { get; set; }
        public virtual System.Data.Entity.DbSet<GlDepartment> GlDepartments { get; set; }
        public virtual System.Data.Entity.DbSet<GlAccountMaster> GlAccountMasters { get; set; }
        /// <summary>
        /// Ledger transactions are reached through GeneralLedgerTransactions, not through a name
        /// built from the GLTrans type.
        /// </summary>
        public virtual System.Data.Entity.DbSet<GLTrans> GeneralLedgerTransactions { get; set; }
        public virtual System.Data.Entity.DbSet<WorkOrderGlDepartment> WorkOrderGlDepartments { get; set; }
        public virtual System.Data.Entity.DbSet<WorkOrder> WorkOrders { get; set; }
        public virtual System.Data.Entity.DbSet<WorkOrderAddress> WorkOrderAddresses { get; set; }
        public virtual System.Data.Entity.DbSet<PaControlFile> PaControlFiles { get; set; }
        public virtual System.Data.Entity.DbSet<CrContact> CrContacts { get; set; }
        public virtual System.Data.Entity.DbSet<PaAddress> PaAddresses { get; set; }
        public virtual System.Data.Entity.DbSet<PaPhone> PaPhones { get; set; }
        public virtual System.Data.Entity.DbSet<PaContact> PaContacts { get; set; }
        public virtual System.Data.Entity.DbSet<CostCenter> CostCenters { get; set; }
        public virtual System.Data.Entity.DbSet<Union> Unions { get; set; }
        public virtual System.Data.Entity.DbSet<WageClass> WageClasses { get; set; }
        public virtual System.Data.Entity.DbSet<Location> Locations { get; set; }
        public virtual System.Data.Entity.DbSet<EquipmentType> EquipmentTypes { get; set; }
        public virtual System.Data.Entity.DbSet<EquipmentCostCategory> EquipmentCostCategories { get; set; }
        public virtual System.Data.Entity.DbSet<ServiceContract> ServiceContracts { get; set; }
        public virtual System.Data.Entity.DbSet<WorkOrderNote> WorkOrderNotes { get; set; }
        public virtual System.Data.Entity.DbSet<WoSitesUserDefinedFields> WoSitesUserDefinedFields { get; set; }
        public virtual System.Data.Entity.DbSet<EmployeeOnBoard> EmployeeOnBoards { get; set; }
        public virtual System.Data.Entity.DbSet<PayCycleCalendar> PayCycleCalendar { get; set; }
        public virtual System.Data.Entity.DbSet<PrEmpUserDefinedFields> PrEmpUserDefinedFields { get; set; }
        public virtual System.Data.Entity.DbSet<EmployeeLastEntries> EmployeeLastEntries { get; set; }
        public virtual System.Data.Entity.DbSet<CheckHistory> CheckHistory { get; set; }
        public virtual System.Data.Entity.DbSet<CompanyInformation> CompanyInformation { get; set; }
        public virtual System.Data.Entity.DbSet<PoHeader> PoHeaders { get; set; }
        public virtual System.Data.Entity.DbSet<PoDetail> PoDetails { get; set; }
        public virtual System.Data.Entity.DbSet<PackingListHeader> PackingListHeaders { get; set; }
        public virtual System.Data.Entity.DbSet<PackingListDetail> PackingListDetails { get; set; }
        public virtual System.Data.Entity.DbSet<PoReceivingHistory> PoReceivingHistory { get; set; }
        public virtual System.Data.Entity.DbSet<DeletedItemRecord> DeletedItemRecords { get; set; }
        public virtual System.Data.Entity.DbSet<PoReceivingHeader> PoReceivingHeaders { get; set; }
        /// <summary>
        /// Receiving data is split into history, header and detail sets. Changes made to several of
        /// them through one context instance are committed together by a single SaveChanges call on
        /// that instance.
        /// </summary>
        public virtual System.Data.Entity.DbSet<PoReceivingDetail> PoReceivingDetails { get; set; }
    }
}
