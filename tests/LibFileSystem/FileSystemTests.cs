/*
 * Tests LibFileSystem.FileSystem against real folders under a fresh temp root. xUnit builds a new
 * instance for each test and calls Dispose afterwards, which deletes that root recursively. The
 * tests cover reading, moving, creating and removing files, the argument checks, and the rule that
 * numbers a file name already taken.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using GnetLogger;
using LibFileSystem;
using Xunit;

namespace PriviNia.Tests.FileSystems
{
    public class FileSystemTests : IDisposable
    {
        /// <summary>
        /// The GUID gives each test instance its own root, so tests never see each other's files.
        /// </summary>
        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fs_" + Guid.NewGuid())).FullName;
        private readonly FileSystem fs = new FileSystem(new Logger(typeof(FileSystemTests)));

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// CreateDirectory also creates any missing parent folders and returns a folder that
        /// already exists, so Dir("src/sub") works whether or not "src" is there.
        /// </summary>
        private string Dir(string name) => Directory.CreateDirectory(Path.Combine(root, name)).FullName;

        [Fact]
        public void ReadFiles_returns_top_level_files_whose_name_contains_the_term()
        {
            var src = Dir("src");
            File.WriteAllText(Path.Combine(src, "2024_inv_a.txt"), "A");
            File.WriteAllText(Path.Combine(src, "other.txt"), "B");
            // This file matches the term but sits in a subfolder, so it must not be returned.
            File.WriteAllText(Path.Combine(Dir("src/sub"), "inv_deep.txt"), "C");

            // "2024_inv_a.txt" matches because the term may appear anywhere in the name, not only
            // at its start; "other.txt" does not match.
            var file = Assert.Single(fs.ReadFiles(src, "inv"));

            Assert.Equal("2024_inv_a.txt", file.FileNamePlusExtension);
            Assert.Equal("A", Encoding.UTF8.GetString(file.FileContent));
        }

        [Fact]
        public void MoveFiles_moves_matching_files_and_numbers_a_name_taken_in_the_target()
        {
            var src = Dir("src");
            var target = Dir("target");
            File.WriteAllText(Path.Combine(src, "inv.pdf"), "new");
            File.WriteAllText(Path.Combine(src, "keep.pdf"), "k");
            File.WriteAllText(Path.Combine(target, "inv.pdf"), "old");

            fs.MoveFiles(src, target, "inv");

            Assert.Equal(new[] { "keep.pdf" }, Directory.GetFiles(src).Select(Path.GetFileName));
            // The file already in the target keeps both its name and its content.
            Assert.Equal("old", File.ReadAllText(Path.Combine(target, "inv.pdf")));
            // The moved file takes the first free numbered name: " (1)" goes before the extension.
            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "inv (1).pdf")));
        }

        [Fact]
        public void CreateFile_makes_missing_folders_and_RemoveFile_deletes_even_when_absent()
        {
            var dir = Path.Combine(root, "a", "b");

            // Neither "a" nor "b" exists yet; the extension is passed without a dot and the file
            // ends up as "report.pdf".
            fs.CreateFile(new byte[] { 1, 2 }, dir, "report", "pdf");

            var path = Path.Combine(dir, "report.pdf");
            Assert.Equal(new byte[] { 1, 2 }, FileSystem.ReadFile(path).FileContent);
            fs.RemoveFile(path);
            Assert.False(File.Exists(path));
            // A second removal of the now-missing file must return normally; an exception here
            // would fail the test.
            fs.RemoveFile(path);
        }

        [Fact]
        public void ReadFiles_rejects_a_blank_term_and_gives_null_for_a_missing_folder()
        {
            // A whitespace term throws ArgumentNullException, even though the folder is also
            // missing.
            Assert.Throws<ArgumentNullException>(() => fs.ReadFiles(Path.Combine(root, "none"), " "));
            // With a valid term, a missing folder gives null rather than an empty result.
            Assert.Null(fs.ReadFiles(Path.Combine(root, "none"), "inv"));
        }

        [Fact]
        public void MoveFiles_names_the_missing_folder_in_its_error()
        {
            var existing = Dir("src");
            var missing = Path.Combine(root, "none");

            // ParamName says which of the two folders was missing, "srcDir" or "targetDir".
            Assert.Equal("srcDir", Assert.Throws<ArgumentException>(() => fs.MoveFiles(missing, existing, "x")).ParamName);
            Assert.Equal("targetDir", Assert.Throws<ArgumentException>(() => fs.MoveFiles(existing, missing, "x")).ParamName);
            // Both folders exist here, so the empty term alone causes the ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => fs.MoveFiles(existing, existing, ""));
        }

        [Fact]
        public void AppendNumberToFileNameIfFileExists_counts_on_from_a_trailing_number()
        {
            var dir = Dir("n");
            foreach (var name in new[] { "report.txt", "a (5).txt", "a (6).txt" })
                File.WriteAllText(Path.Combine(dir, name), "");

            // A name that is not taken comes back unchanged.
            Assert.Equal(Path.Combine(dir, "free.txt"), FileSystem.AppendNumberToFileNameIfFileExists(Path.Combine(dir, "free.txt")));
            Assert.Equal(Path.Combine(dir, "report (1).txt"), FileSystem.AppendNumberToFileNameIfFileExists(Path.Combine(dir, "report.txt")));
            // A trailing " (5)" is read as a counter: counting goes on from 6, skips the existing
            // "a (6).txt", and lands on "a (7).txt".
            Assert.Equal(Path.Combine(dir, "a (7).txt"), FileSystem.AppendNumberToFileNameIfFileExists(Path.Combine(dir, "a (5).txt")));
            // With a new extension passed, the name is still numbered, giving "report (1).csv",
            // even though the folder holds only report.txt and no report.csv.
            Assert.Equal(Path.Combine(dir, "report (1).csv"), FileSystem.AppendNumberToFileNameIfFileExists(Path.Combine(dir, "report.txt"), ".csv"));
        }
    }
}
