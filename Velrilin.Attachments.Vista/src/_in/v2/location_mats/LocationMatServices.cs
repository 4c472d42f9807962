/*
 * Writes additional units of measure for a location material through the INMaterialsAddlUM form,
 * defaulting conversion, standard cost and price from the parent INMT row. It also supplies the
 * key lookups, the delete and the cache refresh around those writes. AddlUMs loads the form once,
 * fills one new row per JSON item via AddlUMToForm, and saves all rows in a single call inside the
 * caller's transaction. Each row's cost and price come from CalculateCostAndPrice, which reads
 * INMT and scales its standard values through ECMFactor. GetCacheChangesAsync rereads the joined
 * record so it can be upserted into the cache.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista._in.v2.location_mats._Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista._in.v2.location_mats
{
    internal class LocationMatServices
    {
        #region Location Mats

        /// <summary>
        /// Returns the save's success flag and validation results; the second value from Save is
        /// discarded.
        /// </summary>
        internal static (bool Success, IEnumerable<ValidationResult> ValidationResults) AddlUMs(LocationMatKey locationMat, JArray items, IDbTransaction transaction)
        {
            var form = FormFactory.LoadForm<Form>("INMaterialsAddlUM", transaction);

            foreach (var item in items)
            {
                AddlUMToForm(form, locationMat, item, transaction);
            }

            var (success, _, validationResults) = form.Save(transaction);
            return (success, validationResults);
        }

        /// <summary>
        /// Order matters here. Item values are copied before the key fields are forced, so the key
        /// from locationMat overrides any key the item carries. Conversion must be defaulted before
        /// CalculateCostAndPrice reads it. Custom fields are applied last.
        /// </summary>
        internal static void AddlUMToForm(Form form, LocationMatKey locationMat, JToken item, IDbTransaction transaction)
        {
            form.Add(transaction, locationMat.INCo);

            form.ActivateFormProperties(new[] { "Conversion", "LastCost", "LastECM", "LastCostUpdate" });
            form.SetFormPropertiesAndActivateFromJToken(item, transaction);

            // This is a new row so force set all the key properties
            form.SetFormPropertyAndActivate("INCo", locationMat.INCo, transaction);
            form.SetFormPropertyAndActivate("Loc", locationMat.Loc, transaction);
            form.SetFormPropertyAndActivate("MatlGroup", locationMat.MatlGroup, transaction);
            form.SetFormPropertyAndActivate("Material", locationMat.Material, transaction);

            form.ApplyDefaultValueIfNotSet("LastECM", "E", transaction);
            // The lambda defers the stored procedure call so it runs only when Conversion is still
            // unset after the item's values are copied; its third result value is used.
            form.ApplyDefaultValueIfNotSet("Conversion", () => StoredProcedures.bspINMatlUMVal(form.GetProperty("Material").Value?.ToString(), form.GetProperty("MatlGroup").GetValue<int>(), form.GetProperty("UM").Value?.ToString(), transaction).Item3, transaction);

            // Cost and price are computed for every row, even when the item already supplied
            // StdCost and Price; the two default calls below decide whether the results are used.
            var (costValid, priceValid) = CalculateCostAndPrice(form, transaction);
            form.ApplyDefaultValueIfNotSet("StdCost", costValid, transaction);
            form.ApplyDefaultValueIfNotSet("Price", priceValid, transaction);

            // Custom fields come from the item's __custom_fields value and are skipped when it is
            // missing or not a JSON object.
            var custom = item["__custom_fields"];
            if (custom is JObject)
            {
                form.SetFormPropertiesAndActivateFromJToken(custom, transaction);
            }
        }



        /// <summary>
        /// Looks up the parent INMT row by INCo, Material and Loc, then converts its StdCost (using
        /// StdECM) and StdPrice (using PriceECM) into this row's conversion and ECMs. An absent
        /// StdCost or StdPrice property counts as 0.
        /// </summary>
        public static (decimal Cost, decimal Price) CalculateCostAndPrice(Form addlUmsForm, IDbTransaction transaction)
        {
            var locationMat = GetINMTProperties(new LocationMatKey 
            {
                INCo = addlUmsForm.GetProperty("INCo").GetValue<int>(),
                Material = addlUmsForm.GetProperty("Material").Value?.ToString(),
                Loc = addlUmsForm.GetProperty("Loc").Value?.ToString()
            }, transaction);

            var priceECM = addlUmsForm.GetProperty("PriceECM").Value?.ToString();
            var stdCostECM = addlUmsForm.GetProperty("StdCostECM").Value?.ToString();

            var stdECM = locationMat["StdECM"]?.ToString();
            var stdPriceECM = locationMat["PriceECM"]?.ToString();
            var stdUnitCost = locationMat["StdCost"] == null ? 0M : locationMat["StdCost"].Value<decimal>(); 
            var stdUnitPrice = locationMat["StdPrice"] == null ? 0M : locationMat["StdPrice"].Value<decimal>();
            var stdUnits = addlUmsForm.GetProperty("Conversion").GetValue<decimal>();

            return UMConvFactorCalc(
                priceECM,
                stdCostECM,
                stdECM,
                stdPriceECM,
                stdUnitCost,
                stdUnitPrice,
                stdUnits
            );
        }   

        /// <summary>
        /// Returns an empty dictionary when the record is not found. Otherwise it returns one
        /// upsert of the rejoined record, keyed keyid/{keyID}, under the location_mats cache path.
        /// </summary>
        internal static async Task<Dictionary<string, List<CacheChange>>> GetCacheChangesAsync(long keyID, ViewpointSystemConfig systemConfig, ILogger logger)
        {
            var reader = new LocationMatDataReader(systemConfig, logger);
            var obj = await reader.GetLocationMatAsync(keyID);

            var cacheChanges = new Dictionary<string, List<CacheChange>>();
            if (obj == null)
            {
                logger.Warn($"Could not find work order entry record for KeyID: {keyID}");
                return cacheChanges;
            }

            cacheChanges.Add("in/2/data/location_mats", [new CacheChange(){Data = obj, Key = $"keyid/{keyID}", Operation = "upsert"}]);

            return cacheChanges;
        }

        /// <summary>
        /// Matches on INCo, Material and Loc only, so MatlGroup plays no part; the first row is
        /// used.
        /// </summary>
        internal static JObject GetINMTProperties(LocationMatKey locationMat, IDbTransaction transaction)
        {
            const string SQL = @"SELECT *
                FROM INMT (NOLOCK)
                WHERE INCo = @Co AND Material = @Material AND Loc = @Loc
                ORDER BY INCo, Material, Loc";

            var parameters = new DynamicParameters();
            parameters.Add("@Co", locationMat.INCo);
            parameters.Add("@Material", locationMat.Material);
            parameters.Add("@Loc", locationMat.Loc);

            var result = transaction.Connection.QueryFirstOrDefault(SQL, parameters, transaction);

            return JObject.FromObject(result);
        }

        #endregion Location Mats

        #region Calculations
        internal static (decimal Price, decimal Cost) ConversionDefaulting(decimal conversion, decimal price, string priceECM, decimal stdCost, string stdCostECM)
        {
            // Each value is divided by its ECM factor, scaled by the conversion and multiplied
            // back by the same factor, so the factor cancels; price 12.00 with "C" and conversion
            // 3 gives 12/100*3*100 = 36. The tuple is returned as (price, cost), matching its
            // declared (Price, Cost) names.
            var formPrice = decimal.Multiply(decimal.Multiply(decimal.Divide(decimal.Parse(price.ToString()), ECMFactor(priceECM)), decimal.Parse(conversion.ToString())), ECMFactor(priceECM));
            var formCost = decimal.Multiply(decimal.Multiply(decimal.Divide(decimal.Parse(stdCost.ToString()), ECMFactor(stdCostECM)), decimal.Parse(conversion.ToString())), ECMFactor(stdCostECM));

            return (formPrice, formCost);
        }

        /// <summary>
        /// Cost is the standard cost per its ECM unit, times the conversion, re-expressed per this
        /// row's cost ECM. For example, StdCost 50 with StdECM C, conversion 12 and StdCostECM E
        /// gives 50/100*12*1 = 6. Price follows the same steps with its own ECMs.
        /// </summary>
        internal static (decimal Cost, decimal Price) UMConvFactorCalc(
            string priceECM,
            string stdCostECM,
            string stdECM,
            string stdPriceECM,
            decimal stdUnitCost,
            decimal stdUnitPrice,
            decimal stdUnits)
        {
            var cost = (stdUnitCost / ECMFactor(stdECM)) * stdUnits * ECMFactor(stdCostECM);
            var price = (stdUnitPrice / ECMFactor(stdPriceECM)) * stdUnits * ECMFactor(priceECM);
            return (cost, price);
        }

        /// <summary>
        /// Maps E, C and M to 1, 100 and 1000; any other code, null included, gives 0.
        /// </summary>
        private static int ECMFactor(string ecm)
        {
            var toReturn = 0;
            switch (ecm)
            {
                case "E":
                    toReturn = 1;
                    break;
                
                case "C":
                    toReturn = 100;
                    break;

                case "M":
                    toReturn = 1000;
                    break;
            }
            return toReturn;
        }
        #endregion

        #region SQL Methods
        /// <summary>
        /// Returns 0 when no INMU row matches.
        /// </summary>
        internal static async Task<long> GetLocationMatAddUmKeyIdAsync(LocationMatAddUmKey objectKey, IDbTransaction transaction)
        {
            var priceGroup = await LoadLocationMatAddUmKeyAsync(objectKey, transaction);
            return priceGroup?.KeyID ?? 0;
        }

        /// <summary>
        /// A non-zero KeyID selects by id; otherwise the natural key is used. Either path returns
        /// null when nothing matches.
        /// </summary>
        internal static async Task<LocationMatAddUmKey> LoadLocationMatAddUmKeyAsync(LocationMatAddUmKey objectKey, IDbTransaction transaction)
        {
            if (objectKey.KeyID != 0)
            {
                return await GetLocationMatAddUmKeyAsync(objectKey.KeyID, transaction);
            }

            return await GetLocationMatAddUmKeyAsync(objectKey, transaction);
        }

        /// <summary>
        /// MatlGroup is not part of this filter, and the first matching row is returned.
        /// </summary>
        internal static async Task<LocationMatAddUmKey> GetLocationMatAddUmKeyAsync(LocationMatAddUmKey objectKey, IDbTransaction transaction)
        {
            const string SQL =
                @"SELECT 
                    INCo, MatlGroup, Material, Loc, UM, KeyID
                  FROM INMU (NOLOCK)
                  WHERE INCo = @INCo AND Material = @Material AND Loc = @Loc AND UM = @UM";

            return await transaction.Connection.QueryFirstOrDefaultAsync<LocationMatAddUmKey>(SQL, objectKey, transaction);
        }

        internal static async Task<LocationMatAddUmKey> GetLocationMatAddUmKeyAsync(long keyId, IDbTransaction transaction)
        {
            const string SQL =
                @"SELECT 
                    INCo, MatlGroup, Material, Loc, UM, KeyID
                  FROM INMU (NOLOCK)
                  WHERE KeyID = @KeyId";

            return await transaction.Connection.QueryFirstOrDefaultAsync<LocationMatAddUmKey>(SQL, new { KeyId = keyId }, transaction);
        }

        /// <summary>
        /// Unlike the reader's lookup, this one always uses INCo, Material and Loc, never MatlGroup
        /// or KeyID. Dapper returns 0 rather than null when no row matches.
        /// </summary>
        internal static long GetLocationMatsKeyId(LocationMatKey objectKey, IDbTransaction transaction)
        {
            const string SQL =
                @"SELECT KeyID
                  FROM INMT (NOLOCK)
                  WHERE INCo = @INCo AND Material = @Material AND Loc = @Loc";

            var result = transaction.Connection.ExecuteScalar<long>(SQL, objectKey, transaction);

            return result;
        }

        /// <summary>
        /// Returns false when no row has the KeyID.
        /// </summary>
        internal static async Task<bool> DeleteLocationMatAddUm(long keyID, SqlTransaction transaction)
        {
            const string SQL = @"DELETE FROM INMU WHERE KeyID = @KeyID";

            var result = await transaction.Connection.ExecuteAsync(SQL, new { KeyID = keyID }, transaction);

            return result > 0;
        }

        #endregion SQL Methods


    }
}
