/*
 * Holds the HQ module's endpoint strings. Unlike the other modules, the nested classes here are
 * PascalCase while their paths stay snake_case, so a class name cannot be turned into its path by
 * rule. Each class pairs a cache endpoint under vista/hq/2 with a cache-changes path under
 * hq/2/data; Materials is the only class that adds form, table and company-column names and an
 * Action class.
 */
namespace Velrilin.Attachments.Vista.hq.v2
{
    public static class Constants
    {
        // Global constants
        public const string ApiRoot = "vista/hq/2";
        /// <summary>
        /// These strings repeat ApiRoot as literals, so edit them together with it.
        /// </summary>
        public const string CacheWriterName = "vista/hq/2 Cache Writer";
        public const string ActionProcessorName = "vista/hq/2 Action Processor";
        public const string CacheChangesRoot = "hq/2/data";

        //	URL Constants
        public static class CompanyParameters
        {
            /// <summary>
            /// From here to UnitOfMeasures, every class except Materials carries just the two read
            /// paths.
            /// </summary>
            public const string ObjectCacheEndpoint = "vista/hq/2/company_parameters";
            public const string CacheChanges = "hq/2/data/company_parameters";
        }

        /// <summary>
        /// ComplianceCodes and ComplianceGroups are separate objects with their own paths.
        /// </summary>
        public static class ComplianceCodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/compliance_codes";
            public const string CacheChanges = "hq/2/data/compliance_codes";
        }

        public static class ComplianceGroups
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/compliance_groups";
            public const string CacheChanges = "hq/2/data/compliance_groups";
        }

        public static class Contacts
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/contacts";
            public const string CacheChanges = "hq/2/data/contacts";
        }

        public static class Countries
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/countries";
            public const string CacheChanges = "hq/2/data/countries"; 
        }

        public static class EarnTypes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/earn_types";
            public const string CacheChanges = "hq/2/data/earn_types";
        }

        /// <summary>
        /// EscalationIndexes and EscalationMaterials are separate objects, and each has read paths
        /// only.
        /// </summary>
        public static class EscalationIndexes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/escalation_indexes";
            public const string CacheChanges = "hq/2/data/escalation_indexes";
        }

        public static class EscalationMaterials
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/escalation_materials";
            public const string CacheChanges = "hq/2/data/escalation_materials"; 
        }

        public static class FrequencyCodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/frequency_codes";
            public const string CacheChanges = "hq/2/data/frequency_codes"; 
        }

        public static class Groups
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/groups";
            public const string CacheChanges = "hq/2/data/groups";
        }

        public static class HoldCodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/hold_codes";
            public const string CacheChanges = "hq/2/data/hold_codes";
        }

        public static class InsuranceCodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/insurance_codes";
            public const string CacheChanges = "hq/2/data/insurance_codes"; 
        }

        public static class LiabilityTypes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/liability_types";
            public const string CacheChanges = "hq/2/data/liability_types";
        }

        public static class MaterialCategories
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/material_categories";
            public const string CacheChanges = "hq/2/data/material_categories";
        }

        public static class Materials
        {
            /// <summary>
            /// FormName and TableName both hold HQMT, and the AdditionalUM form and table names
            /// both hold HQMU.
            /// </summary>
            public const string FormName = "HQMT";
            public const string TableName = "HQMT";
            public const string AdditionalUMFormName = "HQMU";
            public const string AdditionalUMTableName = "HQMU";
            /// <summary>
            /// CoColumn holds the company column name, the kind of value the IForm.CoColumn
            /// property carries.
            /// </summary>
            public const string CoColumn = "HQCo";
            public const string ObjectCacheEndpoint = "vista/hq/2/materials";
            public const string CacheChanges = "hq/2/data/materials";

            public static class Action
            {
                /// <summary>
                /// Action names mix styles: change has no suffix, while the others end in Endpoint.
                /// </summary>
                public const string change = "vista/hq/2/materials/change";
                public const string AddEndpoint = "vista/hq/2/materials/add";
                /// <summary>
                /// add_addlum, change_addlum and remove_addlum are sub-paths of materials,
                /// alongside add and change.
                /// </summary>
                public const string AddAddLumEndpoint = "vista/hq/2/materials/add_addlum";
                public const string change_addlumEndpoint = "vista/hq/2/materials/change_addlum";
                public const string remove_addlumEndpoint = "vista/hq/2/materials/remove_addlum"; 
            }
        }

        public static class PaymentTerms
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/payment_terms";
            public const string CacheChanges = "hq/2/data/payment_terms";
        }

        public static class ProjectStatuses
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/project_statuses";
            public const string CacheChanges = "hq/2/data/project_statuses"; 
        }

        public static class ReasonCodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/reason_codes";
            public const string CacheChanges = "hq/2/data/reason_codes"; 
        }

        /// <summary>
        /// ReviewerGroups and Reviewers are distinct objects with separate paths.
        /// </summary>
        public static class ReviewerGroups
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/reviewer_groups";
            public const string CacheChanges = "hq/2/data/reviewer_groups"; 
        }
        
        public static class Reviewers
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/reviewers";
            public const string CacheChanges = "hq/2/data/reviewers"; 
        }

        public static class Roles
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/roles";
            public const string CacheChanges = "hq/2/data/roles";
        }

        /// <summary>
        /// A naive PascalCase-to-snake_case conversion of SMSACodes would give s_m_s_a_codes, but
        /// the path segment is smsa_codes, so take paths from these constants rather than deriving
        /// them.
        /// </summary>
        public static class SMSACodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/smsa_codes";
            public const string CacheChanges = "hq/2/data/smsa_codes";
        }

        public static class StandardNotes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/standard_notes";
            public const string CacheChanges = "hq/2/data/standard_notes";
        }

        public static class TaxCodes
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/tax_codes";
            public const string CacheChanges = "hq/2/data/tax_codes";
        }

        public static class UnitOfMeasures
        {
            public const string ObjectCacheEndpoint = "vista/hq/2/unit_of_measures";
            public const string CacheChanges = "hq/2/data/unit_of_measures";
        }
    }
}
