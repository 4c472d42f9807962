/*
 * Identifies one SLCT compliance row either by KeyID or by SLCo, SL, CompCode and Seq. A KeyID of
 * 0 makes the change handler look the row up from the other four fields.
 */
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.sl.v2.compliances.Models
{
    public class ComplianceKey
    {
        public int SLCo { get; set; }
        public string SL { get; set; }
        public string CompCode { get; set; }
        public int Seq { get; set; }
        public long KeyID { get; set; }
    }
}
