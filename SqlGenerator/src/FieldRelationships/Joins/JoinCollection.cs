/*
 * Holds table joins and returns the table of exactly one join, looked up either by alias through
 * the indexer or by entity type through OfEntityType. A failed lookup throws
 * InvalidOperationException.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using SqlGenerator.Extensions;

namespace SqlGenerator.FieldRelationships.Joins
{
    /// <summary>
    /// Collection class used to facilitate lookups of joins by table alias or entity type.
    /// </summary>
    public class JoinCollection : Collection<ITableJoin>
    {
        public ITable this[string tableAliasName] => GetItemFromTableAlias(tableAliasName);

        public ITable<T> OfEntityType<T>()
            where T : class
        {
            return GetItemOfType<T>();
        }

        private ITable<T> GetItemOfType<T>()
            where T : class
        {
            // Compares the exact type, so a join whose entity type is a subclass of T does not
            // match.
            var matchedJoins = Items.Where(i => i.Table.EntityType == typeof(T)).ToArray();

            if (matchedJoins.Length == 0)
            {
                throw new InvalidOperationException($"No join exists in this collection with entity type {typeof(T).Name}");
            }

            if (matchedJoins.Length > 1)
            {
                throw new InvalidOperationException($"Multiple joins with entity type {typeof(T).Name} exist.");
            }

            return matchedJoins.Single().Table.As<T>();
        }

        private ITable GetItemFromTableAlias(string tableAliasName)
        {
            // SingleOrDefault throws its own InvalidOperationException when two joins share the
            // alias, so a duplicate alias fails with a different message than a missing one.
            var result = Items.SingleOrDefault(i => i.Table.TableAlias == tableAliasName);

            if (result == null)
            {
                throw new InvalidOperationException($"No join exists in this collection with table alias {tableAliasName}");
            }

            return result.Table;
        }
    }
}
