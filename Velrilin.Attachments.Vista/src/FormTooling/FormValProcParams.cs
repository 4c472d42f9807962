/*
 * Holds one validation procedure name together with one parameter's position and value.
 */
namespace Velrilin.Attachments.Vista.FormTooling
{
    public class FormValProcParams
    {
        public string ValProc { get; set; }
        public int ValParamOrder { get; set; }
        public string ValParamValue { get; set; }
    }
}
