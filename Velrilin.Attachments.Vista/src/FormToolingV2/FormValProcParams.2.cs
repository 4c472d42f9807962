/*
 * Holds a procedure name, an ordering number and a value string as plain settable properties.
 */
namespace Velrilin.Attachments.Vista.FormToolingV2
{
    public class FormValProcParams
    {
        public string ValProc { get; set; }
        public int ValParamOrder { get; set; }
        public string ValParamValue { get; set; }
    }
}
