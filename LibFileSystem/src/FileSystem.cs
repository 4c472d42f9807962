using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GnetLogger;

namespace LibFileSystem
{
    /// <summary>
    /// This class is an implementation of the IFileSystem class.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        private readonly ILogger log;

        public FileSystem(ILogger log)
        {
            this.log = log;
        }

        /// <summary>
        /// Give an give the base directory of the original file owner and a search term you wish to search for files within the base directory.
        /// This method will find all files within the base directory that contain the passed search term and return them as a list.
        /// This method will not check for sub-directories within the base directory.
        /// As such, the base directory should be the exact path of the folder containing the input files you want to search. 
        /// </summary>
        /// <param name="fileLocation">The location of the base directory of the original file owner. Can be either forward slash (more correct) or backslash (more ms-like).</param>
        /// <param name="fileNameSearchSubstring">The substring of the file inside fileLocation to use to find a list of files relative to fileLocation.</param>
        /// <returns>List of files found within the base directory (fileLocation) with fileNameSearchSubstring within the file name.</returns>
        public IList<SystemFile> ReadFiles(string fileLocation, string fileNameSearchSubstring)
        {
            // A null, empty or whitespace term is rejected before the directory check, so it
            // throws instead of logging.
            if (string.IsNullOrWhiteSpace(fileNameSearchSubstring)) throw new ArgumentNullException(nameof(fileNameSearchSubstring));
            if (!Directory.Exists(fileLocation))
            {
                log.ErrorFormat("The provided directory location {0} does not exist.", fileLocation);
                // Callers must handle null here and on any read error, not only an empty list.
                return null;
            }
            List<SystemFile> systemFiles = new List<SystemFile>();
            try
            {
                // The pattern is the substring wrapped in wildcards, so "inv" matches "inv.pdf"
                // and "2024_inv_a.txt". Every matching file is read fully into memory; one
                // unreadable file fails the whole call and yields null rather than a partial list.
                systemFiles.AddRange(Directory.GetFiles(fileLocation, "*" + fileNameSearchSubstring + "*", SearchOption.TopDirectoryOnly)
                    .Select(file => new SystemFile { FileContent = File.ReadAllBytes(file), FileNamePlusExtension = Path.GetFileName(file) }));
                return systemFiles;
            }
            catch (Exception ex)
            {
                log.ErrorFormat("Error retrieving files named like '{0}' from directory {1}: {2}", fileNameSearchSubstring ?? "<No substring provided>",
                    fileLocation ?? "<No directory provided>", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// This is a simplified method for reading a single file from disk. It does not check for parameters.
        /// Please note that this method does not involve the IFileSystem interface.
        /// </summary>
        /// <param name="filePath">The full file path to retrieve the file from disk.</param>
        /// <returns>A file located at the file path with its byte content and its original file name.</returns>
        public static SystemFile ReadFile(string filePath)
        {
            return new SystemFile { FileContent = File.ReadAllBytes(filePath), FileNamePlusExtension = Path.GetFileName(filePath) };
        }

        /// <summary>
        /// Given a base directory and a search term you wish to search for files within the base directory, this method will find all files
        /// that contain the passed search term and move them to the target directory.
        /// If a file with the same name exists in the target directory, it will increment the file name to append the file.
        /// </summary>
        /// <param name="srcDir">The base directory in which all the files reside. Can use either forward / or backslashes.</param>
        /// <param name="fileNameSearchSubstring">The substring to search for in file names within the source directory.</param>
        /// <param name="targetDir">The target directory to move all files being searched from srcDir and move them to. Can use either forward / or backslashes.</param>
        public void MoveFiles(string srcDir, string targetDir, string fileNameSearchSubstring)
        {
            // Both paths get a trailing '/' so a directory given without a separator still
            // combines correctly.
            var sourceDir = NormalizePath(srcDir);
            var targetDirNormalized = NormalizePath(targetDir);
            if (string.IsNullOrWhiteSpace(fileNameSearchSubstring)) throw new ArgumentNullException(nameof(fileNameSearchSubstring));
            if (!Directory.Exists(sourceDir))
                throw new ArgumentException($"Error moving filesThe provided source directory location ({sourceDir}) does not exist.", nameof(srcDir));
            if (!Directory.Exists(targetDirNormalized))
            {
                log.ErrorFormat("Error moving filesThe provided target directory location ({0}) does not exist.", targetDirNormalized);
                throw new ArgumentException($"Error moving filesThe provided target directory location ({targetDirNormalized}) does not exist.", nameof(targetDir));
            }
            // Files are moved one at a time; if a move fails, files already moved stay in the
            // target and the rest stay in the source.
            foreach (var file in Directory.GetFiles(sourceDir, "*" + fileNameSearchSubstring + "*", SearchOption.TopDirectoryOnly))
            {
                var fileName = Path.GetFileName(file);
                if (File.Exists(Path.Combine(targetDirNormalized, fileName)))
                {
                    // Rename the file, as to make sure that the information is never lost or overwritten.
                    log.WarnFormat("File {0} already exists in target directory {1}. Appending a number to file to prevent overwriting existing file.", fileName, targetDirNormalized);
                    // This returns a full path, so only its file name is kept for the Path.Combine
                    // below, and the move lands on the numbered name.
                    fileName = Path.GetFileName(AppendNumberToFileNameIfFileExists(Path.Combine(targetDirNormalized, fileName)));
                }
                try
                {
                    File.Move(file, Path.Combine(targetDirNormalized, fileName));
                }
                catch (Exception ex)
                {
                    throw new Exception($"Error while moving file from {sourceDir} to {targetDirNormalized}: {ex.Message}", ex);
                }
            }
        }

        /// <summary>
        /// Give a file path (including name and extension) it will check if that File exists. 
        /// If it does exist, then it will parse out the file name and append a number in parenthesis to the end of it. (e.g. 1)
        /// It will continue to increment this number until it finds a suitable file name that does not exist.
        /// </summary>
        public static string AppendNumberToFileNameIfFileExists(string file, string ext = "")
        {
            if (File.Exists(file))
            {
                // Set initial components of files for appending numbers each iteration.
                var directory = Path.GetDirectoryName(file);
                var fileName = Path.GetFileNameWithoutExtension(file);
                var extension = string.Empty;
                // An explicit ext overrides the existing extension and must include its leading
                // dot, as Path.GetExtension returns ".txt".
                extension = ext == string.Empty ? Path.GetExtension(file) : ext;
                var count = 0;
                // Only a number in parentheses at the very end of the name counts, e.g. "report
                // (3)" but not "report (3) final".
                var regex = new Regex(@"\(([0-9]+)\)$");
                var match = regex.Match(fileName);
                // A name without a number gets a space before the parentheses, "report" becoming
                // "report (1)"; a numbered name already has its space, so "report (3)" becomes
                // "report (4)".
                string insertString = " ";
                if (match.Success)
                {
                    insertString = string.Empty;
                    var insideParenthsis = match.Groups[1].Captures[0].Value;
                    // int.Parse throws on a number beyond Int32 range, such as "(99999999999)".
                    count = int.Parse(insideParenthsis);
                    // Replace removes every occurrence of that parenthesised number in the name,
                    // not just the trailing one.
                    fileName = fileName.Replace("(" + insideParenthsis + ")", "");
                }
                // The while loop is dependent on whether or not the file already exists with this number appended to it. If it does exist, append the name with
                // parenthesis around the next number and continue this loop until a fresh name is found.
                // Files that already have a number appended on the file name, such as report (100), continue counting from that number.
                do
                {
                    // Counting resumes from the captured number, so "a (5).txt" tries "a (6).txt"
                    // first.
                    ++count;
                    file = Path.Combine(directory, $"{fileName}{insertString}({count}){extension}");
                } while (File.Exists(file));
            }
            // A path that does not exist is returned unchanged.
            return file;
        }

        /// <inheritdoc/>
        public void CreateFile(byte[] fileBytes, string targetDir, string fileName, string fileExtension)
        {
            var targetDirNormalized = NormalizePath(targetDir);
            try
            {
                if (!Directory.Exists(targetDirNormalized))
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(targetDirNormalized);
                }
                // The name is built by concatenation, giving "dir/" + "report" + "." + "pdf" =
                // "dir/report.pdf"; the extension must be passed without its dot or it doubles.
                var path = targetDirNormalized + fileName + "." + fileExtension;
                // Closing the handle matters, since WriteAllBytes would fail on a file still held
                // open.
                File.Create(path).Close();
                File.WriteAllBytes(path, fileBytes);
            }
            catch (Exception ex)
            {
                throw new Exception("Error creating file on disk: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Arbitrary method for removing a file directly from disk at the file's location.
        /// </summary>
        public void RemoveFile(string filePathAndName)
        {
            try
            {
                // File.Delete does not throw when the file is absent, so removing a missing file
                // succeeds silently.
                File.Delete(filePathAndName);
            }
            catch (Exception ex)
            {
                throw new Exception($"Error removing file {filePathAndName} : {ex.Message}", ex);
            }
        }

        /// <summary>
        /// When you have arbitrary methods for reading and writing attachments, there are often inconsistencies, such as a field that allows specifying a file directory that does
        /// not have a trailing slash at the end of the directory. This method normalizes that with a trailing '/' character.
        /// </summary>
        public static string NormalizePath(string path)
        {
            // Only '/' is checked, so a path ending in a backslash still gets a '/' appended;
            // Windows accepts the mixed separators. A null path throws here.
            if (!path.EndsWith("/")) return path + "/";
            return path;
        }
    }
}
