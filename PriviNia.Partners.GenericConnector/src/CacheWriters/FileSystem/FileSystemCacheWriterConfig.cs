/*
 * Configuration for the file-system cache writer. The writer config carries one
 * FileDiscoveryConfiguration, which names the local directory to scan and the regex tested against
 * each file name in it, plus the system interface settings that ISystemInterfaceConfig requires.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector.CacheWriters;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using PriviNia.Partners.GenericConnector.CacheWriters.FileSystem;
using ServiceConfigSchema = PriviNia.Core.ServiceConfigSchema;

namespace PriviNia.Partners.GenericConnector.CacheWriters.FileSystem
{
    public class FileSystemCacheWriterConfig : CacheWriterConfigV2, ISystemInterfaceConfig
    {
        public FileDiscoveryConfiguration FileDiscoveryConfiguration { get; set; }
     
        [ServiceConfigSchema.Attributes.Title("System interface configuration")]
        public SystemInterfaceConfig SystemInterfaceConfig { get; set; }
    }

    public class FileDiscoveryConfiguration : CacheWriterObjectConfig
    {
        [ServiceConfigSchema.Attributes.Title("Directory")]
        [ServiceConfigSchema.Attributes.Description(@"Directory for which to use the search criteria")]
        public string DirectoryPath { get; set; }

        [ServiceConfigSchema.Attributes.Title("File Matching Regex")]
        [ServiceConfigSchema.Attributes.Description("This configuration sets how the files to upload will be discovered. It will be interpreted as a regular expression, and matched against all files found in the directory configured with the extension. Examples: 1) .csv$  2) ^FileName \r\n Example 1 matches a file type, 2 matches a filename that starts with 'FileName', The possibilities are endless :)")]
        public string FileMatchRegex { get; set; }
    }
}
