/*
 * Records links between a row in a source service database and a row of a conformed model, and
 * follows those links in either direction. SaveObjectKey writes a link keyed by source database
 * name, source table name, source id and conformed type name. The FindObject overloads follow a
 * link from a source row or id to the conformed entity, while FindServiceDbObject and the
 * string-based FindObject follow it back to the source row. Each method takes its database and
 * table names from the source type's context and Db mapping, and uses a passed AccountDbContext or
 * creates a new one.
 */
using EntityFramework.Metadata.Extensions;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;

namespace PriviNia.Core.ApiSystemModels
{
    [Obsolete("Use SystemKey instead")]
    public class ObjectKey
    {
        public int Id { get; set; }

        /// <summary>
        /// Positions 1 to 5 on the same index name make one unique composite index over database
        /// name, table name, source id, conformed type name and conformed id, so only a repeat of
        /// all five values is rejected by the database.
        /// </summary>
        [Index("IX_ObjectKey_SystemObjects", 1, IsUnique = true)]
        [MaxLength(100)]
        public string SourceServiceDatabaseName { get; set; }

        [Index("IX_ObjectKey_SystemObjects", 2, IsUnique = true)]
        [MaxLength(100)]
        public string SourceTableName { get; set; }

        [Index("IX_ObjectKey_SystemObjects", 3, IsUnique = true)]
        public int SourceId { get; set; }

        [Index("IX_ObjectKey_SystemObjects", 4, IsUnique = true)]
        [MaxLength(100)]
        public string ConformedTypeName { get; set; }

        [Index("IX_ObjectKey_SystemObjects", 5, IsUnique = true)]
        public int ConformedId { get; set; }

        /// <summary>
        /// Saves a key linking the source record to the conformed model, unless such a key already exists.
        /// </summary>
        [Obsolete("Use SystemKey instead")]
        public static void SaveObjectKey<TSourceModel, TConformedModel>(int sourceSystemId, int conformedId, AccountDbContext conformed = null)
        {
            // Database and table names come from the source type's own context, so a key records
            // where the row lives and not only its id.
            var context = typeof(TSourceModel).GetContextForType();

            var mappedInfo = context.Db<TSourceModel>();
            var sourceServiceDatabaseName = context.Database.Connection.Database;
            var sourceSystemTableName = mappedInfo.TableName;

            // Without a passed context a new one is created and used for both the check and the
            // save.
            conformed = conformed ?? new AccountDbContext();
            var conformedTypeName = typeof(TConformedModel).Name;

            // The existence check leaves out ConformedId: if a key for this source row and
            // conformed type already exists, nothing is written, even when the existing key points
            // at a different conformed id.
            if (conformed.ObjectKeys.FirstOrDefault(key => key.SourceServiceDatabaseName == sourceServiceDatabaseName
                                                        && key.SourceTableName == sourceSystemTableName
                                                        && key.SourceId == sourceSystemId
                                                        && key.ConformedTypeName == conformedTypeName) == null)
            {
                conformed.ObjectKeys.Add(new ObjectKey
                {
                    ConformedId = conformedId,
                    ConformedTypeName = conformedTypeName,
                    SourceId = sourceSystemId,
                    SourceServiceDatabaseName = sourceServiceDatabaseName,
                    SourceTableName = sourceSystemTableName
                });

                // SaveChanges commits the new key at once, together with any other pending changes
                // in a passed context.
                conformed.SaveChanges();
            }
        }

        /// <summary>
        /// Finds the matching conformed model, returns null if no matching model was found.
        /// </summary>
        [Obsolete("Use SystemKey instead")]
        public static TConformedModel FindObject<TConformedModel>(object sourceObject, AccountDbContext conformed = null) where TConformedModel : ConformedBase
        {
            if (sourceObject == null)
            {
                throw new ArgumentNullException("sourceObject");
            }

            var sourceType = sourceObject.GetType();
            var sourceServiceDbContext = sourceType.GetContextForType();
            var entityMap = sourceServiceDbContext.Db(sourceType);
            var sourceSystemTableName = entityMap.TableName;
            var sourceServiceDatabaseName = sourceServiceDbContext.Database.Connection.Database;
            // Single requires exactly one mapped primary key column, so a composite key throws;
            // the key value is read by reflection and converted to int to compare with SourceId.
            var primaryKeyName = entityMap.Pks.Single().PropertyName;
            var primaryKeyValue = Convert.ToInt32(sourceType.GetProperty(primaryKeyName).GetValue(sourceObject));


            conformed = conformed ?? new AccountDbContext();
            // ToList runs the query now; several conformed ids can come back because ConformedId
            // is part of the unique index.
            var conformedKeys = conformed.ObjectKeys.Where(
                key => key.SourceServiceDatabaseName == sourceServiceDatabaseName
                    && key.SourceTableName == sourceSystemTableName
                    && key.SourceId == primaryKeyValue
                    && key.ConformedTypeName == typeof(TConformedModel).Name)
                    .Select(key => key.ConformedId).ToList();

            if (!conformedKeys.Any())
            {
                return null;
            }

            // SingleOrDefault throws if more than one conformed entity matches, and gives null if
            // the stored ids match no existing rows.
            return conformed.Set<TConformedModel>().SingleOrDefault(o => conformedKeys.Contains(o.Id));
        }

        /// <summary>
        /// Finds the matching conformed model, returns null if no matching model was found.
        /// </summary>
        [Obsolete("Use SystemKey instead")]
        public static TConformedModel FindObject<TSourceModel, TConformedModel>(int sourceSystemId, AccountDbContext conformed = null)
            where TSourceModel : class
            where TConformedModel : ConformedBase
        {
            var sourceServiceDbContext = typeof(TSourceModel).GetContextForType();
            var mappedInfo = sourceServiceDbContext.Db<TSourceModel>();
            var sourceSystemTableName = mappedInfo.TableName;
            var sourceServiceDatabaseName = sourceServiceDbContext.Database.Connection.Database;

            conformed = conformed ?? new AccountDbContext();
            var conformedKeys = conformed.ObjectKeys.Where(
                key => key.SourceServiceDatabaseName == sourceServiceDatabaseName
                    && key.SourceTableName == sourceSystemTableName
                    && key.SourceId == sourceSystemId
                    && key.ConformedTypeName == typeof(TConformedModel).Name)
                    .Select(key => key.ConformedId).ToList();

            if (!conformedKeys.Any())
            {
                return null;
            }
            return conformed.Set<TConformedModel>().SingleOrDefault(o => conformedKeys.Contains(o.Id));
        }

        [Obsolete("Use SystemKey instead")]
        public static TSourceModel FindServiceDbObject<TSourceModel, TConformedModel>(int conformedId, DbContext serviceDbContext = null, AccountDbContext conformed = null)
            where TSourceModel : class
            where TConformedModel : ConformedBase
        {
            // A passed service context is used in place of the one found for the type.
            var sourceServiceDbContext = serviceDbContext ?? typeof(TSourceModel).GetContextForType();
            var mappedInfo = sourceServiceDbContext.Db<TSourceModel>();
            var sourceSystemTableName = mappedInfo.TableName;
            var sourceServiceDatabaseName = sourceServiceDbContext.Database.Connection.Database;

            conformed = conformed ?? new AccountDbContext();
            // Reverse direction: the conformed id and type select the source ids stored for this
            // database and table.
            var sourceSystemIds = conformed.ObjectKeys.Where(
                key => key.SourceServiceDatabaseName == sourceServiceDatabaseName
                    && key.SourceTableName == sourceSystemTableName
                    && key.ConformedId == conformedId
                    && key.ConformedTypeName == typeof(TConformedModel).Name)
                    .Select(key => key.SourceId).ToList();


            if (!sourceSystemIds.Any())
            {
                return null;
            }

            // Horrible feeling that there is a more direct way of doing this but google says not.
            var serviceDbObjects = sourceServiceDbContext.Set<TSourceModel>();
            var primaryKeyName = mappedInfo.Pks.Single().PropertyName;
            // Builds x => sourceSystemIds.Contains(x.<key>) at run time, because the key property
            // is known only by name; the key must be an int so that List<int>.Contains matches, or
            // Expression.Call throws.
            var parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(TSourceModel));
            var member = global::System.Linq.Expressions.Expression.Property(parameter, primaryKeyName);
            var method = global::System.Linq.Expressions.Expression.Call(
                           global::System.Linq.Expressions.Expression.Constant(sourceSystemIds),
                           "Contains", Type.EmptyTypes,
                           member);
            var predicate = global::System.Linq.Expressions.Expression.Lambda<Func<TSourceModel, bool>>(method, parameter);

            // Throws if more than one source row matches.
            return serviceDbObjects.SingleOrDefault(predicate);
        }


        /// <summary>
        /// Finds the matching source object, returns null if no matching model was found.
        /// </summary>
        [Obsolete("Use SystemKey instead")]
        public static object FindObject(string conformedTypeName, int conformedId, string sourceSystemTypeName)
        {
            // Type.GetType needs an assembly-qualified name unless the type is in the calling
            // assembly or mscorlib; an unresolved name gives null and becomes an ArgumentException
            // here.
            var sourceType = Type.GetType(sourceSystemTypeName);
            if (sourceType == null)
            {
               throw new ArgumentException("Type name specified is not valid: " + sourceSystemTypeName, "sourceSystemTypeName");
            }
            var sdb = sourceType.GetContextForType();
            var dbSet = sdb.Set(sourceType);
            var tableInfo = sdb.Db(sourceType);

            var conformedDb = new AccountDbContext();
            // This lookup matches conformed type, conformed id, database and table together and
            // expects at most one key; SingleOrDefault throws on several.
            var key = conformedDb.ObjectKeys
                .SingleOrDefault(o => o.ConformedTypeName == conformedTypeName
                                && o.ConformedId == conformedId
                                && o.SourceServiceDatabaseName == sdb.Database.Connection.Database
                                && o.SourceTableName == tableInfo.TableName);

            if (key == null) return null;

            // Find looks up by primary key and returns an entity already tracked by the context
            // before querying the database.
            return dbSet.Find(key.SourceId);
        }
    }
}
