/*
 * Reads HQ materials from HQMT and nests each material's HQMU additional units of measure under an
 * "AdditionalUMs" array, matching rows on MatlGroup and Material. The bulk read keeps only the
 * company's configured material groups. The single reads go by KeyID or by the group and material
 * pair, and return null when no material matches. GetViewpointObjectKeyId turns a change key into
 * a KeyID, and FormLoadProc reads a company's group numbers through a stored procedure inside the
 * caller's transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json.Linq;
using GnetLogger;
using System.Data;
using Velrilin.Attachments.Vista.hq.v2.materials._Models;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.hq.v2.materials
{
	public class DataReader : DataReaderBase
	{
		/// <summary>
		/// Runs vspHQCOGroupGet on the transaction's connection for company co and returns its
		/// group numbers. A return code of 1 raises BusinessException with the procedure's message,
		/// so a result comes back only for other codes.
		/// </summary>
		public MaterialsFormLoadProc FormLoadProc(int co, IDbTransaction tran)
		{
			var p = new DynamicParameters();
			p.Add("@co", co, System.Data.DbType.Int32, System.Data.ParameterDirection.Input);
			p.Add("@matlgroup", null, System.Data.DbType.Int32, System.Data.ParameterDirection.Output);
			p.Add("@phasegroup", null, System.Data.DbType.Int32, System.Data.ParameterDirection.Output);
			p.Add("@vendorgroup", null, System.Data.DbType.Int32, System.Data.ParameterDirection.Output);
			p.Add("@customergroup", null, System.Data.DbType.Int32, System.Data.ParameterDirection.Output);
			p.Add("@emgroup", null, System.Data.DbType.Int32, System.Data.ParameterDirection.Output);
			p.Add("@taxgroup", null, System.Data.DbType.Int32, System.Data.ParameterDirection.Output);
			// A string output parameter needs a size, and 90 caps the message the procedure can
			// hand back; outputs and the return value can only be read after Execute has run.
			p.Add("@msg", null, System.Data.DbType.String, System.Data.ParameterDirection.Output, 90);
			p.Add("@rcode", null, System.Data.DbType.Int32, System.Data.ParameterDirection.ReturnValue);
			tran.Connection.Execute("vspHQCOGroupGet", p, transaction: tran, commandType: System.Data.CommandType.StoredProcedure);
			var rcode = p.Get<int>("@rcode");
			if (rcode == 1) throw new BusinessException(p.Get<String>("@msg"));

			return new MaterialsFormLoadProc()
			{
				RCode = p.Get<int>("@rcode"),
				Msg = p.Get<String>("@msg"),
				MatlGroup = p.Get<int?>("@matlgroup"),
				PhaseGroup = p.Get<int?>("@phasegroup"),
				VendorGroup = p.Get<int?>("@vendorgroup"),
				CustomerGroup = p.Get<int?>("@customergroup"),
				EMGroup = p.Get<int?>("@emgroup"),
				TaxGroup = p.Get<int?>("@taxgroup"),
			};
		}

		public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
		{
		}

		/// <summary>
		/// Both queries use the same material group list and sort by MatlGroup and Material, so
		/// parents and children come out in the same key order for the join.
		/// </summary>
		protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
		{
			using (var conn = GetOpenConnection())
			{
				// Each configured material group becomes one InClauseValue bound to the
				// @MatlGroup_List placeholder.
				var qParams = companyConfigSquashed
					.MaterialGroups
					.Select((a) => new DbConnectionExtensions.InClauseValue() { Value = a })
					.ToList();

				var materials = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM HQMT WITH (NOLOCK) 
                        WHERE MatlGroup in (@MatlGroup_List)
                        ORDER BY MatlGroup, Material",
					new Dictionary<string, object>(){
                        {"@MatlGroup_List", qParams }
					}
				);
				var addlums = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM HQMU WITH (NOLOCK) 
                        WHERE MatlGroup in (@MatlGroup_List)
                        ORDER BY MatlGroup, Material, UM",
					new Dictionary<string, object>(){
                        {"@MatlGroup_List", qParams }
					}
				);

				var joined = JoinParentAndChildren(materials, addlums);
				foreach (var o in joined)
				{
					yield return o;
				}
			}
		}


		/// <summary>
		/// Matches a child to a parent when MatlGroup and Material are both equal under
		/// JToken.DeepEquals, drops those two fields from each child because they repeat the
		/// parent's, and stores the matches in AdditionalUMs.
		/// </summary>
		private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> headers, IEnumerable<JObject> child)
		{
			return JoinParentAndChildren(headers, new ChildForJoin()
			{
				ParentPropertyNameToCreate = "AdditionalUMs",
				Child = child,
				Match = (p, c) =>
					JToken.DeepEquals(p["MatlGroup"], c["MatlGroup"]) &&
					JToken.DeepEquals(p["Material"], c["Material"]),
				ChildPropertiesToRemove = new List<string>()
				{
					"MatlGroup",
					"Material",
				}
			});
		}

		/// <summary>
		/// Returns the key's KeyID when it is already set, without touching the database. Otherwise
		/// it looks up HQMT by MatlGroup and Material, and FirstOrDefault yields 0 when no row
		/// matches.
		/// </summary>
		public int GetViewpointObjectKeyId(MaterialsChangeKey materialKey)
		{
			string whereString = string.Empty;
			var param = new Dictionary<String, Object>();
			if (materialKey.KeyID != null) return materialKey.KeyID.Value;
			whereString += " WHERE MatlGroup = @MatlGroup AND Material = @Material";
			param.Add("@MatlGroup", materialKey.MatlGroup);
			param.Add("@Material", materialKey.Material);
			String sql = @"
                SELECT KeyID
                FROM HQMT WITH (NOLOCK) 
                " + whereString;

			using (var conn = GetOpenConnection())
			{
				return conn.Query<int>(sql, param).FirstOrDefault();
			}
		}

		/// <summary>
		/// Reads one material by KeyID and its additional UMs, found by joining HQMU to HQMT on
		/// group and material; IN with a single key acts as an equality test. Returns null if no
		/// material has that KeyID.
		/// </summary>
		public JObject GetViewpointObject(string keyID)
		{
			using (var conn = GetOpenConnection())
			{
				var material = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM HQMT WITH (NOLOCK) 
                        WHERE KeyID = @key
                        ORDER BY MatlGroup, Material",
					new Dictionary<string, object>(){
                        {"@key", keyID }
					}
				);
				var addlums = conn.QueryForJObjectWithCustomFields(@"
                        SELECT U.* 
                        FROM HQMU U WITH (NOLOCK) 
                        INNER JOIN HQMT T ON U.MatlGroup = T.MatlGroup AND U.Material = T.Material
                        WHERE T.KeyID in (@key)
                        ORDER BY U.MatlGroup, U.Material, U.UM",
					new Dictionary<string, object>(){
                        {"@key", keyID }
					}
				);

				var joined = JoinParentAndChildren(material, addlums);
				return joined.FirstOrDefault();
			}
		}

		/// <summary>
		/// Works like the KeyID read but finds the material by MatlGroup and Material. A UM on a
		/// MaterialAddlumKey argument is ignored, so the whole material comes back with all its
		/// additional UMs.
		/// </summary>
		internal JObject GetViewpointObject(MaterialsChangeKey materialAddlumKey)
		{
			using (var conn = GetOpenConnection())
			{
				var material = conn.QueryForJObjectWithCustomFields(@"
                        SELECT * 
                        FROM HQMT WITH (NOLOCK) 
                        WHERE MatlGroup = @MatlGroup AND Material = @Material",
					new Dictionary<string, object>(){
                        {"@MatlGroup", materialAddlumKey.MatlGroup},
                        {"@Material", materialAddlumKey.Material}
					}
				);
				var addlums = conn.QueryForJObjectWithCustomFields(@"
                        SELECT U.* 
                        FROM HQMU U WITH (NOLOCK) 
                        INNER JOIN HQMT T ON U.MatlGroup = T.MatlGroup AND U.Material = T.Material
                        WHERE T.MatlGroup = @MatlGroup AND T.Material = @Material",
					new Dictionary<string, object>(){
                        {"@MatlGroup", materialAddlumKey.MatlGroup},
                        {"@Material", materialAddlumKey.Material},
					}
				);

				var joined = JoinParentAndChildren(material, addlums);
				return joined.FirstOrDefault();
			}
		}
	}
}
