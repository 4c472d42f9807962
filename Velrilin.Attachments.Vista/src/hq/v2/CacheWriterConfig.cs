/*
 * Defines the settings tree for the vista/hq/2 cache writer: a root object holding one Api
 * section, which in turn holds twenty-five sections, each a single Enable switch. The constructor
 * builds the whole tree, so a new config has every section object present and every switch false
 * until configuration sets it. The Title and Description attributes from the service config schema
 * library carry display text. Each Description names the Vista tables a section covers and the
 * path it writes to, and for the sections with readers shown here those tables are the ones the
 * reader queries.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.hq.v2
{
    public class CacheWriterConfig : ConfigBase 
    {
        /// <summary>
        /// Creates every section object up front, so code reading ApiConfig.SomeSection.Enable on a
        /// default config finds a section object rather than null. A section added to Api must also
        /// be added to this initializer, or its property stays null on a fresh instance.
        /// </summary>
        public CacheWriterConfig()
        {
            // The assignment order inside this initializer differs slightly from the property
            // order in Api. That has no effect, because each line sets a separate property.
            this.ApiConfig = new Api
            {
                CompanyParameters = new CompanyParameters(),
                ComplianceGroups = new ComplianceGroups(),
                ComplianceCodes = new ComplianceCodes(),
                Contacts = new Contacts(),
                Countries = new Countries(),
                EarnTypes = new EarnTypes(),
                EscalationIndexes = new EscalationIndexes(),
                EscalationMaterials = new EscalationMaterials(),
                FrequencyCodes = new FrequencyCodes(),
                Groups = new Groups(),
                HoldCodes = new HoldCodes(),
                InsuranceCodes = new InsuranceCodes(),
                LiabilityTypes = new LiabilityTypes(),
                MaterialCategories = new MaterialCategories(),
                Materials = new Materials(),
                PaymentTerms = new PaymentTerms(),
                ProjectStatuses = new ProjectStatuses(),
                ReasonCodes = new ReasonCodes(),
                Reviewers = new Reviewers(),
                ReviewerGroups = new ReviewerGroups(),
                Roles = new Roles(),
                SMSACodes = new SMSACodes(),
                StandardNotes = new StandardNotes(),
                TaxCodes = new TaxCodes(),
                UnitOfMeasures = new UnitOfMeasures()
            };
        }

        /// <summary>
        /// Root of the section tree; its Title is the prefix that every Description path below
        /// starts with, for example vista/hq/2/roles.
        /// </summary>
        [Title("vista/hq/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each nested section class holds one bool Enable, which defaults to false, so a section
        /// stays switched off unless the loaded configuration turns it on.
        /// </summary>
        public class CompanyParameters
        {
            [Description("HQCO, HQCompanyProcess -> vista/hq/2/company_parameters")]
            public bool Enable { get; set; }
        }

        public class ComplianceCodes
        {
            [Description("HQCP -> vista/hq/2/compliance_codes")]
            public bool Enable { get; set; }
        }

        public class ComplianceGroups
        {
            [Description("HQCG, HQCX -> vista/hq/2/compliance_groups")]
            public bool Enable { get; set; }
        }

        public class Contacts
        {
            [Description("HQContact -> vista/hq/2/contacts")]
            public bool Enable { get; set; }
        }

        public class Countries
        {
            /// <summary>
            /// One path that covers three source tables; the text before the arrow lists every
            /// table the section draws from, and the text after it is the single output path.
            /// </summary>
            [Description("HQCountry, HQST, HQRS -> vista/hq/2/Countries")]
            public bool Enable { get; set; }
        }

        public class EarnTypes
        {
            [Description("HQET -> vista/hq/2/earn_types")]
            public bool Enable { get; set; }
        }

        public class EscalationIndexes
        {
            [Description("HQPO, HQPD -> vista/hq/2/escalation_indexes")]
            public bool Enable { get; set; }
        }

        public class EscalationMaterials
        {
            [Description("HQPM -> vista/hq/2/escalation_materials")]
            public bool Enable { get; set; }
        }

        public class FrequencyCodes
        {
            [Description("HQFC -> vista/hq/2/frequency_codes")]
            public bool Enable { get; set; }
        }

        public class Groups
        {
            [Description("HQGP -> vista/hq/2/groups")]
            public bool Enable { get; set; }
        }

        public class HoldCodes
        {
            [Description("HQHC -> vista/hq/2/hold_codes")]
            public bool Enable { get; set; }
        }

        public class InsuranceCodes
        {
            [Description("HQIC -> vista/hq/2/insurance_codes")]
            public bool Enable { get; set; }
        }

        public class LiabilityTypes
        {
            [Description("HQLT -> vista/hq/2/liability_types")]
            public bool Enable { get; set; }
        }

        public class MaterialCategories
        {
            [Description("HQMC -> vista/hq/2/material_categories")]
            public bool Enable { get; set; }
        }

        public class Materials
        {
            [Description("HQMT, HQMU -> vista/hq/2/materials")]
            public bool Enable { get; set; }
        }

        public class PaymentTerms
        {
            [Description("HQPT -> vista/hq/2/payment_terms")]
            public bool Enable { get; set; }
        }

        public class ProjectStatuses
        {
            [Description("HQProjectStatusCodes -> vista/hq/2/project_statuses")]
            public bool Enable { get; set; }
        }

        public class ReasonCodes
        {
            [Description("HQRC -> vista/hq/2/reason_codes")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// HQRG supplies the parent rows and HQRD the child rows that the reviewer groups reader
        /// nests under each group.
        /// </summary>
        public class ReviewerGroups
        {
            [Description("HQRG, HQRD -> vista/hq/2/reviewer_groups")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// HQRV supplies the parent rows and HQRP the child rows that the reviewers reader nests
        /// under each reviewer as Users.
        /// </summary>
        public class Reviewers
        {
            [Description("HQRV, HQRP -> vista/hq/2/reviewers")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// These are the same three tables the roles reader queries: HQRoles gives the parent rows,
        /// and HQRoleLimit and HQRoleMember give the two nested lists.
        /// </summary>
        public class Roles
        {
            [Description("HQRoles, HQRoleLimit, HQRoleMember -> vista/hq/2/roles")]
            public bool Enable { get; set; }
        }

        public class SMSACodes
        {
            [Description("HQSM -> vista/hq/2/smsa_codes")]
            public bool Enable { get; set; }
        }

        public class StandardNotes
        {
            [Description("HQNT -> vista/hq/2/standard_notes")]
            public bool Enable { get; set; }
        }

        public class TaxCodes
        {
            /// <summary>
            /// HQTX rows are parents and HQTL rows children in the tax codes reader, where a child
            /// must match its parent on both TaxGroup and TaxCode.
            /// </summary>
            [Description("HQTX, HQTL -> vista/hq/2/tax_codes")]
            public bool Enable { get; set; }
        }

        public class UnitOfMeasures
        {
            [Description("HQUM -> vista/hq/2/unit_of_measures")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Holds one property per section, each typed by the nested class of the same name; the
        /// Title on each property is the human-readable label for that switch.
        /// </summary>
        public class Api
        {
            [Title("Company Parameters")]
            public CompanyParameters CompanyParameters { get; set; }

            [Title("Compliance Codes")]
            public ComplianceCodes ComplianceCodes { get; set; }

            [Title("Compliance Groups")]
            public ComplianceGroups ComplianceGroups { get; set; }

            [Title("Contacts")]
            public Contacts Contacts { get; set; }

            [Title("Countries")]
            public Countries Countries { get; set; }

            [Title("Earn Types")]
            public EarnTypes EarnTypes { get; set; }

            [Title("Escalation Indexes")]
            public EscalationIndexes EscalationIndexes { get; set; }

            [Title("Escalation Materials")]
            public EscalationMaterials EscalationMaterials { get; set; }

            [Title("Frequency Codes")]
            public FrequencyCodes FrequencyCodes { get; set; }

            [Title("Groups")]
            public Groups Groups { get; set; }

            [Title("Hold Codes")]
            public HoldCodes HoldCodes { get; set; }

            [Title("Insurance Codes")]
            public InsuranceCodes InsuranceCodes { get; set; }

            [Title("Liability Types")]
            public LiabilityTypes LiabilityTypes { get; set; }

            [Title("Material Categories")]
            public MaterialCategories MaterialCategories { get; set; }

            [Title("Materials")]
            public Materials Materials { get; set; }

            [Title("Payment Terms")]
            public PaymentTerms PaymentTerms { get; set; }

            [Title("Project Statuses")]
            public ProjectStatuses ProjectStatuses { get; set; }

            [Title("Reason Codes")]
            public ReasonCodes ReasonCodes { get; set; }

            [Title("Reviewer Groups")]
            public ReviewerGroups ReviewerGroups { get; set; }

            [Title("Reviewers")]
            public Reviewers Reviewers { get; set; }

            [Title("Roles")]
            public Roles Roles { get; set; }

            [Title("SMSA Codes")]
            public SMSACodes SMSACodes { get; set; }

            [Title("Standard Notes")]
            public StandardNotes StandardNotes { get; set; }

            [Title("Tax Codes")]
            public TaxCodes TaxCodes { get; set; }

            [Title("Unit of Measures")]
            public UnitOfMeasures UnitOfMeasures { get; set; }
        }
    }
}
