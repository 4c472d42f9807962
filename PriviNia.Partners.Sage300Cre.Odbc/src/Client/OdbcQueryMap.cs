/*
 * Maps a model type's short name to the database and table it is read from. Entries are added and
 * looked up either by generic type or by raw name, and a lookup of an absent name throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

namespace PriviNia.Partners.Sage300Cre.Odbc.Client {
    public class OdbcQueryMap {
        readonly Dictionary<string, TypeQueryConfiguration> QueryDictionary = new Dictionary<string, TypeQueryConfiguration>();

        public OdbcQueryMap(Dictionary<string, TypeQueryConfiguration> queryDict = default) {
            // A supplied dictionary replaces the default one by reference, so later AddQueryFor
            // calls also change the caller's dictionary.
            if (queryDict != default) {
                QueryDictionary = queryDict;
            }
        }

        public void AddQueryFor<TModel>(string databaseName, string tableName) {
            // Type.Name omits the namespace, so same-named models in different namespaces share
            // one entry.
            var key = typeof(TModel).Name;
            AddQueryFor(key, databaseName, tableName);
        }

        public void AddQueryFor(string typeName, string databaseName, string tableName) {
            // Assigning through the indexer overwrites an existing entry instead of throwing.
            QueryDictionary[typeName] = new TypeQueryConfiguration {
                DatabaseName = databaseName,
                TableName = tableName
            };
        }

        public TypeQueryConfiguration QueryFor<T>() {
            var key = typeof(T).Name;
            return QueryFor(key);
        }

        public TypeQueryConfiguration QueryFor(string typeName) {
            if (QueryDictionary.ContainsKey(typeName) == false) {
                var message = $"No key was found in {nameof(OdbcQueryMap)} for the type {typeName}";
                throw new KeyNotFoundException(message);
            }

            return QueryDictionary[typeName];
        }
    }
}
