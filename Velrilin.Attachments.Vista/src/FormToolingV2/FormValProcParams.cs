/*
 * Holds a ValProc name with one parameter's order and value.
 */
namespace  Velrilin.Attachments.Vista.FormToolingV2 
{
    public class FormValProcParams
    {
        public string ValProc { get; set; }

        public int ValParamOrder { get; set; }

        public string ValParamValue { get; set; }
    }
}
