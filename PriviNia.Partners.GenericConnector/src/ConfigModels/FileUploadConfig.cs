/*
 * Upload settings shared by the file system and FTP sources: the target object name, a file type
 * override and extra object names.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    public abstract class FileUploadConfig
    {
        public string ObjectName { get; set; }
        public string FileTypeOverride { get; set; }
        public List<string> AdditionalObjectNames { get; set; }
    }
}
