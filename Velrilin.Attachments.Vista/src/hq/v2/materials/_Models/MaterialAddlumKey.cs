/*
 * Identifies one HQMU row: the material key plus its UM code.
 */
namespace Velrilin.Attachments.Vista.hq.v2.materials._Models
{
    public class MaterialAddlumKey : MaterialsChangeKey
    {
        public string UM { get; set; }
    }
}
