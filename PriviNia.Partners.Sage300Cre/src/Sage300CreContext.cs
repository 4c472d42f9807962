/*
 * Declares the Entity Framework context that the upload processor constructs, with one DbSet per
 * Sage 300 CRE entity type, grouped by model namespace. The groups are Timberline master and
 * system records, Construc and SM records, GL and AP messaging batches, flat-file CSV rows and
 * vendor insurance compliance data. The constructor only forwards the name Sage300CreSdb to
 * ConnectorSdbContext, so connection handling comes from that base.
 */
using System.Data.Entity;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage300Cre.Models.Insurance;
using PriviNia.Partners.Sage300Cre.Models.Timberline;

namespace PriviNia.Partners.Sage300Cre
{
    public class Sage300CreContext : ConnectorSdbContext
    {
        /// <summary>
        /// Entity Framework builds its model from the DbSet properties, so an entity type removed
        /// here drops out of the context unless another mapped type reaches it.
        /// </summary>
        public virtual DbSet<JcmMasterCostCodeTm> JcmMasterCostCodeTm { get; set; }
        public virtual DbSet<JcmMasterCostCodeTmLite> JcmMasterCostCodeTmLite { get; set; }
        public virtual DbSet<JcmMasterExtraTm> JcmMasterExtraTm { get; set; }
        public virtual DbSet<JcmMasterJobTm> JcmMasterJobTm { get; set; }
        public virtual DbSet<PrmMasterEmployeeTm> PrmMasterEmployeeTm { get; set; }
        public virtual DbSet<PrEmployeeAttachment> PrEmployeeAttachments { get; set; }
        public virtual DbSet<ApmMasterVendorTm> ApmMasterVendorTm { get; set; }
        public virtual DbSet<JcmMasterStandardCostCodeTm> JcmMasterStandardCostCodeTm { get; set; }
        public virtual DbSet<ArmMasterCustomerTm> ArmMasterCustomerTm { get; set; }
        public virtual DbSet<JcmMasterCommitmentTm> JcmMasterCommitmentTm { get; set; }
        public virtual DbSet<PrsSystemDepartment> PrsSystemDepartments { get; set; }
        public virtual DbSet<PrsSystemUnionClass> PrsSystemUnionClasses { get; set; }
        public virtual DbSet<PrsSystemCertifiedClass> PrsSystemCertifiedClasses { get; set; }


        /// <summary>
        /// The Construc and SM sets name their types by partial namespace, because only the
        /// Insurance and Timberline model namespaces are imported above.
        /// </summary>
        public virtual DbSet<Models.Construc.Account_GLM> Account_GLM { get; set; }
        public virtual DbSet<Models.SM.Employee_SM> Employee_SM { get; set; }

        public virtual DbSet<Models.GlMessaging.GlTransaction> GlTransactions { get; set; }
        public virtual DbSet<Models.GlMessaging.GlProcessBatch> GlProcessBatches { get; set; }

        public virtual DbSet<Models.ApMessaging.ApInvoiceBatch> ApInvoiceBatches { get; set; }
        public virtual DbSet<Models.ApMessaging.ApInvoice> ApInvoices { get; set; }
        public virtual DbSet<Models.ApMessaging.ApInvoiceDistribution> ApInvoiceDistributions { get; set; }

        public virtual DbSet<Models.FlatFile.JobCostCsv> JobCostCsv { get; set; }
        public virtual DbSet<Models.FlatFile.CommitmentCsv> CommitmentCsv { get; set; }

        /// <summary>
        /// These Insurance types are also reachable through the imported namespace, so the
        /// Models.Insurance prefix resolves to the same types.
        /// </summary>
        public virtual DbSet<Models.Insurance.SubcontractVendorCompliance> SubcontractVendorCompliance { get; set; }
        public virtual DbSet<Models.Insurance.SubcontractVendorInsurancePolicy> SubcontractVendorInsurancePolicy { get; set; }
        public virtual DbSet<Models.Insurance.VendorCompliance> VendorCompliance { get; set; }
        public virtual DbSet<Models.Insurance.VendorInsuranceCoverage> VendorInsuranceCoverage { get; set; }
        public virtual DbSet<Models.Insurance.VendorInsuranceCoverageSet> VendorInsuranceCoverageSet { get; set; }
        public virtual DbSet<Models.Insurance.VendorInsurancePolicy> VendorInsurancePolicy { get; set; }

        /// <summary>
        /// The constructor takes no parameters, so Sage300CreUploadProcessor can create the context
        /// with new, and the database name is fixed here rather than supplied.
        /// </summary>
        public Sage300CreContext()
           : base("Sage300CreSdb")
        {

        }
    }
}
