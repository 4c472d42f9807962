/*
 * Carries one CacheWriterObjectConfig section per payroll data object, on top of the
 * CacheWriterConfigV2 base. PrCacheWriter reads each of the 25 sections through Config and passes
 * it to exactly one RegisterDataReader call along with its pointer.
 */
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1
{
    public class PrCacheWriterConfig : CacheWriterConfigV2
    {
        /// <summary>
        /// The properties are not in registration order, and their names are not derived from the
        /// pointers: FringesConfig feeds fringes, PaysConfig feeds pays, and UnionItemConfig feeds
        /// union_items. Adding an object therefore means adding a property here and naming it in
        /// the PrCacheWriter constructor.
        /// </summary>
        public CacheWriterObjectConfig EmployeeStateConfig { get; set; }
        public CacheWriterObjectConfig EmployeeConfig { get; set; }
        public CacheWriterObjectConfig EmployeeTotalsConfig { get; set; }
        public CacheWriterObjectConfig EmployeeDeductionsConfig { get; set; }
        public CacheWriterObjectConfig EmployeeFringeConfig { get; set; }
        public CacheWriterObjectConfig EmployeePayConfig { get; set; }
        public CacheWriterObjectConfig EmployeeTaxConfig { get; set; }
        public CacheWriterObjectConfig PayCheckConfig { get; set; }
        public CacheWriterObjectConfig PayCheckFringeConfig { get; set; }
        public CacheWriterObjectConfig FringesConfig { get; set; }
        public CacheWriterObjectConfig UnionConfig { get; set; }
        public CacheWriterObjectConfig UnionLocalConfig { get; set; }
        public CacheWriterObjectConfig UnionClassConfig { get; set; }
        public CacheWriterObjectConfig UnionItemConfig { get; set; }
        public CacheWriterObjectConfig PayGroupConfig { get; set; }
        public CacheWriterObjectConfig LocalTaxGroupConfig { get; set; }
        public CacheWriterObjectConfig StateTaxGroupConfig { get; set; }
        public CacheWriterObjectConfig FederalTaxGroupConfig { get; set; }
        public CacheWriterObjectConfig DepartmentConfig { get; set; }
        public CacheWriterObjectConfig DeductionsConfig { get; set; }
        public CacheWriterObjectConfig PaysConfig { get; set; }
        public CacheWriterObjectConfig CertifiedClassesConfig {get;set;}
        public CacheWriterObjectConfig PayCheckDeductionConfig { get; set; }
        public CacheWriterObjectConfig PayCheckTaxConfig { get; set; }
        public CacheWriterObjectConfig PayCheckPayIdsConfig { get; set; }
    }

}
