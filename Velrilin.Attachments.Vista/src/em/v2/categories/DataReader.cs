/*
 * Reads equipment category rows from EMCM for the configured companies, attaches each category's
 * EMRR revenue-rate rows under a RevenueRates property, and yields the joined objects.
 * GetViewpointObjects is an iterator, so the connection opens and the queries run only once a
 * caller starts enumerating, and the connection stays open until enumeration ends. Each table is
 * read only up to the highest KeyID fetched just before its query.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.em.v2.categories
{
  public class DataReader : Vista.CacheWriter.DataReaderBase
  {
      public const string Pointer = Constants.categories.ObjectCacheEndpoint;

    public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
    {
    }

    /// <summary>
    /// Child is EMRR
    /// </summary>
    /// <param name="companyConfigSquashed"></param>
    /// <returns></returns>
    protected override IEnumerable<JObject> GetViewpointObjects(Vista.CacheWriter.CompanyConfigSquashed companyConfigSquashed)
    {
      using (var vistaConnection = GetOpenConnection())
      {
        // Company numbers from the squashed config, wrapped as in-clause values; this one list is
        // bound to @EMCo_List in both the EMCM and EMRR queries.
        var allowedCompanies = companyConfigSquashed.Companies
          .Select(i => new DbConnectionExtensions.InClauseValue() { Value = i })
          .ToList();

        // Instead of manually attempting to maintain a date, record count, max id, etc...
        // simply match the Max KeyID so that if the table gets rebuilt, the Max KeyID reflects this.

        IEnumerable<JObject> viewpointObjects;
        // Declared outside the try because yield return may not appear in a try block that has a
        // catch, so results are collected here and yielded after it.
        IEnumerable<JObject> allChildren;
        try
        {
          // Get max keyid for EMCM
          long? emCmMaxKeyId = vistaConnection.QueryMaxKeyIdFromView("EMCM", this.Logger);
          if (emCmMaxKeyId == null)
          {
            // A null EMCM max KeyID ends the sequence empty, before EMRR is queried.
            yield break;
          }

          // Get max keyid for EMRR
          long? emRRMaxKeyId = vistaConnection.QueryMaxKeyIdFromView("EMRR", this.Logger);

          // The max KeyID is interpolated as a number, e.g. 5000 gives KeyID <= 5000, so rows
          // added after the max was read are left out; for EMRR, GetValueOrDefault turns a null
          // max into the bound KeyID <= 0.
          var query = $@"
        SELECT *
        FROM EMCM WITH (NOLOCK)
        WHERE EMCo in (@EMCo_List)
        AND KeyID <= {emCmMaxKeyId}
        ORDER BY EMCo, Category
                        ";

          var parameters = new Dictionary<string, object>() {
           {"@EMCo_List", allowedCompanies},
          };

          // Category loses trailing spaces, e.g. 'LOADER  ' becomes 'LOADER', with nulls kept;
          // EMRR rows get the same trim, so the Match comparison of EMCo and Category lines up
          // between parent and child.
          viewpointObjects = vistaConnection.QueryForJObjectWithCustomFields(
                      sql: query,
                      parameters: parameters,
                    propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                {"Category", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))  },
                    },
                      timeout: 60);

          // **** SELECT THE CHILD ****
          var childForRevenueRates = new Vista.CacheWriter.DataReaderBase.ChildForJoin()
          {
            ParentPropertyNameToCreate = "RevenueRates",
            Child = vistaConnection.QueryForJObjectWithCustomFields(
                    sql: $@"
        SELECT *
        FROM EMRR WITH (NOLOCK)
        WHERE EMCo in (@EMCo_List)
        AND KeyID <= {emRRMaxKeyId.GetValueOrDefault()}
        ORDER BY EMCo, Category, RevCode, EMGroup
        ",
                    parameters: new Dictionary<string, object>() {
          {"@EMCo_List", allowedCompanies},
                    },
                    propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                {"Category", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))  },
                {"RevCode", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))  },
                    },
                    timeout: 60),
            Match = (p, c) =>
                JToken.DeepEquals(p["EMCo"], c["EMCo"])
                && JToken.DeepEquals(p["Category"], c["Category"]),
            ChildPropertiesToRemove = new List<string>() { "EMCo" , "Category" }
          };

          // ***** JOIN THEM
          allChildren = JoinParentAndChildren(viewpointObjects
            , childForRevenueRates
          );
        } catch (System.Exception ex)
        {
          // Failures while querying or building the join are logged and rethrown unchanged, so the
          // caller still sees the exception.
          this.Logger.Error(ex);
          throw;
        }

        // A child attaches only when both EMCo and Category are deep-equal to the parent's, and
        // its own EMCo and Category are listed for removal because they repeat the parent's
        // values.
        foreach (var item in allChildren)
        {
          yield return item;
        }
      }
    }
  }
}
