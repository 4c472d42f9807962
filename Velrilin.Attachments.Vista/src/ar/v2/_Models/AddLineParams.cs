/*
 * Groups a line's JSON, its line number, the open database transaction and related form, batch and
 * company settings into single parameter objects, with CreditMemoApplyProperties holding an
 * AppliedMth and AppliedTrans pair.
 */
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.ar.v2._Models
{
    public class AddLineParams
    {
        public Form Form { get; set; }
        public BatchEntryConfig BatchEntryConfig { get; set; }
        public JObject Line { get; set; }
        public IDictionary<string, object> SavedRecordSet { get; set; }
        /// <summary>
        /// Only a reference is held here; nothing in this class opens, commits or disposes the
        /// transaction.
        /// </summary>
        public IDbTransaction Transaction { get; set; }
        public HQCoRecord CompanyInfo { get; set; }
        public int LineNumber { get; set; }
        /// <summary>
        /// GLCo is nullable, so null is kept distinct from company 0.
        /// </summary>
        public int? GLCo { get; set; }
        public CreditMemoApplyProperties CreditMemoApplyProperties { get; set; }
    }

    public class CreditMemoApplyProperties
    {
        public string AppliedMth { get; set; }
        /// <summary>
        /// A plain int, so it reads 0 when not set, unlike the nullable AppliedTrans on
        /// ARTHParameters.
        /// </summary>
        public int AppliedTrans { get; set; }
    }
}
