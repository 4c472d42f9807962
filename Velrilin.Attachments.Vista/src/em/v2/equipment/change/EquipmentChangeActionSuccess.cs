/*
 * Carries the company number, KeyID and Equipment code that identify one equipment record.
 */
namespace Velrilin.Attachments.Vista.em.v2.equipment.change
{
    public class EquipmentChangeActionSuccess
    {
        public int EMCo { get; set; }

        public int KeyID { get; set; }

        public string Equipment { get; set; }
    }
}
