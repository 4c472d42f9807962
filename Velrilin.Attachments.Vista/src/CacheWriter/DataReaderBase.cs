/*
 * Pulls Viewpoint rows from SQL Server and shapes them as JSON objects for a cache writer. The
 * constructor builds one connection string from the system configuration, with multiple active
 * result sets switched on. GetDataAsync first checks the configured companies against HQCO, then
 * passes the result to the subclass's GetViewpointObjects. Subclasses turn query rows into
 * JObjects and attach child rows through JoinParentAndChildren. That method is a merge join: it
 * walks the parent stream and up to five child streams in step, so each child stream must be in
 * the same order as its parents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.Partners;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Hqco = Velrilin.Attachments.Vista.CacheWriter.Models.HQ.Hqco;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    public abstract class DataReaderBase : IDataReader
    {
        private string ConnectionString { get; }
        
        public ViewpointSystemConfig SystemConfig { get; }
        public GnetLogger.ILogger Logger { get; }

        protected DataReaderBase(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger)
        {
            SystemConfig = systemConfig;
            Logger = logger;
            // Built once here, so a blank connection string fails construction instead of the
            // first query.
            ConnectionString = GetConnectionString();
        }

        /// <summary>
        /// Company validation runs before any subclass query, and its failures are logged and
        /// rethrown unchanged. The subclass result is wrapped as an already completed task, so any
        /// lazy work in it runs only when the caller enumerates.
        /// </summary>
        public virtual Task<IEnumerable<dynamic>> GetDataAsync(CancellationToken cancellationToken)
        {
            CompanyConfigSquashed companyConfig;
            try
            {
                companyConfig = GetViewpointCompanyConfigurations();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message, e);
                throw;
            }
            return Task.FromResult<IEnumerable<dynamic>>(GetViewpointObjects(companyConfig));
        }

        protected abstract IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed);
        
        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        internal SqlConnection GetOpenConnection()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// A query file checks one company (EMCo = @companyId); its reader passes the configured
        /// companies as one in-clause list, so the check becomes EMCo IN (@companyId).
        /// </summary>
        protected static string ReplaceCompanyIdCheck(string query)
        {
            return query.Replace("= @companyId", "IN (@companyId)");
        }

        private readonly string HQCO_QUERY = @"
            SELECT 
                HQCo,
                CustGroup,
                VendorGroup,
                PhaseGroup,
                MatlGroup,
                ContactGroup,
                TaxGroup,
                ShopGroup,
                EMGroup
            FROM [HQCO]
            WHERE HQCo IN @companies";

        protected CompanyConfigSquashed GetViewpointCompanyConfigurations()
        {
            var allowedCompanies = SystemConfig.CompanyGroupConfigs.DefaultCompanies;
            if (allowedCompanies is null || !allowedCompanies.Any())
            {
                throw new Exception("No Vista Companies found in the App Configuration.");
            }
            using (var viewPointConnection = GetOpenConnection())
            {
                var hqcos = viewPointConnection.Query<Hqco>(
                    HQCO_QUERY, new { companies = SystemConfig.CompanyGroupConfigs.DefaultCompanies}).ToArray();

                // Distinct counts are compared, so duplicate config entries don't matter.
                // Configuring 1, 2, 2 and getting back 1, 2 passes, while getting back only 1
                // fails and lists 1 in the message. A configured company missing from HQCO shows
                // up here as a shortfall.
                if (hqcos.Select(x => x.HQCo).Distinct().ToArray().Length != SystemConfig.CompanyGroupConfigs.DefaultCompanies?.Distinct().ToArray().Length)
                {
                    var hqcosList = string.Join(",", hqcos.Select(x => x.HQCo));
                    throw new Exception("The number of Vista Companies returned from HQCO does not match the number configured in the App Configuration, please review Security Group settings. Companies returned: " + hqcosList);
                }
                
                return CompanyConfigSquashed.From(hqcos);
            }
        }

        private string GetConnectionString()
        {
            var connectionString = SystemConfig.ConnectionString;
            if (string.IsNullOrWhiteSpace(connectionString)) throw new Exception("No Viewpoint Connection String input.");
            var sqlBuilder = new SqlConnectionStringBuilder(connectionString);
            // Multiple active result sets let several data readers stay open on one connection at
            // the same time.
            if (!sqlBuilder.MultipleActiveResultSets) sqlBuilder.MultipleActiveResultSets = true;
            return sqlBuilder.ConnectionString;
        }
        
        /// <summary>
        /// Maps the JSON name of each string property that carries JsonProperty to the
        /// trailing-whitespace trim, and skips all other properties. Two properties with the same
        /// JSON name make Add throw.
        /// </summary>
        protected Dictionary<string, Func<JProperty, JProperty>> GetTrimForStringProps<T>() 
        {
            var propertyInfos = typeof(T).GetProperties();
            var result = new Dictionary<string, Func<JProperty, JProperty>>();
            foreach(PropertyInfo property in propertyInfos) {
                if (property.PropertyType != typeof(string)) continue;
                if(property.GetCustomAttribute<JsonPropertyAttribute>() == null) continue;
                result.Add(property.GetCustomAttribute<JsonPropertyAttribute>().PropertyName, JPropertyExtensions.TrimTrailingWhiteSpace);
            }

            return result;
        }

        /// <summary>
        /// Lazy iterator, so all enumerators stay open until the caller finishes or disposes the
        /// result. For example, with parents P1 and P2 and children c1(P1), c2(P1), c3(P2): P1
        /// takes c1 and c2 and stops on c3, then P2 takes c3.
        /// </summary>
        protected IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parent, ChildForJoin child1, ChildForJoin child2 = null, ChildForJoin child3 = null, ChildForJoin child4 = null, ChildForJoin child5 = null)
        {
            using (var parentEnumerator = parent.GetEnumerator())
            using (var child1Enumerator = child1.Child.GetEnumerator())
            using (var child2Enumerator = child2?.Child.GetEnumerator())
            using (var child3Enumerator = child3?.Child.GetEnumerator())
            using (var child4Enumerator = child4?.Child.GetEnumerator())
            using (var child5Enumerator = child5?.Child.GetEnumerator())
            {
                // Each enumerator is advanced once up front. After that, child positions carry
                // over from one parent to the next, because the helper leaves its enumerator on
                // the first row that did not match.
                parentEnumerator.MoveNext();
                child1Enumerator.MoveNext();
                child2Enumerator?.MoveNext();
                child3Enumerator?.MoveNext();
                child4Enumerator?.MoveNext();
                child5Enumerator?.MoveNext();

                do
                {
                    var parentObject = parentEnumerator.Current;
                    // A continue inside a do-while jumps to the MoveNext condition. So an empty
                    // parent sequence yields nothing, and a null row is skipped without consuming
                    // any children.
                    if (parentObject is null) continue;

                    AddRelatedChildItemsAsJArray(parentObject, child1.ParentPropertyNameToCreate, child1Enumerator, child1.Match, child1.ChildPropertiesToRemove);
                    if(child2 is not null)
                        AddRelatedChildItemsAsJArray(parentObject, child2.ParentPropertyNameToCreate, child2Enumerator, child2.Match, child2.ChildPropertiesToRemove);
                    if(child3 is not null)
                        AddRelatedChildItemsAsJArray(parentObject, child3.ParentPropertyNameToCreate, child3Enumerator, child3.Match, child3.ChildPropertiesToRemove);
                    if(child4 is not null)
                        AddRelatedChildItemsAsJArray(parentObject, child4.ParentPropertyNameToCreate, child4Enumerator, child4.Match, child4.ChildPropertiesToRemove);
                    if(child5 is not null)
                        AddRelatedChildItemsAsJArray(parentObject, child5.ParentPropertyNameToCreate, child5Enumerator, child5.Match, child5.ChildPropertiesToRemove);
                    yield return parentObject;
                }
                while (parentEnumerator.MoveNext());
            }
        }

        /// <summary>
        /// Turns the rows of a query into JObjects and joins the given children to them (at most
        /// five, in order) as JoinParentAndChildren does.
        /// </summary>
        protected IEnumerable<JObject> RunQuery_HandleJoinsAndConvertToJObject(IEnumerable<dynamic> mainResult, List<ChildForJoin> joins)
        {
            // An empty list throws on joins[0]. Rows are converted only as the join pulls them.
            var parents = mainResult.Select(row => JObject.FromObject((object)row));
            return JoinParentAndChildren(parents, joins[0], joins.ElementAtOrDefault(1), joins.ElementAtOrDefault(2), joins.ElementAtOrDefault(3), joins.ElementAtOrDefault(4));
        }

        /// <summary>
        /// Collects consecutive children from the enumerator's current position while match holds.
        /// It stops on the first mismatch without moving past it, so that row is left for the next
        /// parent. Returns whether the array property was added.
        /// </summary>
        protected bool AddRelatedChildItemsAsJArray(JObject parentObject, string parentPropertyName, IEnumerator<JObject> childEnumerator, Func<JObject, JObject, bool> match, List<string> propertiesToRemove)
        {
            var arr = new JArray();
            do
            {
                var child = childEnumerator.Current;
                if (child is not null)
                {
                    if (match(parentObject, child))
                    {
                        // Removal happens only after match has passed, so key columns that match
                        // relies on can still be dropped from the output.
                        foreach (var prop in propertiesToRemove)
                        {
                            child.Remove(prop);
                        }
                        arr.Add(child);
                    }
                    else if (!arr.Any())
                    {
                        // A mismatch on the very first row means this parent has no children. That
                        // is an error only when the parent carries a true Has flag for this
                        // property name.
                        if (parentObject[$"Has{parentPropertyName}"] != null
                            && parentObject[$"Has{parentPropertyName}"].Value<bool>())
                        {
                            throw new Exception($"Result from data reader is missing expected child data. Has{parentPropertyName}");
                        }
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            while (childEnumerator.MoveNext());
            
            if(arr.HasValues)
            {
                // The parent needs at least one property, because the array is inserted after its
                // last one.
                parentObject.Last.AddAfterSelf(new JProperty(parentPropertyName, arr));
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Describes one child stream for JoinParentAndChildren: its rows, the array property to
        /// add to each parent, the parent–child test, and the child properties to strip.
        /// </summary>
        protected class ChildForJoin
        {
            public IEnumerable<JObject> Child { get; set; }
            public string ParentPropertyNameToCreate { get; set; }
            public Func<JObject, JObject, bool> Match { get; set; }
            public List<string> ChildPropertiesToRemove { get; set; }
        }
    }

}
