/*
 * Static helpers for HQMU additional unit-of-measure rows, used inside a caller's transaction.
 * They resolve a row's key, delete a row, build the cache change for its parent material, and fill
 * unit cost, price and pay discount defaults on a form from the material's HQMT header. Key
 * lookups and deletes run on the transaction's connection, while GetCacheChanges reads through a
 * DataReader that opens its own connection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Dapper;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Data;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.hq.v2.materials._Models;
using Velrilin.Attachments.Vista.hq.v2.materials;

namespace Velrilin.Attachments.Vista.hq.v2.materials
{
	static class MaterialServices
	{
		/// <summary>
		/// Uses KeyID when present and otherwise the MatlGroup, Material and UM natural key; either
		/// way the result is null when no HQMU row matches.
		/// </summary>
		internal static async Task<MaterialAddlumKey> LoadKeyAsync(MaterialAddlumKey objectKey, IDbTransaction transaction)
		{
			return objectKey.KeyID.HasValue ? await GetKeyAsync(objectKey.KeyID.Value, transaction) : await GetKeyAsync(objectKey, transaction);
		}

		private static async Task<MaterialAddlumKey> GetKeyAsync(MaterialAddlumKey objectKey, IDbTransaction transaction)
		{
			return await transaction.Connection.QueryFirstOrDefaultAsync<MaterialAddlumKey>(@"SELECT 
                    MatlGroup,
                    Material,
                    UM,
                    KeyID
                  FROM HQMU (NOLOCK)
                  WHERE MatlGroup = @MatlGroup AND Material = @Material AND UM = @UM",
				objectKey, transaction
			);
		}

		private static async Task<MaterialAddlumKey> GetKeyAsync(long keyId, IDbTransaction transaction)
		{
			return await transaction.Connection.QueryFirstOrDefaultAsync<MaterialAddlumKey>(@"SELECT 
                    MatlGroup,
                    Material,
                    UM,
                    KeyID
                  FROM HQMU (NOLOCK)
                  WHERE KeyID = @KeyId",
				new { KeyId = keyId }, transaction
			);
		}

		/// <summary>
		/// Returns true when at least one row was deleted and false when KeyID matched nothing.
		/// </summary>
		internal static async Task<bool> DeleteMaterialAddlum(Int64 keyId, IDbTransaction transaction)
		{
			var result = await transaction.Connection.ExecuteAsync("DELETE FROM HQMU WHERE KeyID = @KeyID", new { KeyID = keyId }, transaction);
			return result > 0;
		}

		/// <summary>
		/// The cache entry is the whole parent material with all its additional UMs, keyed as
		/// keyid/ plus the material's KeyID, so a change to one additional UM refreshes the
		/// material's entry. When the material is missing, only a warning is logged and an empty
		/// dictionary is returned.
		/// </summary>
		internal static async Task<Dictionary<string, List<CacheChange>>> GetCacheChanges(MaterialAddlumKey materialAddlumKey, ViewpointSystemConfig systemConfig, ILogger logger, string Operation = "upsert")
		{
			var reader = new DataReader(systemConfig, logger);
			var entry= reader.GetViewpointObject(materialAddlumKey);
			var cacheChanges = new Dictionary<string, List<CacheChange>>();

			if (entry == null)
			{
				logger.Warn($"Could not find work order entry record for: {JObject.FromObject(materialAddlumKey)}");
			}
			else
			{
				cacheChanges.Add("hq/2/data/materials", new List<CacheChange>(1) { new CacheChange()
				 { Data = entry, Key = $"keyid/{entry["KeyID"]}", Operation = Operation }});

			}
			return cacheChanges;
		}

		/// <summary>
		/// Maps an ECM code to units per priced quantity: E gives 1, C gives 100 and M gives 1000,
		/// while any other code, including null, gives 0.
		/// </summary>
		private static int ECMFactor(string ecm)
		{
			int ECM = 0;
			switch (ecm)
			{
				case "E":
					ECM = 1;
					break;
				case "C":
					ECM = 100;
					break;
				case "M":
					ECM = 1000;
					break;
			}
			return ECM;
		}

		/// <summary>
		/// Converts the header cost and price to the form's unit as header amount divided by the
		/// header ECM factor, times Conversion, times the form's ECM factor. Example: header Cost
		/// 250 per C, Conversion 12 and form CostECM E give 250 / 100 * 12 * 1 = 30.
		/// </summary>
		public static void UMConvFactorCalc(Form form, IDbTransaction transaction)
		
		{
			var conversion = form.GetProperty("Conversion").GetValue<decimal>();
			var matlDetail = GetMaterialHeaderInfo(form.GetProperty("MatlGroup").GetIntValue(), form.GetProperty("Material").Value.ToString(), transaction);
			var cost = matlDetail["Cost"]?.ToObject<decimal?>() ?? 0m;
			var price = matlDetail["Price"]?.ToObject<decimal?>() ?? 0m;
			string matCostEcm = matlDetail["CostECM"]?.ToString();
			string matPriceEcm = matlDetail["PriceECM"]?.ToString();
			string costEcm = form.GetProperty("CostECM").Value.ToString();
			string priceEcm = form.GetProperty("PriceECM").Value.ToString();


            form.ApplyDefaultValueIfNotSet("Cost", () =>
            {
                return ((cost / ECMFactor(matCostEcm)) * conversion) * ECMFactor(costEcm);
            }, transaction);

            form.ApplyDefaultValueIfNotSet("Price",() => 
            { 
                return ((price / ECMFactor(matPriceEcm)) * conversion) * ECMFactor(priceEcm);
            }, transaction);


            
            // A missing PayDiscRate counts as zero. Type U is scaled by Conversion and is skipped
            // when Conversion is 0, type R is copied as is, and any other type sets nothing.
            var dPayDiscRate = decimal.Parse(matlDetail["PayDiscRate"]?.ToString() ?? Decimal.Zero.ToString());
            switch (matlDetail["PayDiscType"]?.ToString())
            {
                case "U":
                    if(conversion != 0)
                        form.ApplyDefaultValueIfNotSet("PayDiscRate",dPayDiscRate * conversion, transaction);
                    break;
                case "R":
                    form.ApplyDefaultValueIfNotSet("PayDiscRate",dPayDiscRate, transaction);
                    break;
            }
        }

		/// <summary>
		/// Returns the material's cost, price, ECM codes and pay discount settings as a JObject; a
		/// missing material makes JObject.FromObject fail on null.
		/// </summary>
		private static JObject GetMaterialHeaderInfo(int matGroup, string material, IDbTransaction transaction)
		{
			string query = @"SELECT
                      Cost,
                      CostECM,
                      Price,
                      PriceECM,
                      PayDiscType,
                      PayDiscRate
                  FROM 
                      HQMT WITH (nolock)
                  WHERE 
                      MatlGroup = @MatlGroup AND 
                      Material = @Material";

			var param = new DynamicParameters();
			param.Add("@MatlGroup", matGroup);
			param.Add("@Material", material);

			// Runs on the transaction's own connection, so the header read sees changes made
			// earlier in the same transaction.
			var materialInfo = transaction.Connection.QueryFirstOrDefault(query, param, transaction);

			return JObject.FromObject(materialInfo);
		}
	}
}
