/*
 * Wraps the Batch element that is sent inside a Process request.
 */
namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels
{
    public class Process
    {
        public Batch Batch { get; set; }
    }
}
