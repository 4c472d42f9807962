using PriviNia.Partners.Sage100Contractor.Models;
using static PriviNia.Partners.Sage100Contractor.Sage100ContractorDownloaderConnector;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Keys
{
    /// <summary>
    /// Loccal key manager that writes files locally to a key.
    /// </summary>
    public class LocalKeyMananger : IKeyWriter, IKeyReader
    {
        /// <summary>
        /// Directory that this key manager reads from.
        /// </summary>
        public string DirectoryPath { get; }

        /// <summary>
        /// Constructor that sets up the directory.
        /// </summary>
        /// <param name="directoryPath">Directory path.</param>
        public LocalKeyMananger(string directoryPath)
        {
            this.DirectoryPath = directoryPath;
        }

        /// <summary>
        /// Gets the directory specified.
        /// </summary>
        /// <returns>Directory.</returns>
        private string GetDirectory(int orgId)
        {
            // Each organization gets its own subdirectory under DirectoryPath, named by its
            // numeric ID, for example 42 gives DirectoryPath\42. The separator is a literal
            // backslash, so the path assumes Windows.
            string organizationDirectory = $"{DirectoryPath}\\{orgId}";
            // CreateDirectory does nothing if the folder exists, so reads of an organization with
            // no keys return an empty result instead of failing.
            System.IO.Directory.CreateDirectory(organizationDirectory);

            return organizationDirectory;
        }

        /// <summary>
        /// Writes a key.
        /// </summary>
        /// <typeparam name="T">Type of the service database object.</typeparam>
        /// <param name="sdbObject">Service database object.</param>
        /// <param name="id">Original downloader ID.</param>
        public Task WriteKey<T>(T sdbObject, string id, XElement sdbStatus, XElement sdbError) where T : Sage100ContractorBase
        {

            // validate
            if(sdbObject == null)
            {
                throw new ArgumentNullException(nameof(sdbObject));
            }

            if(string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException("ID cannot be null or empty.", nameof(id));
            }

            // Objects without a positive ServiceDbId cannot be keyed, because the ID is part of
            // the file name that FindKey searches on.
            if(sdbObject.ServiceDbId <= 0)
            {
                throw new ArgumentException("Object provided must exist in Velrilin.", nameof(sdbObject));

            }

            string directory = this.GetDirectory(sdbObject.OrganizationId);

            string fileName = this.CreateFileName(sdbObject, id);

            // write file with no content
            File.WriteAllText(Path.Combine(directory, fileName), string.Empty);

            return Task.FromResult(0);
        }

        /// <summary>
        /// Writes a key for the given items.
        /// </summary>
        /// <typeparam name="T">Type of the service database object.</typeparam>
        /// <param name="items">Items.</param>
        public Task WriteKeys<T>(IEnumerable<SdbResponseBatchItem<T>> items) where T : Sage100ContractorBase
        {
            if (items == null || !items.Any())
            {
                throw new ArgumentNullException(nameof(items));
            }

            foreach (SdbResponseBatchItem<T> item in items)
            {
                // Unlike WriteKey, batch items are not checked for a null object, a blank ID or a
                // ServiceDbId of zero or below.
                string directory = this.GetDirectory(item.Sage100Object.OrganizationId);

                string fileName = this.CreateFileName(item.Sage100Object, item.NewId);

                // write file with no content
                File.WriteAllText(Path.Combine(directory, fileName), string.Empty);
            }

            return Task.FromResult(0);
        }

        /// <summary>
        /// Reads keys.
        /// </summary>
        /// <param name="orgId">Organization ID.</param>
        /// <returns>List of keys.</returns>
        public Task<KeyInfo[]> ReadKeys(int orgId)
        {
            // Every file in the organization folder must follow the key name pattern; one foreign
            // file makes ParseFileName throw and fails the whole read.
            return Task.FromResult(new DirectoryInfo(this.GetDirectory(orgId)).GetFiles().Select(fi =>
             {
                 return this.ParseFileName(fi.Name);
             }).ToArray());
        }

        /// <summary>
        /// Creates a file name.
        /// </summary>
        /// <typeparam name="T">Type of the service database object.</typeparam>
        /// <param name="viewpointObject">Object.</param>
        /// <param name="id">ID.</param>
        /// <returns>File name.</returns>
        private string CreateFileName<T>(T viewpointObject, string id) where T : Sage100ContractorBase
        {
            if (viewpointObject == null)
            {
                throw new ArgumentNullException(nameof(viewpointObject));
            }
            // The format is type---serviceDbId---id, for example Job---17---abc. An ID that itself
            // contains "---" produces a name that ParseFileName cannot split back into three
            // parts.
            return $"{ viewpointObject.GetType().Name }---{ viewpointObject.ServiceDbId }---{ id }";
        }

        /// <summary>
        /// Parses a file name of a key.
        /// </summary>
        /// <param name="fileName">File name of the key.</param>
        /// <returns><see cref="KeyInfo"/> with the information parsed from the file name.</returns>
        private KeyInfo ParseFileName(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            var parts = fileName.Split(new string[] { "---" }, StringSplitOptions.None);

            if (parts.Length != 3)
            {
                throw new ArgumentException("File name " + fileName + " doesn't split into three parts.", nameof(fileName));
            }
            var keyInfo = new KeyInfo
            {
                Type = parts[0],
                ServiceDbId = int.Parse(parts[1]),
                Id = parts[2]
            };

            return keyInfo;
        }

        /// <summary>
        /// Finds a particular key of an object.
        /// </summary>
        /// <typeparam name="T">Type of object.</typeparam>
        /// <param name="sdbObject">Service database object.</param>
        /// <returns>Key ID.</returns>
        public Task<string> FindKey<T>(T sdbObject) where T : Sage100ContractorBase
        {
            if (sdbObject == null)
            {
                throw new ArgumentNullException(nameof(sdbObject));
            }

            int serviceDbId = sdbObject.ServiceDbId;

            if(serviceDbId <= 0)
            {
                throw new ArgumentException("Object provided must exist in Velrilin.", nameof(sdbObject));
            }

            var directory = new DirectoryInfo(this.GetDirectory(sdbObject.OrganizationId));
            string type = sdbObject.GetType().Name;
            // The pattern matches any ID for this type and ServiceDbId. Writing a second ID for
            // the same object leaves two files, which the check below turns into an error instead
            // of a choice between them.
            var files = directory.GetFiles($"{type}---{serviceDbId}---*");

            if(files.Length > 1)
            {
                throw new InvalidOperationException($"Multiple keys were recorded for record type {type}, service database ID {serviceDbId}. " +
                    $"This should not happen.");
            }

            if(files.Length == 0)
            {
                // A null result means no key has been recorded for this object.
                return Task.FromResult((string)null);
            }

            return Task.FromResult(this.ParseFileName(files[0].Name).Id);

        }

    }
}
