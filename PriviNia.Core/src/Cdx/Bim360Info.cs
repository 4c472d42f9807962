/*
 * Holds the access and refresh tokens plus the hub, project, submittal-container and RFI-container
 * identifiers for one linked project.
 */
namespace PriviNia.Core.Cdx
{
    public class Bim360Info
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string HubId { get; set; }
        public string ProjectId { get; set; }
        public string SubmittalContainer { get; set; }
        public string RfiContainer { get; set; }
    }
}
