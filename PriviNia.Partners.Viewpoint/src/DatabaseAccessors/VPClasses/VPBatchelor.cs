/*
 * Generic batch wrapper holding a list of records, the source and table names taken from an
 * IVPTemplate, a batch month string and a validation flag.
 */
using System;
using System.Collections.Generic;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Viewpoint.Extensions;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses
{
    public class VPBatchelor<T> : VpRecord
    {
        public List<T> records { get; set; }
        public string batchMonth { get; set; }
        public string batchSource { get; set; }
        public string batchTable { get; set; }
        public bool isValidated { get; set; }

        public VPBatchelor(List<T> records, IVPTemplate template, int company)
        : base(company, template.recordType)
        {
            // A null list becomes an empty one, so records is never null after construction.
            this.records = records ?? new List<T>();
            this.batchSource = template.templateName;
            this.batchTable = template.tableName;
            this.BatchNumber = -1;
            this.isValidated = false;
            // Text for midnight on the first day of the current month, with no leading zero on the
            // month; the inherited BatchMonth is left null.
            this.batchMonth  = $"{DateTime.Today.Year}-{DateTime.Today.Month}-01 00:00:00";
        }
    }
}
