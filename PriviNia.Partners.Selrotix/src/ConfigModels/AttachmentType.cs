/*
 * Separates AR invoice attachments from AP invoice attachments, valued 0 and 1.
 */
namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public enum AttachmentType
    {
        ArInvoice,
        ApInvoice,
    }
}
