/*
 * Names the API root, the action processor name and the path of the write-to-FTP action that sits
 * under that root.
 */
namespace PriviNia.Partners.GenericConnector.ActionProcessors
{
    public static class Constants
    {
        public const string ApiRoot = "universal_file/app/1/files";
        public const string ActionProcessorName = "universal_file/app/1/files Action Processor";
        public const string WriteToFtpAction = "universal_file/app/1/files/write_to_ftp";
    }
}
