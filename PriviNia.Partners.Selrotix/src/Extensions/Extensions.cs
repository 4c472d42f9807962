using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Dapper;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.ConformedDbModels;
using Vendor = PriviNia.Core.ConformedDbModels.Vendor;

namespace PriviNia.Partners.Selrotix.Extensions
{
    /// <summary>
    /// Lookup helpers that map conformed objects to Viewpoint tables and fetch single rows by
    /// KeyID.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Table names are interpolated into SQL text rather than parameterised, so only a bare
        /// identifier or a schema.table pair may pass, for example "JCJM" or "dbo.JCJM".
        /// </summary>
        private static readonly Regex TableNamePattern = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$", RegexOptions.Compiled);

        /// <summary>
        /// Each entry takes the object itself so a table can depend on its contents; conformed and
        /// unconformed types map to the same table.
        /// </summary>
        private static readonly Dictionary<Type, Func<object, string>> TypeTableDictionary = new Dictionary<Type, Func<object, string>>
        {
            { typeof(Vendor), v => "bAPVM" },
            { typeof(VendorModel), v => "bAPVM" },
            { typeof(CostCenter), c => "JCJM" },
            { typeof(CostCenterModel), c => "JCJM" },
            { typeof(CostCode), c => "JCJP" },
            { typeof(CostCodeModel), c => "JCJP" },
            { typeof(Customer), c => "ARCM" },
            { typeof(CustomerModel), c => "ARCM" },
            { typeof(Model), LookupModelTable },
            { typeof(ModelModel), LookupModelTable },
        };

        /// <summary>
        /// Only material models have a table; any other ModelType, or an object of neither model
        /// type (null ModelType), throws.
        /// </summary>
        private static string LookupModelTable(object obj)
        {
            var conformedModel = obj as Model;
            var unconformedModel = obj as ModelModel;
            switch (conformedModel?.ModelType ?? unconformedModel?.ModelType)
            {
                case ModelType.Material:
                    return "HQMT";
                default:
                    throw new ArgumentException("Object is of an incorrect type", nameof(obj));
            }
        }

        /// <summary>
        /// Null or any name that is not a plain identifier throws before any SQL is built.
        /// </summary>
        private static string CheckTableName(string viewpointTableName)
        {
            if (viewpointTableName == null || !TableNamePattern.IsMatch(viewpointTableName))
            {
                throw new ArgumentException($"Invalid table name: {viewpointTableName}", nameof(viewpointTableName));
            }

            return viewpointTableName;
        }

        [Obsolete("Use Extensions.FindViewpointObject instead")]
        public static object FindViewpointObjectFromConformedObject<T>(this T obj, IDbConnection conn, IEnumerable<int> viewpointIds, string viewpointTableName, IDbTransaction trans) where T : IConformedObject
        {
            // Uses the static type T, so a derived instance passed as its base type reports the
            // base name.
            var objType = typeof(T).Name;
            var viewpointIdsArray = viewpointIds as int[] ?? viewpointIds.ToArray();
            if (!viewpointIdsArray.Contains(obj.OriginalSourceServiceId))
            {
                throw new WrongConformedRecordSourceException($"{objType} is not sourced from Viewpoint (service IDs {string.Join(", ", viewpointIdsArray)})");
            }

            // Throws on a non-numeric OriginalClientObjectId; unlike FindViewpointObject,
            // trackings are never consulted.
            var vpId = int.Parse(obj.OriginalClientObjectId);
            // SingleOrDefault returns null when no row matches and throws when more than one row
            // shares the KeyID.
            var result = conn.Query($"SELECT * FROM {CheckTableName(viewpointTableName)} WHERE KeyID = @keyId", new { keyId = vpId }, trans).SingleOrDefault();
            return result;
        }

        /// <summary>
        /// Gets a Viewpoint object with the passed-in KeyID from viewpointTableName
        /// </summary>
        /// <param name="conn">An open database connection to the Viewpoint database</param>
        /// <param name="viewpointTableName">The table name to get the Viewpoint object from</param>
        /// <param name="keyId">The Viewpoint KeyID of the object you want to retrieve</param>
        /// <returns>The Viewpoint object, or null if the object wasn't found</returns>
        public static object FindByKeyId(this IDbConnection conn, string viewpointTableName, int keyId)
        {
            return FindByKeyIdInternal(conn, null, viewpointTableName, keyId);
        }

        /// <summary>
        /// Gets a Viewpoint object with the passed-in KeyID from viewpointTableName
        /// </summary>
        /// <param name="trans">An open database transaction to the Viewpoint database</param>
        /// <param name="viewpointTableName">The table name to get the Viewpoint object from</param>
        /// <param name="keyId">The Viewpoint KeyID of the object you want to retrieve</param>
        /// <returns>The Viewpoint object, or null if the object wasn't found</returns>
        public static object FindByKeyId(this IDbTransaction trans, string viewpointTableName, int keyId)
        {
            return FindByKeyIdInternal(trans.Connection, trans, viewpointTableName, keyId);
        }

        /// <summary>
        /// Null trans runs the query outside any transaction; the result is a dynamic row or null.
        /// </summary>
        private static object FindByKeyIdInternal(IDbConnection conn, IDbTransaction trans, string viewpointTableName, int keyId)
        {
            var result = conn.Query($"SELECT * FROM {CheckTableName(viewpointTableName)} WHERE KeyID = @keyId", new { keyId = keyId }, trans).SingleOrDefault();
            return result;
        }

        /// <summary>
        /// Finds the Viewpoint object that corresponds to a Conformed object based on tracking records or transaction ids
        /// </summary>
        /// <param name="obj">The Conformed object to find the Viewpoint object for</param>
        /// <param name="conn">An open database connection to the Viewpoint database</param>
        /// <param name="viewpopriviNiaiceIds">The service IDs that Viewpoint is defined as in the source DB</param>
        public static object FindViewpointObject<T>(this IDbConnection conn, T obj, IEnumerable<int> viewpopriviNiaiceIds) where T : IConformedObject
        {
            // Lookup is keyed on the static type T, not the runtime type, so a subtype not in the
            // dictionary is rejected.
            var type = typeof(T);
            if (!TypeTableDictionary.ContainsKey(type))
            {
                throw new ArgumentOutOfRangeException(nameof(obj), $@"Type {type.Name} doesn't have a table name registered.");
            }

            // For Model types this can throw ArgumentException when the ModelType has no table.
            var tableName = TypeTableDictionary[type](obj);
            return conn.FindViewpointObject(obj, tableName, viewpopriviNiaiceIds);
        }

        /// <summary>
        /// Finds the Viewpoint object that corresponds to a Conformed object based on tracking records or transaction ids
        /// </summary>
        /// <param name="obj">The Conformed object to find the Viewpoint object for</param>
        /// <param name="conn">An open database connection to the Viewpoint database</param>
        /// <param name="viewpointTableName">The table to do the lookup against</param>
        /// <param name="viewpopriviNiaiceIds">The service IDs that Viewpoint is defined as in the source DB</param>
        public static object FindViewpointObject<T>(this IDbConnection conn, T obj, string viewpointTableName, IEnumerable<int> viewpopriviNiaiceIds)  where T : IConformedObject
        {
            return FindViewpointObjectInternal(conn, null, obj, viewpointTableName, viewpopriviNiaiceIds);
        }

        /// <summary>
        /// Finds the Viewpoint object that corresponds to a Conformed object based on tracking records or transaction ids
        /// </summary>
        /// <param name="obj">The Conformed object to find the Viewpoint object for</param>
        /// <param name="trans">An open database transaction to the Viewpoint database</param>
        /// <param name="viewpointTableName">The table to do the lookup against</param>
        /// <param name="viewpopriviNiaiceIds">The service IDs that Viewpoint is defined as in the source DB</param>
        public static object FindViewpointObject<T>(this IDbTransaction trans, T obj, string viewpointTableName, IEnumerable<int> viewpopriviNiaiceIds)
            where T : IConformedObject
        {
            return FindViewpointObjectInternal(trans.Connection, trans, obj, viewpointTableName, viewpopriviNiaiceIds);
        }

        /// <summary>
        /// Objects created in Viewpoint use OriginalClientObjectId; objects from other systems fall
        /// back to a tracking record written when they were imported into Viewpoint.
        /// </summary>
        private static object FindViewpointObjectInternal<T>(IDbConnection conn, IDbTransaction trans, T obj, string viewpointTableName, IEnumerable<int> viewpopriviNiaiceIds)
            where T : IConformedObject
        {
            var objType = typeof(T).Name;
            // Materialised once because it is searched repeatedly and also joined into the error
            // message.
            var viewpointIdsArray = viewpopriviNiaiceIds as int[] ?? viewpopriviNiaiceIds.ToArray();
            int vpId;
            if (!viewpointIdsArray.Contains(obj.OriginalSourceServiceId))
            {
                // check if the conformed object has the transaction id embedded
                if (obj is ITrackingEnabled trackableObj && trackableObj.Trackings != null)
                {
                    // Only trackings from one of the given Viewpoint service IDs can hold a
                    // Viewpoint KeyID.
                    var trackingsFromCorrectService =
                        trackableObj.Trackings.Where(t => viewpointIdsArray.Contains(t.FromServiceId));
                    foreach (var tracking in trackingsFromCorrectService)
                    {
                        // The first tracking with a numeric ImportedRecordId wins; non-numeric
                        // ones are skipped, and a null lookup result is returned without trying
                        // later trackings.
                        if (int.TryParse(tracking.ImportedRecordId, out var keyId))
                        {
                            return FindByKeyIdInternal(conn, trans, viewpointTableName, keyId);
                        }
                    }
                }

                // Reached when there are no trackings or none from Viewpoint carries a numeric ID.
                throw new WrongConformedRecordSourceException($"{objType} is not sourced from Viewpoint (service IDs {string.Join(", ", viewpointIdsArray)})");
            }

            // Throws FormatException if a Viewpoint-sourced object has a non-numeric client ID.
            vpId = int.Parse(obj.OriginalClientObjectId);
            return FindByKeyIdInternal(conn, trans, viewpointTableName, vpId);
        }
    }
}
