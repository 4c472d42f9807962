/*
 * Reads Spectrum data from SQL Server and shapes the rows into JSON. GetDataAsync walks every
 * company configuration, opens its connection and lazily yields whatever the subclass's
 * GetSpectrumObjects produces for it. Subclasses run queries through QueryToJObjectEnumerable.
 * They nest child rows under parent rows with JoinParentAndChildren, a single-pass merge that
 * expects parent and child sequences already sorted the same way. Ad-hoc connections find their
 * company through GetSpectrumCompanyConfig, which requires exactly one config per code and a
 * non-blank authorization id.
 */
using GnetLogger;
using Velrilin.Attachments.Spectrum.Connections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Partners;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum
{
    public abstract class SpectrumDataReaderBase : PriviNia.Core.Partners.IDataReader
    {
        /// <summary>
        /// Reads a column's max_length from sys.columns. SQL Server reports this value in bytes,
        /// and as -1 for (max) types.
        /// </summary>
        private const string ColumnSize = "SELECT c.max_length FROM sys.columns c WHERE c.object_id  = Object_id(@TableName) " +
                "AND c.name = @ColumnName";
        
        public SpectrumSystemConfig SystemConfig { get; }
        public BasicAuthentication CustomAuth { get; }
        public ILogger Logger { get; }
        public JsonSerializer JsonSerializer { get; }

        protected SpectrumDataReaderBase(SpectrumSystemConfig systemConfig, ILogger logger, BasicAuthentication customAuth = null)
        {
            SystemConfig = systemConfig ?? throw new ArgumentNullException(nameof(systemConfig));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // This serializer, with its decimal converter, is reused for every row converted in
            // QueryToJObjectEnumerable.
            var jsonSerializer = JsonSerializer.CreateDefault();
            jsonSerializer.Converters.Add(new DecimalConverter());
            JsonSerializer = jsonSerializer;
            CustomAuth = customAuth;
        }

        /// <summary>
        /// The returned task is already complete. No query runs until the caller enumerates the
        /// result, and that enumeration blocks on the SQL calls.
        /// </summary>
        public virtual Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(GetData());
        }

        private IEnumerable<object> GetData()
        {
            // Companies are read one after another. Each connection stays open while its objects
            // are yielded, and it is disposed when the next company starts or when the caller
            // stops enumerating.
            foreach (var systemConfigSpectrumCompanyConfig in SystemConfig.SpectrumCompanyConfigs)
            {
                using (var connection = new SqlConnection(systemConfigSpectrumCompanyConfig.ConnectionString))
                {
                    connection.Open();
                    var spectrumObjects = GetSpectrumObjects(systemConfigSpectrumCompanyConfig, connection);

                    foreach (var spectrumObject in spectrumObjects)
                    {
                        yield return spectrumObject;
                    }
                }
            }
        }
        
        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        internal SqlConnection GetOpenConnection(string companyCode)
        {
            var config = GetSpectrumCompanyConfig(companyCode);
            
            var connection = new SqlConnection(config.ConnectionString);
            connection.Open();
            return connection;
        }

        public int GetColumnSize(string tableName, string columnName, string companyCode)
        {
            var config = GetSpectrumCompanyConfig(companyCode);
            // The connection is not opened here: Dapper opens a closed connection for the query
            // and closes it afterwards. FirstOrDefault gives 0 when the table or column is not
            // found.
            using (var connection = new SqlConnection(config.ConnectionString))
            {
                return connection.Query<int>(ColumnSize, new { TableName = tableName, ColumnName = columnName }).FirstOrDefault();
            }
        }

        protected SpectrumCompanyConfig GetSpectrumCompanyConfig(string companyCode) {
            try {
                // SingleOrDefault throws InvalidOperationException when two configs share the
                // code, which is handled below. A null config list yields null and leads to the
                // "not found" exception.
                var config = SystemConfig.SpectrumCompanyConfigs?.SingleOrDefault(x => x.CompanyCode == companyCode);
                if(config == null) {
                    throw new Exception("No Company Config found for company code " + companyCode);
                }
                ValidateAuthorizationId(config.AuthorizationId);

                return config;
            }
            catch(InvalidOperationException) {
                //this is here instead of inside an if block, because if something
                //really bad happens in GetCompanyConfig, we want to log and re-throw it
                Logger.Error("More than one company config was found for the company code " + companyCode + ".");
                throw;
            }
        }

        protected bool ValidateAuthorizationId(string authorizationId) {
            if(string.IsNullOrWhiteSpace(authorizationId)) {
                Logger.ErrorFormat("Spectrum Data Exchange Authorization Id is not configured.");
                throw new Exception("Spectrum Data Exchange Authorization Id is invalid.");
            }

            return true;
        }

        /// <summary>
        /// Executes the query and returns an JObject enumerable for the results.
        /// </summary>
        /// <param name="sqlQuery">The sql query with parameters.</param>
        /// <param name="parameters">The parameters of the query.</param>
        /// <param name="connection">The connection for the query.</param>
        /// <returns>A list of the results of the query.</returns>
        /// <exception cref="SqlException">Query threw an exception</exception>
        protected IEnumerable<JObject> QueryToJObjectEnumerable(string sqlQuery, object parameters,
            IDbConnection connection) {
            IEnumerable<dynamic> queryResult;
            
            try
            {
                queryResult = connection.Query(sqlQuery, parameters);
                // Calling Any inside the try makes a SqlException from running the query surface
                // here, where it is logged, instead of later in the loop. Because the method is an
                // iterator, none of this runs until the caller first enumerates.
                queryResult.Any();
            }
            catch (SqlException ex)
            {
                Logger.Error(ex);
                throw;
            }
            


            foreach (var queryRow in queryResult) {
                // Each Dapper row is converted with the shared serializer, so decimal values pass
                // through its DecimalConverter.
                yield return JObject.FromObject(queryRow, JsonSerializer);
            }
        }

        /// <summary>
        /// Describes one child set for JoinParentAndChildren. It holds the child rows, the array
        /// property to add to each parent, the parent-child match test, and the child properties to
        /// drop before nesting.
        /// </summary>
        protected class ChildForJoin
        {
            public IEnumerable<JObject> Child { get; set; }
            public string ParentPropertyNameToCreate { get; set; }
            public Func<JObject, JObject, bool> Match { get; set; }
            public IEnumerable<string> ChildPropertiesToRemove { get; set; }
        }

        /// <summary>
        /// Consumes a shared, already positioned enumerator: it starts at Current and takes
        /// children while match holds. It stops at the first non-matching child, leaving that child
        /// as Current for the next parent. For example, children A1, A2, B1 with parent A take A1
        /// and A2 and leave B1; parent B then takes B1, and MoveNext returns false.
        /// </summary>
        protected bool AddRelatedChildItemsAsJArray(JObject parentObject, string parentPropertyName, IEnumerator<JObject> childEnumerator,
            Func<JObject, JObject, bool> match, IEnumerable<string> propertiesToRemove)
        {
            var jArray = new JArray();
            do
            {
                var childObject = childEnumerator.Current;
                if (childObject == null)
                {
                    continue;
                }
                // Children must be ordered like their parents. A child that matches no later
                // parent stays Current and blocks every later match.
                if (!match(parentObject, childObject))
                {
                    break;
                }

                // Properties are removed from the child JObject itself, so the change is visible
                // to anything else holding that object.
                foreach (var property in propertiesToRemove)
                {
                    childObject.Remove(property);
                }

                jArray.Add(childObject);
            } while (childEnumerator.MoveNext());


            // When no child matched, nothing is added and the method returns false. The new
            // property is placed after the parent's last one, so the parent must already have at
            // least one property.
            if (jArray.HasValues)
            {
                parentObject.Last.AddAfterSelf(new JProperty(parentPropertyName, jArray));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the enumerator the same way as AddRelatedChildItemsAsJArray, but keeps only
        /// childPropertyName of each matching child, as a string array. A child lacking that
        /// property adds a null entry.
        /// </summary>
        protected bool AddRelatedChildItemsAsStringArray(JObject parentObject, string parentPropertyName, IEnumerator<JObject> childEnumerator,
            Func<JObject, JObject, bool> match, IEnumerable<string> propertiesToRemove, string childPropertyName)
        {
            var stringArray = new List<string>();
            do
            {
                var childObject = childEnumerator.Current;
                if (childObject == null)
                {
                    continue;
                }
                if (!match(parentObject, childObject))
                {
                    break;
                }

                foreach (var property in propertiesToRemove)
                {
                    childObject.Remove(property);
                }

                stringArray.Add(childObject.Value<string>(childPropertyName));
            } while (childEnumerator.MoveNext());


            if (stringArray != null && stringArray.Any())
            {
                parentObject.Last.AddAfterSelf(new JProperty(parentPropertyName, stringArray));
                return true;
            }

            return false;
        }
        /// <summary>
        /// Each parent is yielded once its children from up to five sets are attached, and the
        /// parent JObjects are mutated in place. child1 is required; the later sets may be null and
        /// are then skipped.
        /// </summary>
        protected IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parent, //the primary data collection to be returned
            ChildForJoin child1,
            ChildForJoin child2 = null,
            ChildForJoin child3 = null,
            ChildForJoin child4 = null,
            ChildForJoin child5 = null
        ) {
            using (var parentEnumerator = parent.GetEnumerator())
            using (var child1Enumerator = child1.Child.GetEnumerator())
            using (var child2Enumerator = child2?.Child.GetEnumerator())
            using (var child3Enumerator = child3?.Child.GetEnumerator())
            using (var child4Enumerator = child4?.Child.GetEnumerator())
            using (var child5Enumerator = child5?.Child.GetEnumerator()) {
                //sets the enumerators to point at the first item
                parentEnumerator.MoveNext();
                // Each child enumerator is advanced once here, so the AddRelatedChild helpers can
                // start from Current.
                child1Enumerator.MoveNext();
                child2Enumerator?.MoveNext();
                child3Enumerator?.MoveNext();
                child4Enumerator?.MoveNext();
                child5Enumerator?.MoveNext();

                //loop through the parent object
                do {
                    var currentParent = parentEnumerator.Current;
                    // A null Current, as with an empty parent sequence, is never yielded; continue
                    // jumps straight to the MoveNext condition.
                    if (currentParent == null) {
                        continue;
                    }

                    AddRelatedChild1(currentParent, child1, child1Enumerator);
                    if (child2 != null) {
                        AddRelatedChild2(currentParent, child2, child2Enumerator);
                    }

                    if (child3 != null)
                    {
                        AddRelatedChild3(currentParent, child3, child3Enumerator);
                    }

                    if (child4 != null)
                    {
                        AddRelatedChild4(currentParent, child4, child4Enumerator);
                    }

                    if (child5 != null)
                    {
                        AddRelatedChild5(currentParent, child5, child5Enumerator);
                    }

                    // The parent is yielded only after every child set has been scanned for it, so
                    // matching for the next parent resumes where this one stopped.
                    yield return currentParent;
                } while (parentEnumerator.MoveNext());
            }
        }

        /// <summary>
        /// Slots 1 to 5 are virtual so a subclass can change how one child set is attached, for
        /// example by calling AddRelatedChildItemsAsStringArray instead.
        /// </summary>
        protected virtual bool AddRelatedChild1(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
             return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match,
                        child.ChildPropertiesToRemove);
        }

        protected virtual bool AddRelatedChild2(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match,
                child.ChildPropertiesToRemove);
        }

        protected virtual bool AddRelatedChild3(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match,
                child.ChildPropertiesToRemove);
        }

        protected virtual bool AddRelatedChild4(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match,
                child.ChildPropertiesToRemove);
        }

        protected virtual bool AddRelatedChild5(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match,
                child.ChildPropertiesToRemove);
        }

        /// <summary>
        /// Called once per company with an already open connection. The results may be lazy,
        /// because GetData enumerates them while that connection is still open.
        /// </summary>
        protected abstract IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection);

        protected string StringOrEmpty(JToken t, string field)
        {
            // A missing or null field gives an empty string, and trailing whitespace is trimmed,
            // e.g. "ABC   " becomes "ABC".
            return t[field]?.Value<string>()?.TrimEnd() ?? string.Empty;
        }
    }
}
