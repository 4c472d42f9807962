/*
 * Loads location transfer records from EMLocationHistory and nests each transfer's
 * EMLocationHistoryAttach rows under an "Attachments" array, either for every configured company
 * or for a single LocationHistoryId. Both paths run a parent query and a child query on one
 * connection and trim trailing whitespace from the listed text columns as rows become JObjects.
 * They then pair children to parents by matching LocationHistoryId through the base-class join.
 */
using System.Collections.Generic;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ExtensionMethods;
using PriviNia.Core.SystemInterface;



namespace Velrilin.Attachments.Vista.em.v2.location_transfers
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Exposes the location transfers cache endpoint constant under this reader.
        /// </summary>
        public const string Pointer = Constants.location_transfers.ObjectCacheEndpoint;


        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Maps column names to the operation applied to that property when a row is turned
            // into a JObject.
            var trimTrailingWhiteSpace = new Dictionary<string, System.Func<JProperty, JProperty>>
            {
                { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ToJob", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ToLocation", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Memo", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "CreatedBy", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ModifiedBy", JPropertyExtensions.TrimTrailingWhiteSpace }
            };
            // The child map adds AttachedEquipment and leaves out ToJob and ToLocation.
            var childrenTrimTrailingWhiteSpace = new Dictionary<string, System.Func<JProperty, JProperty>>
            {
                { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "AttachedEquipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Memo", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "CreatedBy", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ModifiedBy", JPropertyExtensions.TrimTrailingWhiteSpace }
            };

            // The method is an iterator, so no query runs until the caller enumerates. Each
            // company gets its own connection, which stays open while that company's objects are
            // yielded and is disposed when enumeration moves to the next company or stops early.
            foreach(var company in companyConfigSquashed.Companies)
            {
                using(var conn = this.GetOpenConnection())
                {
                    // Parents are filtered by company and ordered by LocationHistoryId; passing a
                    // null transaction runs the read outside any transaction on this connection.
                    var locationTransfers = conn
                        .QueryForJObjectWithCustomFields(@"SELECT *
                                FROM EMLocationHistory WITH (NOLOCK)
                                WHERE EMCo = @Co
                                ORDER BY LocationHistoryId",
                        new Dictionary<string, object>{
                            { "@Co", company}
                        },
                        propertiesToExclude: null,
                        propertiesToAddIfNotSelected: null,
                        propertyOperations: trimTrailingWhiteSpace,
                        transaction: null
                        );

                    // All attachment rows for the company are read in one query rather than per
                    // transfer, then matched to their parents in memory.
                    var locationTransfersAttachments = conn
                        .QueryForJObjectWithCustomFields(@"SELECT *
                                    FROM EMLocationHistoryAttach WITH (NOLOCK)
                                    WHERE EMCo = @Co
                                    ORDER BY LocationHistoryId, AttachedKeyId",
                        new Dictionary<string, object>{
                            { "@Co", company}
                        },
                        propertiesToExclude: null,
                        propertiesToAddIfNotSelected: null,
                        propertyOperations: childrenTrimTrailingWhiteSpace,
                        transaction: null
                        );

                    // JToken.DeepEquals compares the LocationHistoryId values of parent and child;
                    // the child's copy of that id is then removed, since the attachment already
                    // sits under its parent.
                    var joinData = JoinParentAndChildren(locationTransfers, new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "Attachments",
                        Child = locationTransfersAttachments,
                        Match = (
                            (JObject p, JObject c) => JToken.DeepEquals(p["LocationHistoryId"], c["LocationHistoryId"])
                        ),
                        ChildPropertiesToRemove = new List<string>{"LocationHistoryId"},
                    } );

                    foreach (var o in joinData)
                    {
                        yield return o;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the same joined shape as the company sweep for one transfer. Both tables are
        /// filtered by LocationHistoryId instead of EMCo, so no company list is needed.
        /// </summary>
        public JObject GetLocationTransfer(long locationHistoryId)
        {
            var trimTrailingWhiteSpace = new Dictionary<string, System.Func<JProperty, JProperty>>
            {
                { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ToJob", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ToLocation", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Memo", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "CreatedBy", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ModifiedBy", JPropertyExtensions.TrimTrailingWhiteSpace }
            };
            var childrenTrimTrailingWhiteSpace = new Dictionary<string, System.Func<JProperty, JProperty>>
            {
                { "Equipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "AttachedEquipment", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "Memo", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "CreatedBy", JPropertyExtensions.TrimTrailingWhiteSpace },
                { "ModifiedBy", JPropertyExtensions.TrimTrailingWhiteSpace }
            };

            using(var conn = this.GetOpenConnection())
            {
                var locationTransfers = conn
                    .QueryForJObjectWithCustomFields(@"SELECT *
                                FROM EMLocationHistory WITH (NOLOCK)
                                WHERE LocationHistoryId = @LocationHistoryId
                                ORDER BY LocationHistoryId",
                    new Dictionary<string, object>{
                        { "@LocationHistoryId", locationHistoryId}
                    },
                    propertiesToExclude: null,
                    propertiesToAddIfNotSelected: null,
                    propertyOperations: trimTrailingWhiteSpace,
                    transaction: null
                    );

                // Attachments are filtered by the same id, so only this transfer's children reach
                // the join.
                var locationTransfersAttachments = conn
                    .QueryForJObjectWithCustomFields(@"SELECT *
                                    FROM EMLocationHistoryAttach WITH (NOLOCK)
                                    WHERE LocationHistoryId = @LocationHistoryId
                                    ORDER BY LocationHistoryId, AttachedKeyId",
                    new Dictionary<string, object>{
                        { "@LocationHistoryId", locationHistoryId}
                    },
                    propertiesToExclude: null,
                    propertiesToAddIfNotSelected: null,
                    propertyOperations: childrenTrimTrailingWhiteSpace,
                    transaction: null
                    );

                var joinData = JoinParentAndChildren(locationTransfers, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "Attachments",
                    Child = locationTransfersAttachments,
                    Match = (
                        (JObject p, JObject c) => JToken.DeepEquals(p["LocationHistoryId"], c["LocationHistoryId"])
                    ),
                    ChildPropertiesToRemove = new List<string>{"LocationHistoryId"},
                } );

                // ToList materialises the join; FirstOrDefault returns null when no
                // EMLocationHistory row has this id.
                return joinData.ToList().FirstOrDefault();
            }
        }



    }
}
