/*
 * Reads EM company parameter rows from EMCO for the configured companies and attaches two child
 * lists to each: EMPB rows as LaborLiabs and EM-module HQCompanyProcess rows as Workflows. All
 * three queries run on one connection, lazily, once enumeration begins.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.em.v2.company_parameters
{
  public class DataReader : Vista.CacheWriter.DataReaderBase
  {
      public const string Pointer = Constants.company_parameters.ObjectCacheEndpoint;

    public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
    {
    }

    protected override IEnumerable<JObject> GetViewpointObjects(Vista.CacheWriter.CompanyConfigSquashed companyConfigSquashed)
    {
      using (var vistaConnection = GetOpenConnection())
      {
        // Each configured company becomes an in-clause value bound to @EMCO_List.
        var allowedCompanies = companyConfigSquashed.Companies
          .Select(i => new DbConnectionExtensions.InClauseValue() { Value = i })
          .ToList();

        var query = @"
    SELECT *
    FROM EMCO WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo
    ";

        // One dictionary serves all three queries, so each must use the placeholder name
        // @EMCO_List.
        var parameters = new Dictionary<string, object>() {
          {"@EMCO_List", allowedCompanies },
        };

        var viewpointObjects = vistaConnection.QueryForJObjectWithCustomFields(
                    sql: query,
                    parameters: parameters,
                    timeout: 60);

        // Matched on EMCo alone, so each company gets every EMPB row with its company number; EMCo
        // is listed for removal from the children because it repeats the parent key.
        var childForLaborLiabilities = new Vista.CacheWriter.DataReaderBase.ChildForJoin()
        {
          ParentPropertyNameToCreate = "LaborLiabs",
          Child = vistaConnection.QueryForJObjectWithCustomFields(
                    sql: @"
    SELECT *
    FROM EMPB WITH (NOLOCK)
    WHERE EMCo in (@EMCO_List)
    ORDER BY EMCo, LiabType
    ",
                    parameters: parameters,
                    timeout: 60),
          Match = (p, c) =>
              JToken.DeepEquals(p["EMCo"], c["EMCo"]),
          ChildPropertiesToRemove = new List<string>() { "EMCo" }
        };

        // HQCompanyProcess holds the company as HQCo, so the match compares parent EMCo with child
        // HQCo, and only rows with Mod = 'EM' are read; trailing spaces on the listed string
        // columns are trimmed, with nulls kept.
        var childForWorkflows = new Vista.CacheWriter.DataReaderBase.ChildForJoin()
        {
          ParentPropertyNameToCreate = "Workflows",
          Child = vistaConnection.QueryForJObjectWithCustomFields(
                    sql: @"
    SELECT * 
    FROM HQCompanyProcess WITH (NOLOCK) 
    WHERE HQCo in (@EMCO_List) 
      AND Mod = 'EM'
    ORDER by HQCo, DocType, Process    
    ",
                    parameters: parameters,
                    propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>>()
                    {
                {"LiabType", property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))  },
                {"DocType",  property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))  },
                {"Process",  property => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd(' '))  },
                    },
                    timeout: 60),
          Match = (p, c) =>
              JToken.DeepEquals(p["EMCo"], c["HQCo"]),
          ChildPropertiesToRemove = new List<string>() { "HQCo" }
        };

        // Both children go into one join call; there is no max-KeyID bound and no try/catch here,
        // so query errors reach the caller without being logged by this method.
        var allChildren = JoinParentAndChildren(viewpointObjects
          , childForLaborLiabilities
          , childForWorkflows
        );

        foreach (var item in allChildren)
        {
          yield return item;
        }
      }
    }
  }
}
