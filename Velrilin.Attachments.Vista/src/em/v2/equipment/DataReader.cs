/*
 * Reads equipment rows from EMEM and their parts from EMEP and returns them as JSON objects, with
 * each equipment's matching parts nested under a "Parts" property. GetViewpointObjects streams
 * every equipment row for the configured companies. It first reads the highest KeyID in each view
 * and caps both queries at those values. GetEquipment fetches a single equipment row by KeyID,
 * together with its parts. Both paths trim trailing spaces from the key text columns and use the
 * same join rule, so the two result shapes are built the same way.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.em.v2.equipment
{
    /// <summary>
    /// Supplies the equipment-specific query used by the base reader; GetOpenConnection and Logger
    /// come from DataReaderBase.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.equipment.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config) : base(
            systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator, so no query runs until a caller starts enumerating. The connection
        /// stays open until enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            {
                // Wraps each company in an InClauseValue so the whole list can bind to the single
                // @EMCo_List placeholder in the IN clause.
                var companies = companyConfigSquashed.Companies.Select(x => new DbConnectionExtensions.InClauseValue {Value = x}).ToList();

                IEnumerable<JObject> objects;
                try
                {
                    // When this returns null, the sequence ends with nothing yielded, and EMEP is
                    // never queried.
                    var maxKeyIdFromEmem = connection.QueryMaxKeyIdFromView("EMEM", Logger);
                    if (maxKeyIdFromEmem == null)
                    {
                        yield break;
                    }

                    // This may be null; the EMEP query below then substitutes 0, which limits
                    // parts to rows with KeyID <= 0.
                    var maxKeyIdFromEmep = connection.QueryMaxKeyIdFromView("EMEP", Logger);

                    // Children are attached to a parent when both EMCo and Equipment are
                    // DeepEquals, so the value types must match as well as the text. Trimming lets
                    // a parent "T100  " match a part "T100". EMCo and Equipment are then removed
                    // from each part, because the parent already carries them.
                    objects = JoinParentAndChildren(
                        // Parent -- Note we must specify both KeyId from EMEM and EMEP so we return rows that only need updates to parts
                        connection.QueryForJObjectWithCustomFields(
                            $@"
        SELECT *
        FROM EMEM WITH (NOLOCK)
        WHERE EMCo in (@EMCo_List)
        AND KeyID <= {maxKeyIdFromEmem}
        ORDER BY EMCo, Equipment
        ",
                            new Dictionary<string, object> 
                            {
                                {"@EMCo_List", companies},
                            },
                            propertiesToAddIfNotSelected: new List<JProperty>
                            {
                                // They turned Warranty off in the UI.  However, they said they have never used it and will never use it
                                // because all their repairs are done in house.
                                new JProperty("CrossReferenceUsage", "N"),
                            },
                            propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                            {
                                {"Equipment", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                            },
                            timeout: 60),
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "Parts",
                            Child = connection.QueryForJObjectWithCustomFields(
                                $@"
        SELECT *
        FROM EMEP WITH (NOLOCK)
        WHERE EMCo in (@EMCo_List)
        AND KeyID <= {maxKeyIdFromEmep ?? 0}
        ORDER BY EMCo, Equipment, PartNo
        ",
                                new Dictionary<string, object> 
                                {
                                    {"@EMCo_List", companies},
                                },
                                propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                                {
                                    {"Equipment", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                    {"PartNo", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                    {"HQMatl", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                    {"UM", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                },
                                timeout: 60),
                            Match = (p, c) => JToken.DeepEquals(p["EMCo"], c["EMCo"]) && JToken.DeepEquals(p["Equipment"], c["Equipment"]),
                            ChildPropertiesToRemove = new List<string>
                            {
                                "EMCo",
                                "Equipment",
                            },
                        });
                }
                catch (Exception ex)
                {
                    // Logs the failure, then rethrows with a bare throw so the original stack
                    // trace is kept for the caller.
                    Logger.Error(ex);
                    throw;
                }

                // Yielding happens outside the try because C# forbids yield return inside a try
                // block that has a catch clause. Any exception raised during this loop therefore
                // bypasses the logging above.
                foreach (var jObject in objects)
                {
                    yield return jObject;
                }
            }
        }

        /// <summary>
        /// Returns null when the joined sequence is empty. Unlike the bulk read, it applies no
        /// company filter and no KeyID cap.
        /// </summary>
        public JObject GetEquipment(long keyId)
        {
            using (var connection = GetOpenConnection())
            {
                // The same trim and CrossReferenceUsage defaults as the bulk query are used here,
                // so a single record has the same shape as one from GetViewpointObjects.
                var equipment = connection
                    .QueryForJObjectWithCustomFields(
                        @"
    SELECT *
    FROM EMEM WITH (NOLOCK)
    WHERE KeyID = @KeyID
    ORDER BY EMCo, Equipment
    ",
                        new Dictionary<string, object>
                        {
                            {"@KeyID", keyId},
                        },
                        propertiesToAddIfNotSelected: new List<JProperty>
                        {
                            // They turned Warranty off in the UI.  However, they said they have never used it and will never use it
                            // because all their repairs are done in house.
                            new JProperty("CrossReferenceUsage", "N"),
                        },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                        {
                            {"Equipment", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                        },
                        transaction: null, 
                        timeout: 60);

                // ToList forces the join to run while the connection is still open, before the
                // using block disposes it. FirstOrDefault then keeps only the first equipment
                // object.
                return JoinParentAndChildren(
                        // Parent
                        equipment,
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "Parts",
                            Child = connection.QueryForJObjectWithCustomFields(
                                @"
    SELECT EMEP.*
    FROM EMEP WITH (NOLOCK)
    INNER JOIN EMEM WITH (NOLOCK) on EMEM.EMCo = EMEP.EMCo AND EMEM.Equipment = EMEP.Equipment
    WHERE EMEM.KeyID = @KeyID
    ORDER BY EMCo, Equipment, PartNo
    ",
                                new Dictionary<string, object> 
                                {
                                    {"@KeyID", keyId},
                                },
                                propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                                {
                                    {"Equipment", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                    {"PartNo", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                    {"HQMatl", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                    {"UM", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd())},
                                }, 
                                timeout: 60),
                            Match = (p, c) => JToken.DeepEquals(p["EMCo"], c["EMCo"]) && JToken.DeepEquals(p["Equipment"], c["Equipment"]),
                            ChildPropertiesToRemove = new List<string>
                            {
                                "EMCo",
                                "Equipment",
                            },
                        })
                    .ToList()
                    .FirstOrDefault();
            }
        }
    }
}
