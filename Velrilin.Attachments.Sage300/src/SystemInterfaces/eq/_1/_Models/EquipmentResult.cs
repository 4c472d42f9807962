/*
 * Minimal shape carrying only an equipment identifier, with default Json.NET settings.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models
{
    public class EquipmentResult
    {
        public string Equipment { get; set; }
    }
}
