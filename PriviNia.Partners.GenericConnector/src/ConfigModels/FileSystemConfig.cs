/*
 * Settings for picking up upload files from a local directory by search pattern, optionally moving
 * them afterwards.
 */
namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class FileSystemConfig : FileUploadConfig
    {
        public string FileDirectory { get; set; }
        public string FileSearchPattern { get; set; }
        public bool MoveToProcessedFolder { get; set; }
    }
}
