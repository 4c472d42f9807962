/*
 * Gets records from the cloud's Selrotix object processor and sends back their keys and download
 * errors. GetFromObjectProcessor reads the stored keys through KeyManager and drops each record
 * that already has one, writing that key again instead. SetKeys and SetKey write keys through the
 * same KeyManager, tagged with the job id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Partners.Selrotix.Keys;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using static PriviNia.Partners.Selrotix.ViewpointObjectProcessor;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// What the download runners ask of the cloud's Selrotix object processor: the records to
    /// download, less those whose key is already stored, and the keys and download errors that
    /// they send back. Keys are written through the KeyManager, to the cloud and to a local folder.
    /// </summary>
    public class SelrotixDownloadClient
    {
        public IPriviNiaApiCommunicator ApiCommunicator { get; }
        private Organization Org { get; }
        private Guid JobId { get; }
        internal KeyManager KeyManager { get; }

        public SelrotixDownloadClient(ILogger log, IPriviNiaApiCommunicator apiCommunicator, Organization org, Guid jobId)
        {
            ApiCommunicator = apiCommunicator;
            Org = org;
            JobId = jobId;
            // Keys are kept locally under Viewpoint\Download\Keys, in the folder named by the
            // SqliteDbLocation environment variable, or in the common application data folder when
            // that variable is not set. The same local manager is passed as both of KeyManager's
            // last two arguments.
            var localKeyMgr = new LocalKeyMananger(
               Path.Combine(System.Environment.GetEnvironmentVariable("SqliteDbLocation")
                   ?? System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
                   "Viewpoint\\Download\\Keys"));
            KeyManager = new KeyManager(log, new HttpKeyWriter(apiCommunicator, Org), localKeyMgr, localKeyMgr);
        }

        public async Task<IEnumerable<T>> GetFromObjectProcessor<T>(string objectName)
           where T : class
        {
            var objects = await ApiCommunicator.GetAsync<IEnumerable<T>>(
                $"api/Organization/{Org.Id}/Partners/Selrotix/{objectName}");
            // Only record types carry a ServiceDbId to match against stored keys; any other type
            // comes back exactly as read.
            if (!typeof(T).Is<ViewpointRecordBase>())
                return objects;

            var ret = new List<T>();
            var existingKeysWithInfo = await KeyManager.ReadKeys();
            // The stored keys of this type are indexed by ServiceDbId. When one ServiceDbId has
            // several keys, the last one read wins: 100 then 105 for ServiceDbId 7 gives 105. A
            // null from ReadKeys leaves existingKeys null, so every record is returned.
            var existingKeys = existingKeysWithInfo?
                .Where(k => k.Type == typeof(T).Name)
                .GroupBy(k => k.ServiceDbId)
                .Select(k => new { ServiceDbId = k.Key, KeyId = k.Last().KeyId })
                .ToDictionary(d => d.ServiceDbId, d => d.KeyId);
            foreach (var record in objects)
            {
                var sdbId = (record as ViewpointRecordBase).ServiceDbId;
                if (existingKeys?.ContainsKey(sdbId) ?? false)
                {
                    // A record that already has a key is not returned; its key is written again
                    // instead, one await at a time.
                    await SetKey(typeof(T), sdbId, existingKeys[sdbId]);
                }
                else
                {
                    ret.Add(record);
                }
            }
            return ret;
        }

        public Task SetErrors(Type viewpointType, DownloadErrorParameters[] downloadErrors)
        {
            return ApiCommunicator.PostAsync($"api/Organization/{Org.Id}/Partners/Selrotix/SetDownloadErrors",
                new MultipleDownloadErrorParameters
                {
                    EntityTypeName = ObjectContext.GetObjectType(viewpointType).Name,
                    Errors = downloadErrors
                });
        }

        public async Task SetKeys(IEnumerable<KeyIdContainer> keyIds)
        {
            // Null containers are skipped. Two containers with the same parent ServiceDbId make
            // ToDictionary throw.
            var parentRecordMapping = keyIds
                .Where(x => x != null)
                .ToDictionary(
                    x => x.ParentObject.ServiceDbId,
                    x => x.KeyId
               );
            // With no parent keys, the child keys are not written either.
            if (!parentRecordMapping.Any())
                return;

            // The type for all parent keys is taken from the first container's parent, and the
            // type for all child keys from the first child below, so all parents are written as
            // one type and all children as one type.
            await SetKeys(keyIds.First(x => x != null).ParentObject.GetType(), parentRecordMapping);

            var childRecords = keyIds
                .Where(x => x != null)
                .SelectMany(x => x.ChildKeyIds);
            if (childRecords.Any())
            {
                var insertedChildRecordsDict = childRecords
                    .ToDictionary(x => x.Key.ServiceDbId, x => x.Value);
                await SetKeys(childRecords.First().Key.GetType(), insertedChildRecordsDict);
            }
        }

        public Task SetKey(Type viewpointType, int serviceDbId, long keyId)
        {
            return KeyManager.WriteKey(viewpointType, serviceDbId, keyId, JobId.ToString());
        }

        public Task SetKeys(Type viewpointType, Dictionary<int, long> keySets)
        {
            return KeyManager.WriteKeys(viewpointType, keySets, JobId.ToString());
        }
    }
}
