/*
 * Uploads a batch of objects by turning it into an array, passing it to CleanAndSetCode, and in
 * delta mode first dropping the records the filter reports as unchanged. The resulting array and a
 * flag saying whether filtering failed are then handed to UploadAsZipFiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Processors.ServiceRunners.Upload;
using PriviNia.Core.Plugins.ServiceRunner;

namespace PriviNia.Partners.Selrotix
{
    /// <summary>
    /// Stream upload service runner
    /// </summary>
    public partial class ViewpointStreamUploadRunner : ConnectorUploadServiceRunner<ViewpointStreamUploadConfig, ConnectionAndStandardConfigs>, IRealTimeServiceRequestPublisher
    {
        public async Task UploadAsync<T>(IEnumerable<T> objectsToUpload, bool skipDiffy = false) where T : class
        {
            // If the input is already an array, that same instance is used; otherwise the source
            // is enumerated exactly once, so later steps never re-enumerate it.
            var originalObjectArray = 
                objectsToUpload as T[] ?? objectsToUpload.ToArray();

            CleanAndSetCode(originalObjectArray);

            bool haveFilteringError = false;
            var objectType = typeof(T);

            // Filtering runs only when the caller has not set skipDiffy and the mode is
            // SendDeltas; in any other case the whole batch is sent.
            if (!skipDiffy && Config.StreamUploadMode == StreamUploadMode.SendDeltas)
            {
                try
                {
                    // Cast<T> throws if an element is not a T, and that exception is handled by
                    // the catch below, like any other filter failure.
                    var filteredObjects = ViewpointUploadFilter.FilterOutUnchanged(originalObjectArray).Cast<T>().ToArray();
                    // Example: with 10 objects in and 3 unchanged, 7 are sent; if all 10 are
                    // unchanged, an empty array still goes on to UploadAsZipFiles.
                    if (filteredObjects.Length != originalObjectArray.Length)
                    {
                        if (filteredObjects.Length == 0)
                        {
                            Log.Info($"Filter applied - no changes detected for objects of type {objectType.Name}");
                        }
                        else
                        {
                            Log.Info($"Filter applied - sending only {filteredObjects.Length} instead of {originalObjectArray.Length}.");
                        }
                        originalObjectArray = filteredObjects;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("An error occurred when attempting to filter out records.", ex);
                    // After a failure the full unfiltered array is kept, and this flag tells the
                    // upload step that filtering did not happen.
                    haveFilteringError = true;
                }
            }

            await UploadAsZipFiles(originalObjectArray, haveFilteringError);
        }
    }
}
