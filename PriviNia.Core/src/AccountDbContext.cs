/*
 * Entity Framework 6 context mapping identity users and roles, connectivity and integration setup,
 * scheduler job logs, and conformed business records such as invoices, projects, vendors and
 * payments to database tables. The alias block binds each short entity name to exactly one model
 * namespace (conformed models, API system models, scheduler types or ASP.NET Identity), so the
 * DbSet declarations below stay short and cannot pick up a same-named type from another namespace.
 * OnModelCreating supplies the keys the Identity join types need here, fixes a few table names and
 * schemas, and turns off cascade delete on the listed relationships. Callers create the context
 * with the default connection name or their own, then query or save through the DbSet properties.
 */
using System.Data.Entity;
using Address = PriviNia.Core.ConformedDbModels.Address;
using ApInvoiceLine = PriviNia.Core.ConformedDbModels.ApInvoiceLine;
using ApInvoice = PriviNia.Core.ConformedDbModels.ApInvoice;
using ArInvoiceLine = PriviNia.Core.ConformedDbModels.ArInvoiceLine;
using ArInvoice = PriviNia.Core.ConformedDbModels.ArInvoice;
using ApplicationRole = PriviNia.Core.ApiSystemModels.ApplicationRole;
using ApplicationUser = PriviNia.Core.ApiSystemModels.ApplicationUser;
using Attachment = PriviNia.Core.ConformedDbModels.Attachment;
using AuditSavedMappingConfiguration = PriviNia.Core.ApiSystemModels.AuditSavedMappingConfiguration;
using BudgetAndSubChangeOrderItem = PriviNia.Core.ConformedDbModels.BudgetAndSubChangeOrderItem;
using BudgetLineItem = PriviNia.Core.ConformedDbModels.BudgetLineItem;
using Case = PriviNia.Core.ConformedDbModels.Case;
using Category = PriviNia.Core.ConformedDbModels.Category;
using ChartOfAccount = PriviNia.Core.ConformedDbModels.ChartOfAccount;
using CloudServiceInstanceLibraryLocation = PriviNia.Core.ApiSystemModels.CloudServiceInstanceLibraryLocation;
using CloudServiceInstance = PriviNia.Core.ApiSystemModels.CloudServiceInstance;
using Connection = PriviNia.Core.ApiSystemModels.Connection;
using ConnectorServiceCallHomeInfo = PriviNia.Core.ApiSystemModels.ConnectorServiceCallHomeInfo;
using Contact = PriviNia.Core.ConformedDbModels.Contact;
using ContactListMembership = PriviNia.Core.ConformedDbModels.ContactListMembership;
using ContactList = PriviNia.Core.ConformedDbModels.ContactList;
using ContractChangeOrderItem = PriviNia.Core.ConformedDbModels.ContractChangeOrderItem;
using ContractChangeOrder = PriviNia.Core.ConformedDbModels.ContractChangeOrder;
using ContractItem = PriviNia.Core.ConformedDbModels.ContractItem;
using Contract = PriviNia.Core.ConformedDbModels.Contract;
using CostCenter = PriviNia.Core.ConformedDbModels.CostCenter;
using CostCodeCostType = PriviNia.Core.ConformedDbModels.CostCodeCostType;
using CostCode = PriviNia.Core.ConformedDbModels.CostCode;
using CostType = PriviNia.Core.ConformedDbModels.CostType;
using CreditMemo = PriviNia.Core.ConformedDbModels.CreditMemo;
using CreditMemoLineItem = PriviNia.Core.ConformedDbModels.CreditMemoLineItem;
using Crew = PriviNia.Core.ConformedDbModels.Crew;
using CustomerPaymentLineItem = PriviNia.Core.ConformedDbModels.CustomerPaymentLineItem;
using CustomerPayment = PriviNia.Core.ConformedDbModels.CustomerPayment;
using Customer = PriviNia.Core.ConformedDbModels.Customer;
using Department = PriviNia.Core.ConformedDbModels.Department;
using DirectCostLineItem = PriviNia.Core.ConformedDbModels.DirectCostLineItem;
using DirectCost = PriviNia.Core.ConformedDbModels.DirectCost;
using EmailAddress = PriviNia.Core.ConformedDbModels.EmailAddress;
using Employee = PriviNia.Core.ConformedDbModels.Employee;
using EmployeeClass = PriviNia.Core.ConformedDbModels.EmployeeClass;
using EncryptionKey = PriviNia.Core.ApiSystemModels.EncryptionKey;
using EstimateChange = PriviNia.Core.ConformedDbModels.EstimateChange;
using Event = PriviNia.Core.ConformedDbModels.Event;
using ExcludedSdbRecord = PriviNia.Core.ApiSystemModels.ExcludedSdbRecord;
using Expense = PriviNia.Core.ConformedDbModels.Expense;
using Integration = PriviNia.Core.ApiSystemModels.Integration;
using IntegrationComponent = PriviNia.Core.ApiSystemModels.IntegrationComponent;
using IntegrationQuery = PriviNia.Core.ApiSystemModels.IntegrationQuery;
using IntegrationScenario = PriviNia.Core.ApiSystemModels.IntegrationScenario;
using IntegrationScenarioConfiguration = PriviNia.Core.ApiSystemModels.IntegrationScenarioConfiguration;
using IntegrationScenarioSubscription = PriviNia.Core.ApiSystemModels.IntegrationScenarioSubscription;
using IntegrationScenarioSubscriptionSetting = PriviNia.Core.ApiSystemModels.IntegrationScenarioSubscriptionSetting;
using IntegrationSequence = PriviNia.Core.ApiSystemModels.IntegrationSequence;
using IntegrationSubscription = PriviNia.Core.ApiSystemModels.IntegrationSubscription;
using Issue = PriviNia.Core.ConformedDbModels.Issue;
using Item = PriviNia.Core.ConformedDbModels.Item;
using JobCost = PriviNia.Core.ConformedDbModels.JobCost;
using JobNotification = PriviNia.Core.ApiSystemModels.JobNotification;
using JobRequisition = PriviNia.Core.ConformedDbModels.JobRequisition;
using JobSequence = PriviNia.Core.Scheduler.JobSequence;
using JournalEntry = PriviNia.Core.ConformedDbModels.JournalEntry;
using JournalEntryLineItem = PriviNia.Core.ConformedDbModels.JournalEntryLineItem;
using Location = PriviNia.Core.ConformedDbModels.Location;
using Log4Net = PriviNia.Core.ApiSystemModels.Log4Net;
using MenuItem = PriviNia.Core.ApiSystemModels.MenuItem;
using Model = PriviNia.Core.ConformedDbModels.Model;
using Manufacturer = PriviNia.Core.ConformedDbModels.Manufacturer;
using Tracking = PriviNia.Core.ConformedDbModels.Tracking;
using Note = PriviNia.Core.ConformedDbModels.Note;
using Notice = PriviNia.Core.ApiSystemModels.Notice;
using NotificationType = PriviNia.Core.ApiSystemModels.NotificationType;
using Notification = PriviNia.Core.ApiSystemModels.Notification;
using OAuthSystem = PriviNia.Core.ApiSystemModels.OAuthSystem;
using OAuthSystemCredential = PriviNia.Core.ApiSystemModels.OAuthSystemCredential;
using ObjectKey = PriviNia.Core.ApiSystemModels.ObjectKey;
using Opportunity = PriviNia.Core.ConformedDbModels.Opportunity;
using OrganizationApiKey = PriviNia.Core.ApiSystemModels.OrganizationApiKey;
using Organization = PriviNia.Core.ApiSystemModels.Organization;
using PayrollGroup = PriviNia.Core.ConformedDbModels.PayrollGroup;
using ProjectContact = PriviNia.Core.ConformedDbModels.ProjectContact;
using ProjectEmployee = PriviNia.Core.ConformedDbModels.ProjectEmployee;
using ProjectItem = PriviNia.Core.ConformedDbModels.ProjectItem;
using ProjectRequestForInformation = PriviNia.Core.ConformedDbModels.RequestForInformation;
using ProjectVendor = PriviNia.Core.ConformedDbModels.ProjectVendor;
using Project = PriviNia.Core.ConformedDbModels.Project;
using PurchaseOrderChangeOrderItem = PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrderItem;
using PurchaseOrderChangeOrder = PriviNia.Core.ConformedDbModels.PurchaseOrderChangeOrder;
using PurchaseOrderLineItem = PriviNia.Core.ConformedDbModels.PurchaseOrderLineItem;
using PurchaseOrder = PriviNia.Core.ConformedDbModels.PurchaseOrder;
using RevenueCode = PriviNia.Core.ConformedDbModels.RevenueCode;
using RFIResponse = PriviNia.Core.ConformedDbModels.RFIResponse;
using RunnerJobLog = PriviNia.Core.Scheduler.RunnerJobLog;
using VelrilinMetadata = PriviNia.Core.ApiSystemModels.VelrilinMetadata;
using VelrilinReport = PriviNia.Core.ApiSystemModels.VelrilinReport;
using ReportSubscription = PriviNia.Core.ApiSystemModels.ReportSubscription;
using Sage100JobPhase = PriviNia.Core.ConformedDbModels.Sage100JobPhase;
using ScaleTicket = PriviNia.Core.ConformedDbModels.ScaleTicket;
using ServiceConfigurationBase = PriviNia.Core.ApiSystemModels.ServiceConfigurationBase;
using ServiceDatabaseSystemKey = PriviNia.Core.ApiSystemModels.ServiceDatabaseSystemKey;
using ServiceItem = PriviNia.Core.ConformedDbModels.ServiceItem;
using ServiceRunnerJobLog = PriviNia.Core.ApiSystemModels.ServiceRunnerJobLog;
using ServiceScheduleSequence = PriviNia.Core.Scheduler.ServiceScheduleSequence;
using ServiceSequenceScheduleJobLog = PriviNia.Core.Scheduler.ServiceSequenceScheduleJobLog;
using ServiceSequenceSchedule = PriviNia.Core.Scheduler.ServiceSequenceSchedule;
using Service = PriviNia.Core.ApiSystemModels.Service;
using Setting = PriviNia.Core.ApiSystemModels.Setting;
using Sheet = PriviNia.Core.ConformedDbModels.Sheet;
using StandardCostCode = PriviNia.Core.ConformedDbModels.StandardCostCode;
using StandardCostCodeCostType = PriviNia.Core.ConformedDbModels.StandardCostCodeCostType;
using StandardCostCodeGroup = PriviNia.Core.ConformedDbModels.StandardCostCodeGroup;
using SubcontractChangeOrderItem = PriviNia.Core.ConformedDbModels.SubcontractChangeOrderItem;
using SubcontractChangeOrder = PriviNia.Core.ConformedDbModels.SubcontractChangeOrder;
using SubcontractItem = PriviNia.Core.ConformedDbModels.SubcontractItem;
using SubcontractVendorCompliances = PriviNia.Core.ConformedDbModels.SubcontractVendorCompliances;
using SubcontractVendorInsurancePolicies = PriviNia.Core.ConformedDbModels.SubcontractVendorInsurancePolicies;
using Submittal = PriviNia.Core.ConformedDbModels.Submittal;
using Subcontract = PriviNia.Core.ConformedDbModels.Subcontract;
using SystemConfiguration = PriviNia.Core.ApiSystemModels.SystemConfiguration;
using SystemKey = PriviNia.Core.ApiSystemModels.SystemKey;
using SystemObjectInfoProperty = PriviNia.Core.ApiSystemModels.SystemObjectInfoProperty;
using SystemObjectInfo = PriviNia.Core.ApiSystemModels.SystemObjectInfo;
using SystemType = PriviNia.Core.ApiSystemModels.SystemType;
using TaxRate = PriviNia.Core.ConformedDbModels.TaxRate;
using TimeEntryCode = PriviNia.Core.ConformedDbModels.TimeEntryCode;
using TimeEntry = PriviNia.Core.ConformedDbModels.TimeEntry;
using Timesheet = PriviNia.Core.ConformedDbModels.Timesheet;
using Union = PriviNia.Core.ConformedDbModels.Union;
using UploadFileBase = PriviNia.Core.ApiSystemModels.UploadFileBase;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;
using VendorComplianceSets = PriviNia.Core.ConformedDbModels.VendorComplianceSets;
using VendorComplianceSetsVendorCompliances = PriviNia.Core.ConformedDbModels.VendorComplianceSetsVendorCompliances;
using VendorCompliances = PriviNia.Core.ConformedDbModels.VendorCompliances;
using VendorComplianceValid = PriviNia.Core.ConformedDbModels.VendorComplianceValid;
using VendorInsuranceCoverages = PriviNia.Core.ConformedDbModels.VendorInsuranceCoverages;
using VendorInsuranceCoverageSets = PriviNia.Core.ConformedDbModels.VendorInsuranceCoverageSets;
using VendorInsuranceCoverageSetsVendorInsuranceCoverages = PriviNia.Core.ConformedDbModels.VendorInsuranceCoverageSetsVendorInsuranceCoverages;
using VendorInsurancePolicies = PriviNia.Core.ConformedDbModels.VendorInsurancePolicies;
using VendorPaymentLineItem = PriviNia.Core.ConformedDbModels.VendorPaymentLineItem;
using VendorPayment = PriviNia.Core.ConformedDbModels.VendorPayment;
using WorkOrder = PriviNia.Core.ConformedDbModels.WorkOrder;
using IdentityUserLogin = Microsoft.AspNet.Identity.EntityFramework.IdentityUserLogin;
using IdentityUserRole = Microsoft.AspNet.Identity.EntityFramework.IdentityUserRole;

namespace PriviNia.Core
{
    /// <summary>
    /// Derives from plain DbContext rather than an Identity context, so any Identity-specific keys
    /// and relationships must be configured by hand in OnModelCreating; each public DbSet property
    /// with a setter is found and filled in by EF when an instance is constructed.
    /// </summary>
    public class AccountDbContext : DbContext
    {
        /// <inheritdoc />
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base call runs first, so anything configured below is applied on top of it for
            // the same entities.
            base.OnModelCreating(modelBuilder);
            // Name is made required, which makes the column non-nullable and makes SaveChanges
            // raise a validation error for a role whose Name is null.
            modelBuilder.Entity<ApplicationRole>().HasKey(r => r.Id).Property(p => p.Name).IsRequired();
            // Because this is a plain DbContext, nothing else gives the Identity user-role link a
            // key, and EF refuses to build a model containing an entity without one. The composite
            // key also means a user can hold each role only once; adding the same RoleId and
            // UserId pair twice violates the primary key.
            modelBuilder.Entity<IdentityUserRole>().HasKey(r => new { r.RoleId, r.UserId });
            // Three-part key: one user may have several external logins as long as each differs in
            // LoginProvider or ProviderKey, while an exact repeat of all three values is rejected.
            modelBuilder.Entity<IdentityUserLogin>().HasKey(u => new { u.UserId, u.LoginProvider, u.ProviderKey });
            // WithMany() without an argument declares no collection on the referenced side. With
            // cascade off, deleting a referenced System does not remove its scenarios; the
            // database refuses the delete while scenarios still point at it.
            modelBuilder.Entity<IntegrationScenario>().HasRequired(result => result.System).WithMany().WillCascadeOnDelete(false);
            // TargetSystem is optional, so its foreign key is nullable and a scenario may have
            // none; cascade is also off here, so neither system reference can delete scenarios.
            modelBuilder.Entity<IntegrationScenario>().HasOptional(result => result.TargetSystem).WithMany().WillCascadeOnDelete(false);
            // Limiting 'master' cascade delete results to one path
            modelBuilder.Entity<Issue>().HasOptional(result => result.AssignedToContact).WithMany().WillCascadeOnDelete(false);
            // As with AssignedToContact, this reference is optional with cascade off. For issues
            // already tracked by the context, EF6 nulls the foreign key when the employee is
            // deleted; untracked issues that still reference it make the database reject the
            // delete.
            modelBuilder.Entity<Issue>().HasOptional(result => result.AssignedToEmployee).WithMany().WillCascadeOnDelete(false);
            // Connection is the only entity here given an explicit schema, Connectivity; the rest
            // use the default schema. ToTable returns the same configuration object, which is why
            // HasKey can be chained after it.
            modelBuilder.Entity<Connection>().ToTable("Connections", "Connectivity").HasKey(c => c.Id);
            // Held in a local so both required references of the link entity are configured on one
            // configuration object.
            var subscriptionSettingLinkingCfg = modelBuilder.Entity<IntegrationScenarioSubscriptionSetting>();
            // Cascade is off for both sides, so deleting a Setting or a Subscription that still
            // has link rows fails at the database. The link rows have to be deleted first, or in
            // the same SaveChanges, for the delete to go through.
            subscriptionSettingLinkingCfg.HasRequired(s => s.Setting).WithMany().WillCascadeOnDelete(false);
            subscriptionSettingLinkingCfg.HasRequired(s => s.Subscription).WithMany().WillCascadeOnDelete(false);
            // Pins the table name explicitly, so it no longer depends on the naming convention EF
            // would otherwise apply to the CreditMemo class name.
            modelBuilder.Entity<CreditMemo>().ToTable("CreditMemos");
            // One mapping row refers to up to three object-info rows. The conformed one may be
            // absent, while source and target must be present.
            var auditMap = modelBuilder.Entity<AuditSavedMappingConfiguration>();
            // With cascade off on all three references, deleting an object-info row still used by
            // any saved mapping is refused by the database. The mappings must be removed or
            // repointed first.
            auditMap.HasOptional(r => r.ConformedSystemObjectInfo).WithMany().WillCascadeOnDelete(false);
            auditMap.HasRequired(r => r.SourceSystemObjectInfo).WithMany().WillCascadeOnDelete(false);
            auditMap.HasRequired(r => r.TargetSystemObjectInfo).WithMany().WillCascadeOnDelete(false);
        }

        /// <summary>
        /// The argument is not in "name=" form, so EF6 first looks for a connection string called
        /// ConformedDatabase in the application configuration. If none is found, it uses that text
        /// as the database name through the default connection factory.
        /// </summary>
        public AccountDbContext()
            : base("ConformedDatabase")
        { }

        /// <summary>
        /// Accepts either a configured connection-string name or a full connection string, for
        /// example to point the same model at a different database.
        /// </summary>
        public AccountDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString)
        { }

        /// <summary>
        /// The properties are virtual so a subclass or mocking framework can override them with
        /// fake sets in tests.
        /// </summary>
        public virtual DbSet<ApplicationUser> Users { get; set; }
        #region -Connectivity-
        public virtual DbSet<Service> Services { get; set; }
        /// <summary>
        /// Typed to the base class, so a query on this set also returns rows of any mapped derived
        /// types.
        /// </summary>
        public virtual DbSet<ServiceConfigurationBase> ServiceConfiguration { get; set; }

        public virtual DbSet<Organization> Organization { get; set; }
        /// <summary>
        /// Written with the namespace prefix because a bare System would resolve to the .NET root
        /// namespace, so this entity has no alias in the block above.
        /// </summary>
        public virtual DbSet<ApiSystemModels.System> Systems { get; set; }
        #endregion

        #region -Conformed Database Tables-
        /// <summary>
        /// In EF6 the table name comes from the entity class name under the conventions, not from
        /// these property names. So the singular names in this region do not make the tables
        /// singular.
        /// </summary>
        public virtual DbSet<Address> Address { get; set; }
        public virtual DbSet<ApInvoice> ApInvoice { get; set; }
        public virtual DbSet<ApInvoiceLine> ApInvoiceLine { get; set; }
        public virtual DbSet<ArInvoiceLine> ArInvoiceLine { get; set; }
        public virtual DbSet<DirectCost> DirectCosts { get; set; }
        public virtual DbSet<DirectCostLineItem> DirectCostLineItems { get; set; }
        /// <summary>
        /// ArInvoice sits apart from ApInvoice; the order of DbSet declarations has no effect on
        /// the model.
        /// </summary>
        public virtual DbSet<ArInvoice> ArInvoice { get; set; }
        public virtual DbSet<Category> Category { get; set; }
        public virtual DbSet<CostCenter> CostCenter { get; set; }
        public virtual DbSet<CostCode> CostCode { get; set; }
        public virtual DbSet<Customer> Customer { get; set; }
        public virtual DbSet<Department> Department { get; set; }
        public virtual DbSet<Employee> Employee { get; set; }
        public virtual DbSet<Item> Item { get; set; }
        public virtual DbSet<Location> Location { get; set; }
        public virtual DbSet<Model> Model { get; set; }
        public virtual DbSet<Manufacturer> Manufacturer { get; set; }
        public virtual DbSet<Tracking> Tracking { get; set; }
        /// <summary>
        /// Vendor rows are also the parent of the payment, insurance and compliance sets declared
        /// further down.
        /// </summary>
        public virtual DbSet<Vendor> Vendor { get; set; }
        #endregion

        /// <summary>
        /// The report, subscription, notification and notice sets below all come from the API
        /// system models namespace, not the conformed one.
        /// </summary>
        public virtual DbSet<VelrilinReport> VelrilinReports { get; set; }
        public virtual DbSet<ReportSubscription> ReportSubscriptions { get; set; }
        public virtual DbSet<NotificationType> NotificationTypes { get; set; }
        public virtual DbSet<Notification> Notification { get; set; }
        public virtual DbSet<VelrilinMetadata> VelrilinMetadata { get; set; }
        public virtual DbSet<Notice> Notices { get; set; }

        /// <summary>
        /// Sets describing the integrations themselves: how they are sequenced, subscribed to and
        /// queried.
        /// </summary>
        public virtual DbSet<Integration> Integrations { get; set; }
        public virtual DbSet<IntegrationSequence> IntegrationSequences { get; set; }
        public virtual DbSet<IntegrationSubscription> IntegrationSubscriptions { get; set; }
        public virtual DbSet<IntegrationQuery> IntegrationQueries { get; set; }
        public virtual DbSet<Contact> Contact { get; set; }
        public virtual DbSet<ContactList> ContactList { get; set; }
        public virtual DbSet<ContactListMembership> ContactListMembership { get; set; }
        public virtual DbSet<EmailAddress> EmailAddress { get; set; }
        
        /// <summary>
        /// Two distinct log types: ServiceRunnerJobLog comes from the API system models,
        /// RunnerJobLog from the scheduler namespace, as the alias block fixes.
        /// </summary>
        public virtual DbSet<ServiceRunnerJobLog> ServiceRunnerJobLogs { get; set; }
        public virtual DbSet<RunnerJobLog> JobLogs { get; set; }
        public virtual DbSet<ServiceSequenceSchedule> ServiceSequenceSchedules { get; set; }
        public virtual DbSet<ServiceScheduleSequence> ServiceScheduleSequence { get; set; }
        /// <summary>
        /// JobSequence also comes from the scheduler namespace, like the schedule and schedule-log
        /// sets around it.
        /// </summary>
        public virtual DbSet<JobSequence> JobSequences { get; set; }
        public virtual DbSet<ServiceSequenceScheduleJobLog> ServiceSequenceScheduleJobLogs { get; set; }
        public virtual DbSet<ObjectKey> ObjectKeys { get; set; }
        public virtual DbSet<EncryptionKey> EncryptionKeys { get; set; }
        public virtual DbSet<TimeEntry> TimeEntries { get; set; }
        /// <summary>
        /// Unlike the surrounding sets, this property and the next are not virtual, so they cannot
        /// be overridden by a subclass or mock of the context. EF still initializes them the same
        /// way.
        /// </summary>
        public DbSet<Timesheet> Timesheets { get; set; }
        public DbSet<TimeEntryCode> TimeEntryCodes { get; set; }
        public virtual DbSet<MenuItem> MenuItems { get; set; }
        public virtual DbSet<Setting> Settings { get; set; }
        public virtual DbSet<ConnectorServiceCallHomeInfo> ConnectorServiceCallHomeInfos { get; set; }
        public virtual DbSet<PurchaseOrder> PurchaseOrders { get; set; }
        public virtual DbSet<PurchaseOrderLineItem> PurchaseOrderLineItems { get; set; }

        /// <summary>
        /// Object-info rows are referenced without cascade by AuditSavedMappingConfiguration, as
        /// set up in OnModelCreating.
        /// </summary>
        public virtual DbSet<SystemObjectInfo> SystemObjectInfos { get; set; }
        public virtual DbSet<SystemKey> SystemKeys { get; set; }
        public virtual DbSet<ServiceDatabaseSystemKey> ServiceDatabaseSystemKeys { get; set; }
        public virtual DbSet<Note> Notes { get; set; }
        public virtual DbSet<ExcludedSdbRecord> ExcludedSdbRecords { get; set; }
        public virtual DbSet<SystemConfiguration> SystemConfigurations { get; set; }
        /// <summary>
        /// Stored in the Connectivity schema under the table name Connections, as set in
        /// OnModelCreating.
        /// </summary>
        public virtual DbSet<Connection> Connections { get; set; }
        public virtual DbSet<Submittal> Submittals { get; set; }
        /// <summary>
        /// Each scenario keeps a required System and an optional TargetSystem, neither deleted by
        /// cascade.
        /// </summary>
        public virtual DbSet<IntegrationScenario> IntegrationScenarios { get; set; }
        public virtual DbSet<IntegrationScenarioConfiguration> IntegrationScenarioConfigurations { get; set; }

        public virtual DbSet<Event> Events { get; set; }
        /// <summary>
        /// Typed to UploadFileBase, so querying it also returns any mapped derived upload types.
        /// </summary>
        public virtual DbSet<UploadFileBase> UploadFiles { get; set; }
        public virtual DbSet<Case> Cases { get; set; }
        public virtual DbSet<Expense> Expenses { get; set; }
        public virtual DbSet<Log4Net> Log4Net { get; set; }
        public virtual DbSet<JobNotification> JobNotifications { get; set; }
        public virtual DbSet<Project> Projects { get; set; }
        public virtual DbSet<ProjectItem> ProjectItems { get; set; }
        public virtual DbSet<ContractItem> ContractItems { get; set; }
        public virtual DbSet<Subcontract> Subcontracts { get; set; }
        public virtual DbSet<SubcontractItem> SubcontractItems { get; set; }
        public virtual DbSet<Contract> Contracts { get; set; }
        public virtual DbSet<WorkOrder> WorkOrders { get; set; }
        public virtual DbSet<Opportunity> Opportunities { get; set; }
        public virtual DbSet<ServiceItem> ServiceItems { get; set; }
        public virtual DbSet<Crew> Crews { get; set; }
        public virtual DbSet<JobRequisition> JobRequisitions { get; set; }
        public virtual DbSet<ScaleTicket> ScaleTickets { get; set; }
        /// <summary>
        /// The property is named after the alias; the entity class itself is
        /// ConformedDbModels.RequestForInformation.
        /// </summary>
        public virtual DbSet<ProjectRequestForInformation> ProjectRequestForInformations { get; set; }
        public virtual DbSet<RFIResponse> RfiResponses { get; set; }
        /// <summary>
        /// Issues point at an optional contact and an optional employee, neither of which cascades
        /// on delete.
        /// </summary>
        public virtual DbSet<Issue> Issues { get; set; }
        public virtual DbSet<Sheet> Sheets { get; set; }
        public virtual DbSet<ProjectContact> ProjectContacts { get; set; }
        public virtual DbSet<SystemType> SystemTypes { get; set; }
        public virtual DbSet<CloudServiceInstance> CloudServiceInstances { get; set; }
        public virtual DbSet<CloudServiceInstanceLibraryLocation> CloudServiceInstanceLibraryLocations { get; set; }
        public virtual DbSet<OrganizationApiKey> OrganizationApiKeys { get; set; }
        /// <summary>
        /// Linked to settings through IntegrationScenarioSubscriptionSetting, which has no DbSet of
        /// its own but is part of the model through the configuration in OnModelCreating.
        /// </summary>
        public virtual DbSet<IntegrationScenarioSubscription> IntegrationScenarioSubscriptions { get; set; }
        public virtual DbSet<Attachment> Attachments { get; set; }
        public virtual DbSet<OAuthSystem> OAuthSystems { get; set; }
        public virtual DbSet<OAuthSystemCredential> OAuthSystemCredentials { get; set; }
        public virtual DbSet<ChartOfAccount> ChartOfAccounts { get; set; }
        public virtual DbSet<TaxRate> TaxRates { get; set; }
        public virtual DbSet<VendorPayment> VendorPayments { get; set; }
        public virtual DbSet<VendorPaymentLineItem> VendorPaymentLineItems { get; set; }
        public virtual DbSet<CustomerPayment> CustomerPayments { get; set; }
        public virtual DbSet<CustomerPaymentLineItem> CustomerPaymentLineItems { get; set; }
        public virtual DbSet<SystemObjectInfoProperty> SystemObjectInfoProperties { get; set; }

        /// <summary>
        /// Vendor insurance sets: policies, coverage sets, coverages, the join between coverage
        /// sets and coverages, and the link from subcontracts to vendor policies.
        /// </summary>
        public virtual DbSet<VendorInsurancePolicies> VendorInsurancePolicies { get; set; }
        public virtual DbSet<VendorInsuranceCoverageSets> VendorInsuranceCoverageSets { get; set; }
        public virtual DbSet<VendorInsuranceCoverages> VendorInsuranceCoverages { get; set; }
        public virtual DbSet<VendorInsuranceCoverageSetsVendorInsuranceCoverages> VendorInsuranceCoverageSetsVendorInsuranceCoverages { get; set; }
        public virtual DbSet<SubcontractVendorInsurancePolicies> SubcontractVendorInsurancePolicies { get; set; }

        /// <summary>
        /// Backed by the explicitly named CreditMemos table.
        /// </summary>
        public virtual DbSet<CreditMemo> CreditMemos { get; set; }
        public virtual DbSet<CreditMemoLineItem> CreditMemoLineItems { get; set; }
        public virtual DbSet<StandardCostCodeGroup> StandardCostCodeGroups { get; set; }
        public virtual DbSet<StandardCostCode> StandardCostCodes { get; set; }

        /// <summary>
        /// Compliance sets mirror the insurance group above: sets, items, their join entity and the
        /// subcontract link.
        /// </summary>
        public virtual DbSet<VendorComplianceValid> VendorComplianceValid { get; set; }
        public virtual DbSet<VendorComplianceSets> VendorComplianceSets { get; set; }
        public virtual DbSet<VendorCompliances> VendorCompliances { get; set; }
        public virtual DbSet<VendorComplianceSetsVendorCompliances> VendorComplianceSetsVendorCompliances { get; set; }
        public virtual DbSet<SubcontractVendorCompliances> SubcontractVendorCompliances { get; set; }

        /// <summary>
        /// Cost types, their links to cost codes and their links to standard cost codes.
        /// </summary>
        public virtual DbSet<CostType> CostTypes { get; set; }
        public virtual DbSet<CostCodeCostType> CostCodeCostTypes { get; set; }
        public virtual DbSet<StandardCostCodeCostType> StandardCostCodeCostTypes { get; set; }

        public virtual DbSet<ProjectVendor> ProjectVendors { get; set; }

        /// <summary>
        /// The set name differs from the entity type: it holds BudgetLineItem rows, and the table
        /// is named from the type, not from OriginalBudgetEstimates.
        /// </summary>
        public virtual DbSet<BudgetLineItem> OriginalBudgetEstimates { get; set; }
        public virtual DbSet<PurchaseOrderChangeOrder> PurchaseOrderChangeOrders { get; set; }
        public virtual DbSet<SubcontractChangeOrder> SubcontractChangeOrders { get; set; }

        public virtual DbSet<PurchaseOrderChangeOrderItem> PurchaseOrderChangeOrderItems { get; set; }
        public virtual DbSet<SubcontractChangeOrderItem> SubcontractChangeOrderItems { get; set; }
        /// <summary>
        /// BudgetAndSubChangeOrderItem gets its own set next to the purchase order and subcontract
        /// change order items.
        /// </summary>
        public virtual DbSet<BudgetAndSubChangeOrderItem> BudgetAndSubChangeOrderItems { get; set; }

        public virtual DbSet<ProjectEmployee> ProjectEmployees { get; set; }

        /// <summary>
        /// Saved mappings whose three object-info references are configured without cascade in
        /// OnModelCreating.
        /// </summary>
        public virtual DbSet<AuditSavedMappingConfiguration> AuditSavedMappingConfigurations { get; set; }
        public virtual DbSet<IntegrationComponent> IntegrationComponents { get; set; }

        public virtual DbSet<Union> Unions { get; set; }
        public virtual DbSet<EmployeeClass> EmployeeClasses { get; set; }
        public virtual DbSet<PayrollGroup> PayrollGroups { get; set; }
        public virtual DbSet<RevenueCode> RevenueCodes { get; set; }

        /// <summary>
        /// The job cost, journal entry and job phase sets below are conformed models declared
        /// through the alias block like the rest.
        /// </summary>
        public virtual DbSet<JobCost> JobCosts { get; set; }
        public virtual DbSet<JournalEntry> JournalEntries { get; set; }
        public virtual DbSet<JournalEntryLineItem> JournalEntryLineItems { get; set; }
        public virtual DbSet<Sage100JobPhase> Sage100JobPhases { get; set; }

        public virtual DbSet<EstimateChange> EstimateChanges { get; set; }

        /// <summary>
        /// Contract change order items and their parent change orders are separate sets, declared
        /// in either order without effect on the model.
        /// </summary>
        public virtual DbSet<ContractChangeOrderItem> ContractChangeOrderItems { get; set; }

        public virtual DbSet<ContractChangeOrder> ContractChangeOrders { get; set; }
    }
}
