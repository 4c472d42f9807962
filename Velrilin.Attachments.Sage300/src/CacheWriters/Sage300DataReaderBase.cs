/*
 * Reads Sage300 data over ODBC with Dapper and turns each row into a JObject, using a serializer
 * that carries a DecimalConverter. Subclasses supply the objects to cache and the properties that
 * identify them. The base adds a streaming merge join that nests rows from up to five child
 * sequences under each parent, plus helpers that fetch a master table's custom-field rows. The
 * join walks all sequences once, in step, so parents and each child sequence must be sorted by the
 * same key. The custom-field helpers order their results by the matching key columns, so they can
 * serve as such a child sequence.
 */
using System;
using System.Data.Odbc;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.Partners;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;

namespace Velrilin.Attachments.Sage300.CacheWriters
{
    public abstract class Sage300DataReaderBase : IDataReader
    {

        protected abstract IEnumerable<JToken> GetSage300Objects();
        protected abstract IEnumerable<string> UniqueProperties { get; }

        private string ConnectionString { get; }
        public Sage300SystemConfig SystemConfig { get; }

        public JsonSerializer JsonSerializer { get; } 


        /// <summary>
        /// Fails fast: a null config throws ArgumentNullException, and a config without a
        /// connection string throws before any connection is attempted.
        /// </summary>
        protected Sage300DataReaderBase(Sage300SystemConfig systemConfig)
        {
            SystemConfig = systemConfig ?? throw new ArgumentNullException(nameof(systemConfig));
            ConnectionString = SystemConfig.ConnectionString ?? throw new Exception("No Sage300 Connection String input.");
            JsonSerializer = JsonSerializer.CreateDefault();
            JsonSerializer.Converters.Add(new DecimalConverter());
        }

        /// <summary>
        /// Hands back the subclass enumerable as is, so any query work it defers runs when the
        /// caller enumerates, not inside this call.
        /// </summary>
        public async Task<IEnumerable<object>> GetDataAsync(CancellationToken cancellationToken)
        {
            return GetSage300Objects();
        }

        public async Task<IEnumerable<string>> ProvideUniquePropertiesAsync(CancellationToken cancellationToken)
        {
            return await Task.FromResult(UniqueProperties);
        }

        /// <summary>
        /// The caller owns the returned open connection and must dispose it.
        /// </summary>
        internal OdbcConnection GetOpenConnection()
        {
            OdbcConnection conn = new OdbcConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Merges every consecutive child that matches the parent into one JObject and attaches it
        /// to the parent under parentPropertyName. It starts from Current, so the enumerator must
        /// already be positioned, and a null Current is skipped because continue goes straight to
        /// MoveNext. On the first child that does not match, it stops without advancing, which
        /// leaves that child as Current for the next parent. Returns true only if something was
        /// attached.
        /// </summary>
        protected bool AddRelatedChildItemsAsJArray(JObject parentObject, string parentPropertyName, IEnumerator<JObject> childEnumerator, Func<JObject, JObject, bool> match, IEnumerable<string> propertiesToRemove)
        {
            JObject childrenCombinedJObject = new JObject();

            do
            {
                JObject child = childEnumerator.Current;
                if (child == null) continue;
                if (!match(parentObject, child)) break;

                foreach (var property in propertiesToRemove)
                {
                    child.Remove(property);
                }
                // Same-named properties across children collapse into one and arrays are unioned:
                // children {"a":[1]} and {"a":[2]} give {"a":[1,2]}. The listed properties were
                // removed from the child object itself, not just from this result.
                childrenCombinedJObject.Merge(child, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Union });
            } while (childEnumerator.MoveNext());

            if (childrenCombinedJObject.HasValues)
            {
                // The first batch for this name is added after the parent's last property. A later
                // call for the same parent and name merges into the existing object instead of
                // replacing it.
                if (parentObject[parentPropertyName] == null)
                {
                    parentObject.Last.AddAfterSelf(new JProperty(parentPropertyName, childrenCombinedJObject));
                }
                else
                {
                    ((JObject)parentObject[parentPropertyName])
                    .Merge(childrenCombinedJObject, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Union }
                    );
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Describes one child sequence for JoinParentAndChildren. It holds the rows, the property
        /// to create on each parent, the predicate deciding whether a child belongs to the current
        /// parent, and the properties to strip from each child.
        /// </summary>
        protected class ChildForJoin
        {
            public IEnumerable<JObject> Child { get; set; }
            public string ParentPropertyNameToCreate { get; set; }
            public Func<JObject, JObject, bool> Match { get; set; }
            public IEnumerable<string> ChildPropertiesToRemove { get; set; }
        }
        /// <summary>
        /// Lazily yields each non-null parent after attaching its matching children, mutating the
        /// parent objects in place. child1 is required; later slots may be null and are then
        /// skipped. The enumerators are disposed when the caller finishes or abandons enumeration,
        /// and using tolerates the null ones.
        /// </summary>
        protected IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parent, ChildForJoin child1, ChildForJoin child2 = null, ChildForJoin child3 = null, ChildForJoin child4 = null, ChildForJoin child5 = null)
        {
             using (IEnumerator<JObject> parentEnumerator = parent.GetEnumerator())
            using (IEnumerator<JObject> child1Enumerator = child1.Child.GetEnumerator())
            using (IEnumerator<JObject> child2Enumerator = child2?.Child.GetEnumerator())
            using (IEnumerator<JObject> child3Enumerator = child3?.Child.GetEnumerator())
            using (IEnumerator<JObject> child4Enumerator = child4?.Child.GetEnumerator())
            using (IEnumerator<JObject> child5Enumerator = child5?.Child.GetEnumerator())
             {
                // Every enumerator is advanced once up front because AddRelatedChildItemsAsJArray
                // reads Current before it moves.
                parentEnumerator.MoveNext();
                child1Enumerator.MoveNext();
                child2Enumerator?.MoveNext();
                child3Enumerator?.MoveNext();
                child4Enumerator?.MoveNext();
                child5Enumerator?.MoveNext();

                do
                {
                    JObject currentParent = parentEnumerator.Current;
                    if (currentParent == null) continue;

                    AddRelatedChild1(currentParent, child1, child1Enumerator);
                    if(child2 != null)
                        AddRelatedChild2(currentParent, child2, child2Enumerator);
                    if (child3 != null)
                        AddRelatedChild3(currentParent, child3, child3Enumerator);
                    if (child4 != null)
                        AddRelatedChild4(currentParent, child4, child4Enumerator);
                    if (child5 != null)
                        AddRelatedChild5(currentParent, child5, child5Enumerator);

                    yield return currentParent;
                } while (parentEnumerator.MoveNext());
            }
        }


        /// <summary>
        /// Dapper buffers the rows by default. Each row is converted with this reader's
        /// JsonSerializer so the DecimalConverter applies, while the Select itself stays lazy.
        /// </summary>
        protected IEnumerable<JObject> QueryToJObjectEnumerable<T>(string sqlQuery, object parameters, OdbcConnection connection)
        {
            return connection.Query<T>(sqlQuery, parameters).Select(x => JObject.FromObject(x, this.JsonSerializer));
        }

        /// <summary>
        /// Virtual hooks, one per child slot, each defaulting to the shared merge; a subclass can
        /// override a single slot.
        /// </summary>
        protected virtual bool AddRelatedChild1(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
        }
        protected virtual bool AddRelatedChild2(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
        }
        protected virtual bool AddRelatedChild3(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
        }
        protected virtual bool AddRelatedChild4(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
        }
        protected virtual bool AddRelatedChild5(JObject currentParent, ChildForJoin child, IEnumerator<JObject> childEnumerator)
        {
            return AddRelatedChildItemsAsJArray(currentParent, child.ParentPropertyNameToCreate, childEnumerator, child.Match, child.ChildPropertiesToRemove);
        }

        /// <summary>
        /// Matches same-named columns in both tables: columns {"Id"} gives WHERE CF.Id = M.Id ORDER
        /// BY CF.Id, where CF and M stand for the two table names passed in.
        /// </summary>
        public IEnumerable<JObject> GetMasterCustomFields(
            string masterCustomFieldsTable,
            string masterTable,
            string[] columns)
        {
            BuildCustomFieldsWhereAndOrderByQuery(masterCustomFieldsTable, masterTable, columns,
                out List<string> whereList, out List<string> orderList);

            return BuildAndRequestCustomFieldsQuery(masterCustomFieldsTable, masterTable,
                whereList, orderList);
        }

        /// <summary>
        /// Each entry maps a custom-fields column (key) to a master column (value), so the tables
        /// may name join columns differently. The order follows the dictionary's enumeration order.
        /// </summary>
        public IEnumerable<JObject> GetMasterCustomFields(
            string masterCustomFieldsTable,
            string masterTable,
            Dictionary<string, string> keysToMatch)
        {
            List<string> whereList = new List<string>();
            List<string> orderList = new List<string>();

            foreach (var key in keysToMatch)
            {
                whereList.Add(masterCustomFieldsTable + "." + key.Key + " = " + masterTable + "." + key.Value);
                orderList.Add(masterCustomFieldsTable + "." + key.Key);
            }

            return BuildAndRequestCustomFieldsQuery(masterCustomFieldsTable, masterTable, whereList, orderList);
        }

        /// <summary>
        /// Joins as the columns overload does, and also filters each column to one value. For
        /// example, columns {"Id"} with properties {"7"} adds CF.Id = ?Id? and binds Id to "7". The
        /// two arrays pair by index, so unequal lengths throw.
        /// </summary>
        public IEnumerable<JObject> GetMasterCustomFields(
            string masterCustomFieldsTable,
            string masterTable,
            string[] columns,
            string[] properties)
        {
            BuildCustomFieldsWhereAndOrderByQuery(masterCustomFieldsTable, masterTable, columns,
                out List<string> whereList, out List<string> orderList);

            var parameters = new DynamicParameters();
            if (properties.Length != columns.Length)
            {
                throw new ArgumentException(
                    $"The number of properties: {properties.Length} must be " +
                    $"the same as columns: {columns.Length} when specifying parameters for __customFields"
                );
            }

            for (int i = 0; i < properties.Length; i++)
            {
                // ?name? is Dapper's pseudo-positional syntax; Dapper rewrites it into the
                // positional ? markers ODBC expects and binds each one by name from parameters.
                whereList.Add(masterCustomFieldsTable + "." + columns[i] + " = ?" + columns[i] + "?");
                parameters.Add(columns[i], properties[i]);
            }

            return BuildAndRequestCustomFieldsQuery(masterCustomFieldsTable, masterTable,
                whereList, orderList, parameters);
        }

        private static void BuildCustomFieldsWhereAndOrderByQuery(string masterCustomFieldsTable, string masterTable, string[] columns,
            out List<string> whereList, out List<string> orderList)
        {
            whereList = new List<string>();
            orderList = new List<string>();

            foreach (var key in columns)
            {
                whereList.Add(masterCustomFieldsTable + "." + key + " = " + masterTable + "." + key);
                orderList.Add(masterCustomFieldsTable + "." + key);
            }
        }

        /// <summary>
        /// Uses a comma join filtered by the WHERE clause and selects only the custom-fields
        /// table's columns. ToList runs the query before the using block disposes the connection,
        /// so the returned rows remain usable afterwards.
        /// </summary>
        private IEnumerable<JObject> BuildAndRequestCustomFieldsQuery(string masterCustomFieldsTable, string masterTable, List<string> whereList, List<string> orderList, DynamicParameters parameters = null)
        {
            string whereClause = string.Join(" AND ", whereList);
            string orderBy = string.Join(", ", orderList);

            string cfMatchSQL = $@"
                SELECT {masterCustomFieldsTable}.*
                FROM {masterTable}, {masterCustomFieldsTable}
                WHERE {whereClause}
                ORDER BY {orderBy}";

            using (var connection = GetOpenConnection())
            {
                return QueryToJObjectEnumerable<dynamic>(cfMatchSQL, parameters, connection).ToList();
            }
        }


    }
}
