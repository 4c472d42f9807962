/*
 * Builds an accounts-payable invoice batch entry from JSON inside a caller-supplied database
 * transaction: the header form is mapped, validated and defaulted first, then each line item is
 * added to a line form and all lines are saved in one call. Mapping the header stores the vendor
 * tax code, the pay-terms discount and whether the invoice total must be computed; adding lines
 * reads all three, so both calls must run on the same instance, header first. When the total is
 * needed, it is fetched from a stored procedure after the lines save and written back to the
 * header row. Further helpers delete a header and its lines by KeyID, build a cache upsert for a
 * saved entry, and resolve an entry's key from JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ap.v2.inv_batch_entries;
using Dapper;
using Velrilin.Attachments.Vista.ActionProcessor;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batch_entries
{
	/// <summary>
	/// Holds per-invoice state between header mapping and line entry, so one instance should serve
	/// one invoice.
	/// </summary>
	public class ApInvoiceEntryUtilV2
	{
		/// <summary>
		/// Set from the header's TaxCode during header mapping and passed to line tax-code
		/// defaulting.
		/// </summary>
		public string HeaderVendorTaxCode { get; set; }
		/// <summary>
		/// The header's DiscOff value, or 0 when it is missing or not numeric; copied to each
		/// line's LineDiscOff only when the header has a discount date.
		/// </summary>
		public decimal DiscountFromPayTerms { get; set; }
		/// <summary>
		/// True only when the caller sent no InvTotal and header mapping put a 0.00 placeholder in
		/// its place.
		/// </summary>
		public bool ShouldCalculateInvoiceTotal { get; private set; }
		/// <summary>
		/// Maps the request's top level first, then the nested payment, 1099, EFT, prepaid,
		/// address-override and custom-field sections, then validates and applies defaults, so a
		/// value in a later section replaces one set earlier.
		/// </summary>
		public void MapAndSaveInvoiceHeader(ApHeaderFormV2 headerForm, JObject inputJson, IDbTransaction transaction)
		{
			headerForm.SetFormPropertiesAndActivateFromJToken(inputJson, transaction);

			// When PaymentOverride is absent this is null, and the null-conditional lookups below
			// also give null instead of throwing.
			var paymentOverrideJson = inputJson.SelectToken("PaymentOverride");
			headerForm.SetFormPropertiesAndActivateFromJToken(paymentOverrideJson, transaction);
			var v1099Json = paymentOverrideJson?.SelectToken("1099Info");
			headerForm.SetFormPropertiesAndActivateFromJToken(v1099Json, transaction);
			var eftJson = paymentOverrideJson?.SelectToken("EFTAddenda");
			headerForm.SetFormPropertiesAndActivateFromJToken(eftJson, transaction);
			var preJson = paymentOverrideJson?.SelectToken("Prepaid");
			// An absent or empty Prepaid object forces PrePaidYN to "N" rather than leaving it
			// unset.
			if (preJson != null && preJson.HasValues)
			{
				headerForm.SetFormPropertiesAndActivateFromJToken(preJson, transaction);
			}
			else
			{
				headerForm.SetFormPropertyAndActivate("PrePaidYN", "N", transaction);
			}

			var payOverride = inputJson.SelectToken("AddressOverride");
			// An empty AddressOverride object counts as no override, the same as a missing one.
			if(payOverride != null && payOverride.HasValues)
			{
				headerForm.SetFormPropertiesAndActivateFromJToken(payOverride, transaction);
				headerForm.SetFormPropertyAndActivate("PayOverrideYN", "Y", transaction);
				// With an address sequence chosen, the pay name and override address fields are
				// copied from the header's vendor name and address properties after the sequence
				// is validated.
				if (headerForm.GetProperty("AddressSeq").IsSet)
				{
					headerForm.ValidateProperty("AddressSeq");
					headerForm.SetFormPropertyAndActivate((int)APHB.PayName, headerForm.GetProperty((int)APHB.VendorName).Value, transaction);
					headerForm.SetFormPropertyAndActivate((int)APHB.OverrideAddress1, headerForm.GetProperty((int)APHB.Address1).Value, transaction);
					headerForm.SetFormPropertyAndActivate((int)APHB.OverrideAddress2, headerForm.GetProperty((int)APHB.Address2).Value, transaction);
					headerForm.SetFormPropertyAndActivate((int)APHB.OverrideCity, headerForm.GetProperty((int)APHB.City).Value, transaction);
					headerForm.SetFormPropertyAndActivate((int)APHB.OverrideState, headerForm.GetProperty((int)APHB.State).Value, transaction);
					headerForm.SetFormPropertyAndActivate((int)APHB.OverrideZip, headerForm.GetProperty((int)APHB.Zip).Value, transaction);
					headerForm.SetFormPropertyAndActivate((int)APHB.Country, headerForm.GetProperty(330).Value, transaction);
				}
			}
			else
			{
				headerForm.SetFormPropertyAndActivate("PayOverrideYN", "N", transaction);
			}
			
			// Reads the flag just set in either branch, so without an override the listed property
			// ids are always deactivated.
			if (headerForm.GetProperty("PayOverrideYN").Value.ToString() == "N")
			{
				headerForm.DeactivateFormProperties(new[] { 86, 87, 88, 89, 90, 95, 320 });
			}

			//InvTotal Calculated at the end of the process from what was sent in these lines
			if (!headerForm.GetProperty(APHB.InvTotal).IsSet)
			{
				// Writes 0.00 so the header can save; AddLineItemsToInvoice later swaps it for the
				// total the stored procedure computes from the saved lines.
				headerForm.SetFormPropertyAndActivate(APHB.InvTotal, 0.00m, transaction);
				ShouldCalculateInvoiceTotal = true;
			}
			var customFieldJson = inputJson.SelectToken("__custom_fields");
			headerForm.SetFormPropertiesAndActivateFromJToken(customFieldJson, transaction);
			// Validation runs after custom fields are mapped and before the 1099 check, so values
			// set from the vendor record are present when OneNinetyNineYN is read.
			headerForm.ValidateActiveRecord();
			// Any value other than "Y", null included, deactivates the 1099 type and box.
			if (headerForm.GetProperty(APHB.OneNinetyNineYN).Value?.ToString() != "Y")
			{
				//these are set based defaults off of the vendor record
				//but they have to be deactivated if the 1099 isn't active
				headerForm.DeactivateFormProperties(new[] {nameof(APHB.V1099Type), nameof(APHB.V1099Box)});
			}

			//APInv should be set to same as Invoice ID
			if (!headerForm.GetProperty(APHB.APInv).IsSet)
			{
				headerForm.SetFormPropertyAndActivate(APHB.APInv, headerForm.GetProperty(APHB.Invoice).Value, transaction);
			}

			// The descriptor string is passed as it stands; pay-terms date defaults are computed
			// before the tax code and discount are read below.
			headerForm.PayTermsDateCalc("16,30,-35,-40,-18,-999", transaction);
			HeaderVendorTaxCode = headerForm.GetProperty(APHB.TaxCode).GetValue<string>();
			// TryParse leaves headerDiscOff at 0 when DiscOff is null or not a number, so a
			// missing discount never throws.
			decimal.TryParse(headerForm.GetProperty(APHB.DiscOff)?.Value?.ToString(), out decimal headerDiscOff);
			DiscountFromPayTerms = headerDiscOff;
			// Runs last so the CM defaults can use the Mth, Description and Invoice values already
			// settled above.
			headerForm.SetDefaultCMAcctIfNotSet(APHB.CMAcct, APHB.CMRef, APHB.CMRefSeq, APHB.Mth, APHB.Description, APHB.Invoice, transaction);
		}
		/// <summary>
		/// Every line is added to one form and saved in a single Save call after the loop; a line
		/// with no GL account ends the call before Save runs, and the invoice total is updated only
		/// when the save succeeds and the header asked for it.
		/// </summary>
		public (bool resultSuccess, IEnumerable<IDictionary<string, object>> returnData, IEnumerable<ValidationResult> validationResult) AddLineItemsToInvoice(
			JObject inputJson
			, IDictionary<string, object> headerSaveResultDictionary
			, IDbTransaction transaction
            , bool overrideValidation = false)
		{
			// Each key must be in the header save result; a missing key or a value that does not
			// parse throws.
			int invCo = int.Parse(headerSaveResultDictionary["Co"].ToString());
			object invApRef = headerSaveResultDictionary["APRef"];
			object invApTrans = headerSaveResultDictionary["APTrans"];
			int invBatchSeq = int.Parse(headerSaveResultDictionary["BatchSeq"].ToString()); //this is unusual that we need to pull this value out
			int invBatchId = int.Parse(headerSaveResultDictionary["BatchId"].ToString());
			DateTime invMonth = DateTime.Parse(headerSaveResultDictionary["Mth"].ToString());
			object invDate = headerSaveResultDictionary["InvDate"];
			object vendor = headerSaveResultDictionary["Vendor"];
			// True when the header save returned a non-blank DiscDate; it decides whether lines
			// receive the pay-terms discount.
			bool headerDiscOffered = !string.IsNullOrWhiteSpace(headerSaveResultDictionary["DiscDate"]?.ToString());

			// The dictionary pairs numeric property ids with the key column names Mth, BatchId and
			// BatchSeq that the line form is loaded by.
			var lineForm = FormFactory.LoadForm<ApLineFormV2>("APEntryDetail", transaction,
				"Co",
				new Dictionary<int, string>{
					{106, "Mth"},
					{107, "BatchId" },
					{108, "BatchSeq" }
				});
			// Numbering starts at 1 and is reset from each saved line's APLine value at the end of
			// the loop.
			int lineSeq = 1;
            // The request must contain LineItems; the loop runs once per element, and a missing
            // token makes the loop throw.
            foreach (var child in inputJson.SelectToken("LineItems"))
			{
				// create and init a new child
				lineForm.Add(transaction, invCo);

				// Activates the properties every line type shares; the switch further down adds
				// the type-specific ones.
				lineForm.ActivateFormProperties(new[]
				{
					"Co",
					"Mth",
					"BatchId",
					"BatchSeq",
					"BatchTransType",
					nameof(APLB.APLine),
					nameof(APLB.LineType),
					nameof(APLB.Description),
					nameof(APLB.GLCo),
                    nameof(APLB.GLAcct),
                    nameof(APLB.Material),
                    nameof(APLB.PayType),
					nameof(APLB.PaidYN),
					nameof(APLB.PayCategory),
					nameof(APLB.Supplier),
                    nameof(APLB.Notes),
                    "Receiver#",
					nameof(APLB.Supplier),
					nameof(APLB.VendorGroup),
					nameof(APLB.PhaseGroup),
					nameof(APLB.EMGroup),
					nameof(APLB.MatlGroup),
					"Discount",
					nameof(APLB.Retainage),
					nameof(APLB.TaxGroup),
					nameof(APLB.TaxBasis),
					nameof(APLB.TaxAmt),
					nameof(APLB.UM),
					nameof(APLB.Units),
					nameof(APLB.UnitCost),
					nameof(APLB.BurUnitCost),
					nameof(APLB.ECM),
					nameof(APLB.GrossAmt),
					nameof(APLB.MiscAmt),
					nameof(APLB.MiscYN)
				});

				//Activate keys that we stored values for above
				lineForm.SetProperty("BatchId", invBatchId, transaction);
				// These key values come from the saved header, so each line belongs to that
				// header's batch entry.
				lineForm.SetProperty(nameof(APLB.BatchSeq), invBatchSeq, transaction);
				lineForm.SetProperty(nameof(APLB.Mth), invMonth, transaction);
				lineForm.SetProperty(nameof(APLB.APLine), lineSeq, transaction);
				lineForm.SetProperty(nameof(APLB.BatchTransType), "A", transaction);
				lineForm.SetProperty((int)APLB.APTrans, invApTrans, transaction);
				lineForm.SetProperty((int)APLB.Vendor, vendor, transaction);
				lineForm.SetProperty((int)APLB.InvDate, invDate, transaction);
                lineForm.SetProperty((int)APLB.APRef, invApRef, transaction);
                //only ener the lineDiscOffered if they still have the add date that was set in the header
                lineForm.SetProperty((int)APLB.LineDiscOff, headerDiscOffered ? DiscountFromPayTerms : 0.00m, transaction);

                // Must run before mapping, so fields nested under Amount and Tax are also set as
                // top-level line properties.
                FlatJson(child);
				lineForm.SetFormPropertiesFromJToken(child, transaction);

				//line level Extensions
				var customFieldJson = child.SelectToken("__custom_fields");
				lineForm.SetFormPropertiesAndActivateFromJToken(customFieldJson, transaction);

				// An unparsable LineType leaves lineType at the enum's default value, and no case
				// activates extra properties unless that value is listed.
				Enum.TryParse(lineForm.GetProperty((int)APLB.LineType).Value.ToString(), out LineType lineType);
				switch (lineType)
				{
					case LineType.Job:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.JCCo),
							nameof(APLB.Job),
							nameof(APLB.Phase),
							nameof(APLB.JCCType)
						});
						break;
					case LineType.Inventory:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.INCo),
							nameof(APLB.Loc)
						});
						break;
					case LineType.Equipment:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.EMCo),
							nameof(APLB.Equip),
							nameof(APLB.CostCode),
							nameof(APLB.EMCType),
							nameof(APLB.CompType),
							nameof(APLB.Component)
						});
						break;
					case LineType.WorkOrder:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.EMCo),
							nameof(APLB.Equip),
							nameof(APLB.CostCode),
							nameof(APLB.EMCType),
							nameof(APLB.CompType),
							nameof(APLB.Component),
							nameof(APLB.WO),
							nameof(APLB.WOItem)
						});
						break;
					case LineType.PO:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.PO),
							nameof(APLB.POItem),
							nameof(APLB.POItemLine),
							nameof(APLB.ItemType)
						});
						// Fills the line from the chosen PO item; its line type, read next,
						// decides which cost-target properties are activated.
						lineForm.PullPoItemInfo("-1,120,125,127,-126,-180,-185,-189,-190,-195,-140,-145,-150,-155,-154,-160,-164,-170,-172,-197,-198,-210,-215,-220,-230,-225,-245,-253,-255,-260,-205,-206,-600,-610,-800,-430,-435,-187,-240,-239,-235,-234,-700,-705,-710,-740,-755,-735,-999,-999", (int)APLB.ItemType, transaction);
						// A null POItemLineType makes TryParse fail and leaves the default value,
						// so only listed types activate anything.
						Enum.TryParse(lineForm.GetProperty((int)APLB.POItemLineType).Value?.ToString(), out POLineType poItemLineType);
						switch (poItemLineType)
						{
							case POLineType.Job:
								lineForm.ActivateFormProperties(new[]
								{
									nameof(APLB.JCCo),
									nameof(APLB.Job),
									nameof(APLB.Phase),
									nameof(APLB.JCCType)
								});
								break;
							case POLineType.Inventory:
								lineForm.ActivateFormProperties(new[]
								{
									nameof(APLB.INCo),
									nameof(APLB.Loc)
								});
								break;
							case POLineType.Equipment:
								lineForm.ActivateFormProperties(new[]
								{
									nameof(APLB.EMCo),
									nameof(APLB.Equip),
									nameof(APLB.CostCode),
									nameof(APLB.EMCType),
									nameof(APLB.CompType),
									nameof(APLB.Component)
								});
								break;
							case POLineType.EMWorkOrder:
								lineForm.ActivateFormProperties(new[]
								{
									nameof(APLB.EMCo),
									nameof(APLB.Equip),
									nameof(APLB.CostCode),
									nameof(APLB.EMCType),
									nameof(APLB.CompType),
									nameof(APLB.Component),
									nameof(APLB.WO),
									nameof(APLB.WOItem)
								});
								break;
							case POLineType.SL:
								lineForm.ActivateFormProperties(new[]
								{
									nameof(APLB.JCCo),
									nameof(APLB.Job),
									nameof(APLB.Phase),
									nameof(APLB.JCCType),
									nameof(APLB.SL),
									nameof(APLB.SLItem)
								});
								break;
							case POLineType.SMWorkOrder:
								lineForm.ActivateFormProperties(new[]
								{
									nameof(APLB.SMCo),
									nameof(APLB.SMWorkOrder),
									nameof(APLB.Scope),
									nameof(APLB.SMCostType),
									nameof(APLB.SMChange),
									nameof(APLB.SMStandardItem),
									nameof(APLB.SMJCCostType),
									nameof(APLB.SMPhaseGroup),
									nameof(APLB.SMPhase),
									nameof(APLB.SMTaxLiability)
								});
								break;
						}

						break;
					case LineType.SL:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.JCCo),
							nameof(APLB.Job),
							nameof(APLB.Phase),
							nameof(APLB.JCCType),
							nameof(APLB.SL),
							nameof(APLB.SLItem)
						});
						// NOTE: PM issued A/P lines are not supported by default via the API
						lineForm.PullSlItemInfo("-1,130,135,-180,-185,-189,-190,-195,-205,-210,-215,-220,-230,-999,-206,-275,-235,-836,-187,-253,-260,-835,-999,-999", transaction);
						break;
					case LineType.SM:
						lineForm.ActivateFormProperties(new[]
						{
							nameof(APLB.SMCo),
							nameof(APLB.SMWorkOrder),
							nameof(APLB.Scope),
							nameof(APLB.SMCostType),
							nameof(APLB.SMChange),
							nameof(APLB.SMStandardItem),
							nameof(APLB.SMJCCostType),
							nameof(APLB.SMPhaseGroup),
							nameof(APLB.SMPhase),
							nameof(APLB.SMTaxLiability)
						});
						break;
				}

				//line level taxing
				var taxToken = child?.SelectToken("Tax");
				// The Tax section is mapped again with activation, so its properties are active
				// for the tax calculation below.
				lineForm.SetFormPropertiesAndActivateFromJToken(taxToken, transaction);

				// Defaulting order matters: pay types, then a tax code using the header vendor tax
				// code, then tax, then the GL account, each step reading values the earlier ones
				// set.
				lineForm.SetPayTypes(110, 126, 239, 240, 311, 312, 313, 315, 801, 802, 803, 811, 815, 816, transaction);
				lineForm.SetTaxCodeByType(110, 126, 255, 260, 254, 188, 173, 757, 835, 850, this.HeaderVendorTaxCode, transaction);
				lineForm.CalculateTax(255, 256, 285, 814, 825, transaction);
				lineForm.GetDefaultGlAccount(110, 126, 102, 234, 140, 154, 155, 160, 164, 170, 172, 180, 185, 189, 190, 195, 197, 198, 207, 205, 210, 700, 705, 710, 715, transaction);
				// An empty GL account after defaulting aborts the whole call, before Save, with an
				// error naming the line number.
				if (string.IsNullOrEmpty(lineForm.PropValue<string>(nameof(APLB.GLAcct))))
				{
					return (false, null, new List<ValidationResult>
					{
						new ValidationResult
						{
							ErrorMessage = $"Line {lineSeq} - Could not find the default GLAcct. GL Acct value required.",
							ValidatedPropertyName = nameof(APLB.GLAcct),
							ValLevel = ValLevel.ShowErrorNoSave
						}
					});
				}

				//Misc handling
				if (lineForm.GetProperty(nameof(APLB.UM))?.Value?.ToString().Trim() == "LS")
				{
					lineForm.SetProperty(nameof(APLB.Units), 0, transaction);
					lineForm.SetProperty(nameof(APLB.UnitCost), 0, transaction);
					lineForm.DeactivateFormProperties(new[]
					{
						nameof(APLB.ECM)
					});
				}

				// Applied only where the JSON and earlier defaulting left these unset.
				lineForm.ApplyDefaultValueIfNotSet(nameof(APLB.Units), 0, transaction);
				lineForm.ApplyDefaultValueIfNotSet(nameof(APLB.MiscAmt), 0, transaction);
				lineForm.ApplyDefaultValueIfNotSet(nameof(APLB.MiscYN), "Y", transaction);
				lineSeq = int.Parse(lineForm.GetProperty(nameof(APLB.APLine)).Value.ToString());
				lineSeq++;
			}

            // overrideValidation is handed to Save unchanged.
            var resp = lineForm.Save(transaction, overrideValidation);
            //if valid save is done
			if (resp.success && this.ShouldCalculateInvoiceTotal)
			{
				// The total is computed from lines already saved in this transaction, so it
				// reflects every line just added.
				var totalResult = this.UpdateInvoiceTotal(invCo, invMonth, invBatchId, invBatchSeq, transaction);
				if (!totalResult.success)
				{
					return (false, null, new List<ValidationResult>
					{
						new ValidationResult
						{
							ErrorMessage = totalResult.message,
							ValidatedPropertyName = nameof(APHB.InvTotal),
							ValLevel = ValLevel.ShowErrorNoSave
						}
					});
				}
			}
			// Returns the save response unchanged when no total was needed or the total update
			// worked.
			return resp;
		}
		#region Helper Functions
		/// <summary>
		/// Appends each child of Amount and of Tax after the line object's last property, so, for
		/// example, a GrossAmt nested in Amount becomes a top-level GrossAmt the form mapping can
		/// find.
		/// </summary>
		private static void FlatJson(JToken lineItemToken)
		{
			var amtToken = lineItemToken.SelectToken("Amount");
			if (amtToken != null)
			{
				lineItemToken.Last.AddAfterSelf(amtToken.Children());
			}

			var taxToken = lineItemToken.SelectToken("Tax");
			if (taxToken != null)
			{
				lineItemToken.Last.AddAfterSelf(taxToken.Children());
			}
		}
		/// <summary>
		/// Deletes every line row whose header (Co, Mth, BatchId, BatchSeq) has the given KeyID;
		/// the join needs the header row, so call this before RemoveHeader. Returns false when the
		/// header has no lines.
		/// </summary>
		public bool RemoveLines(long headerKeyId, IDbTransaction transaction)
		{
			const string aplineDel = @"DELETE l FROM APHB h INNER JOIN APLB l  ON
                                h.Co = l.Co
                                AND h.Mth = l.Mth
                                AND h.BatchId = l.BatchId
                                AND h.BatchSeq = l.BatchSeq
                                WHERE h.KeyID = @headerKeyId";
			return transaction.Connection.Execute(aplineDel, new { headerKeyId }, transaction) > 0;
		}
		public bool RemoveHeader(long headerKeyId, IDbTransaction transaction)
		{
			const string aphDel = @"DELETE FROM APHB WHERE KeyID = @headerKeyId";
			// True when at least one header row was deleted.
			return transaction.Connection.Execute(aphDel, new { headerKeyId }, transaction) > 0;
		}
		#endregion
		#region Update Invoice Total from Line Entries
		private (bool success, string message) UpdateInvoiceTotal(int co, DateTime mth, int batchId, int batchSeq, IDbTransaction trans)
		{
			var ct = trans.Connection;
			var p = new DynamicParameters(new { co, mth, batchId, batchSeq, apTrans = (int?)null });
			// Output decimals are declared with precision 12 and scale 2 so the values come back
			// at two decimal places.
			p.Add("@gross", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
			p.Add("@freight", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
			p.Add("@retainage", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
			p.Add("@discount", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
			p.Add("@salestax", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
			p.Add("@total", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 12, scale: 2);
			p.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			p.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			ct.Execute("bspAPTHTotalGet", p, trans, commandType: CommandType.StoredProcedure);

			if (p.Get<int>("@rcode") == 0)
			{
				var invTotal = p.Get<decimal>("@total");
				var sqlString = "UPDATE APHB SET InvTotal = @invTotal WHERE BatchId = @batchId AND Co = @co AND Mth = @mth AND BatchSeq = @batchSeq";
				// The casts require the transaction and its connection to be SqlClient types, or
				// they throw.
				SqlCommand command = new SqlCommand(sqlString, (SqlConnection)trans.Connection, (SqlTransaction)trans);
				command.Parameters.AddWithValue("@invTotal", invTotal);
				command.Parameters.AddWithValue("@batchId", batchId);
				command.Parameters.AddWithValue("@co", co);
				command.Parameters.AddWithValue("@mth", mth);
				command.Parameters.AddWithValue("@batchSeq", batchSeq);
				command.ExecuteNonQuery();
				return (true, "Success");
			}
			else
			{
				var msg = p.Get<string>("@msg");
				return (false, $"Error Getting Invoice Total : {msg}");
			}
		}
		#endregion

		/// <summary>
		/// Loads the entry for the company and key id, keeps the first match, and returns it as one
		/// upsert under "ap/2/data/inv_batch_entries" keyed "keyid/{keyId}"; when nothing is found
		/// it logs a warning and returns an empty dictionary.
		/// </summary>
		public Dictionary<string, List<CacheChange>> GetCacheChanges(
			ViewpointSystemConfig systemConfig,
			ILogger logger,
			int company,
			long keyId)
		{
			var dataReader = new DataReader(systemConfig, logger, new CacheWriterObjectConfig());
			var entry = dataReader.GetApEntriesForCompany(company, keyId).FirstOrDefault();

			// warn if we couldn't load the entry, something probably went wrong
			var cacheChanges = new Dictionary<string, List<CacheChange>>();
			if (entry == null)
				logger.Warn($"Could not find Ap Transaction Entry record for Company:{company} and KeyId:{keyId}");

			else {
				// prepare cache changes
				cacheChanges.Add("ap/2/data/inv_batch_entries", new List<CacheChange>(1) { new CacheChange
				{
					Data = entry,
                    Key = $"keyid/{keyId}",
					Operation = "upsert"
				}});
			}

			return cacheChanges;
		}

		/// <summary>
		/// Builds a query matching either the KeyID or the natural key; the BatchSeq filter is
		/// added only when hasBatchSeq is true. The aliases Item1 to Item4 fill the tuple GetKey
		/// returns, in order.
		/// </summary>
		private static string FullKeyQuery(bool hasBatchSeq) {
            string batchSeqCriteria = hasBatchSeq? "and BatchSeq = @BatchSeq" : string.Empty;

			return $@"
SELECT
    -- this order must match GetKey return signature order!
    Co Item1, Mth Item2, BatchId Item3, KeyID Item4
FROM APHB (NOLOCK)
WHERE
    -- either by KeyId (if provided)
    (KeyID = @KeyID)
    -- or by natural (if provided)
    OR (@Co = Co AND Mth = @Mth AND BatchId = @BatchId {batchSeqCriteria})
";
		}

        /// <summary>
        /// A BatchSeq of 0 counts as absent, so the natural key then matches on Co, Mth and BatchId
        /// only. QuerySingleOrDefault gives the default tuple when no row matches and throws when
        /// more than one row matches.
        /// </summary>
        public static (int co, DateTime mth, int batchId, int keyId) GetKey(IDbConnection conn, JObject input)
		{
            int co = input.Value<int>("Co");
            string mth = input.Value<string>("Mth");
            int batchId = input.Value<int>("BatchId");
            int keyId = input.Value<int>("KeyID");
            int batchSeq = input.Value<int>("BatchSeq");

            return conn.QuerySingleOrDefault<(int, DateTime, int, int)>(FullKeyQuery(batchSeq != 0), new { Co = co, Mth = mth, BatchId = batchId, KeyId = keyId, BatchSeq = batchSeq });
		}
	}
}
