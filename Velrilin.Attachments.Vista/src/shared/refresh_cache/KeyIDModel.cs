/*
 * Carries one integer KeyID, inherited by the payment history models.
 */
using FluentValidation;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public class KeyIDModel
    {
        public int KeyID { get; set; }
    }
}
