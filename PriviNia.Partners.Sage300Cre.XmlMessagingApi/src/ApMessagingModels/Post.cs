/*
 * Holds the request sections. A section left null is left out of the XML, so one message can carry
 * a single step.
 */
namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Post
    {
        public Process Process { get; set; }

        public ReserveResources ReserveResources { get; set; }

        public ReleaseResources ReleaseResources { get; set; }
    }
}
