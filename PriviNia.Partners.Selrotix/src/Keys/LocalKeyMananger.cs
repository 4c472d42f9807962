/*
 * Records each key as an empty file in a directory, with the entity type name, service database ID
 * and key ID joined by hyphens in the file name; file contents are never read. WriteKey and
 * WriteKeys create these files, ReadKeys parses every file name back into a KeyInfo, and FindKey
 * looks up one file by type and ID prefix. GetDirectory creates the directory on demand before any
 * file is read or written, so it need not exist beforehand.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Linq;
using System.Threading.Tasks;


namespace PriviNia.Partners.Selrotix.Keys
{
    /// <summary>
    /// This provides an implementation of <see cref="IKeyWriter" />
    /// and <see cref="IKeyReader" /> that will write files to the local file system.
    /// </summary>
    public class LocalKeyMananger : IKeyWriter, IKeyReader
    {
        /// <summary>
        /// The directory path where the keys are stored.
        /// </summary>
        public string DirectoryPath { get; }

        /// <summary>
        /// A <see cref="LocalKeyMananger" /> that will write to a specific directory.
        /// </summary>
        /// <param name="directoryPath"></param>
        public LocalKeyMananger(string directoryPath)
        {
            DirectoryPath = directoryPath;
        }

        private string GetDirectory()
        {
            // CreateDirectory has no effect when the directory already exists, so it can run on
            // every call.
            Directory.CreateDirectory(DirectoryPath);
            return DirectoryPath;
        }


        /// <summary>
        /// A key ID of 0 is accepted, but the service database ID must be positive. Writing the
        /// same triple again overwrites the same empty file, while a different key ID for the same
        /// type and ID adds a second file that FindKey then rejects.
        /// </summary>
        public Task WriteKey(Type viewpointType, int serviceDbId, long keyId, string jobId)
        {
            if (keyId < 0)
            {
                throw new ArgumentException("Key ID cannot be less than 0.", nameof(keyId));
            }

            if (serviceDbId <= 0)
            {
                throw new ArgumentException($"Object provided must exist in Velrilin.", nameof(serviceDbId));
            }

            var directory = GetDirectory();
            var fileName = CreateFileName(viewpointType, serviceDbId, keyId);
            File.WriteAllText(Path.Combine(directory, fileName), string.Empty);
            // The work is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        public async Task WriteKeys(Type viewpointType, Dictionary<int, long> serviceDbIdKeyIdPairs, string jobId)
        {
            foreach (var pair in serviceDbIdKeyIdPairs)
            {
                // Pairs are written one at a time; if one throws, the loop stops and files already
                // written stay on disk.
                await WriteKey(viewpointType, pair.Key, pair.Value, jobId);
            }
        }

        public Task<KeyInfo[]> ReadKeys()
        {
            var directoryInfo = new DirectoryInfo(GetDirectory());
            // Any file in the directory whose name does not parse makes the whole read throw.
            return Task.FromResult(directoryInfo.GetFiles().Select(fi => ParseFileName(fi.Name)).ToArray());
        }

        private string CreateFileName(Type viewpointType, int serviceDbId, long keyId)
        {
            // ObjectContext.GetObjectType maps an Entity Framework proxy type to its entity type,
            // so proxies and plain entities give the same name, e.g. "Customer-42-7".
            return $"{ObjectContext.GetObjectType(viewpointType).Name}-{serviceDbId}-{keyId}";
        }

        private KeyInfo ParseFileName(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            // "Customer-42-7" splits into "Customer", "42" and "7"; a non-numeric ID part makes
            // Parse throw a FormatException.
            var splitted = fileName.Split('-');
            if (splitted.Length != 3)
            {
                throw new ArgumentException($"File name {fileName} doesn't split into three parts.", nameof(fileName));
            }

            return new KeyInfo
            {
                Type = splitted[0],
                ServiceDbId = int.Parse(splitted[1]),
                KeyId = long.Parse(splitted[2])
            };
        }

        /// <summary>
        /// Returns key of the type/id specified, null if none found.
        /// </summary>
        public Task<long?> FindKey(Type viewpointType, int serviceDbId)
        {
            if (serviceDbId <= 0)
            {
                throw new ArgumentException($"Object provided must exist in Velrilin's service database.",
                    nameof(serviceDbId));
            }

            var directoryInfo = new DirectoryInfo(GetDirectory());
            var typeName = ObjectContext.GetObjectType(viewpointType).Name;
            // The wildcard matches every key ID recorded for this type and ID.
            var files = directoryInfo.GetFiles($"{typeName}-{serviceDbId}-*");
            if (files.Length > 1)
            {
                throw new InvalidOperationException($"Multiple keys were recorded for record type {typeName}, " +
                                                    $"service database ID {serviceDbId}. " +
                                                    "This should not happen.");
            }

            if (files.Length == 0)
            {
                return Task.FromResult(default(long?));
            }

            return Task.FromResult<long?>(ParseFileName(files[0].Name).KeyId);
        }
    }
}
