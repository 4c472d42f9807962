using System.Collections.Generic;

namespace LibFileSystem
{
    /// <summary>
    /// Interface for file system and file handling methods for use in libraries that access the file system
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// Reads a list of files that match an index query, which will be performed by the caller.
        /// </summary>
        /// <param name="fileLocation">The directory in which to look for the file</param>
        /// <param name="fileNameSearchSubstring">The substring parameter that describes the file to be found</param>
        IList<SystemFile> ReadFiles(string fileLocation, string fileNameSearchSubstring);

        /// <summary>
        /// Moves a list of files that match an index query, which will be performed by the caller from one folder to another
        /// </summary>
        /// <param name="srcDir">The directory in which the files exist</param>
        /// <param name="targetDir">The directory in which to move the files to</param>
        /// <param name="fileNameSearchSubstring">The substring parameter that describes the file to be found</param>
        void MoveFiles(string srcDir, string targetDir, string fileNameSearchSubstring);

        /// <summary>
        /// Given the content of a file, creates the file on the filesystem.
        /// </summary>
        void CreateFile(byte[] file, string targetDir, string fileName, string fileExtension);

        /// <summary>
        /// Removes a file using the file name and path provided. 
        /// </summary>
        void RemoveFile(string filePathAndName);

    }
}
