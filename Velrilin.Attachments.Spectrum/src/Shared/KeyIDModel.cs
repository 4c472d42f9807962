/*
 * Wraps a single integer KeyID property.
 */
namespace Velrilin.Attachments.Spectrum.Shared
{
    public class KeyIDModel
    {
        public int KeyID { get; set; }
    }
}
