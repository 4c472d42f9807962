/*
 * Upload settings for one file fetched from a remote path.
 */
namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public class FtpFileConfig : FileUploadConfig
    {
        public string FilePath { get; set; }
    }
}
