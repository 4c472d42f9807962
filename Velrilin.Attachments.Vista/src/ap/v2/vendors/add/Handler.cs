/*
 * Adds a vendor from a queued JSON entry inside the supplied transaction. It fills a vendor form
 * with the main fields, the grouped sections and defaults, then saves it. It then saves any
 * additional addresses and reloads the saved vendor to write the 1099 address sequence. Each save
 * step returns null on success or a failed result, and the first failure ends the chain.
 * _currentVendorId is set while the main form is filled and read when the additional addresses are
 * built, so the form must be filled before those addresses are saved. Any exception, including the
 * SortName ones, becomes an "Unexpected Error" response carrying the exception message.
 */
using FluentValidation;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;

namespace Velrilin.Attachments.Vista.ap.v2.vendors.add
{
	public class Handler : VendorActionHandlerBase<VendorAddActionSuccess>
	{
		/// <summary>
		/// Vendor number picked or supplied while the main form is filled; later passed to the
		/// additional address rows. Being instance state, it keeps its value between calls on the
		/// same handler.
		/// </summary>
		private int? _currentVendorId;

		public Handler(
			ConfigModels.ViewpointSystemConfig systemConfig,
			ILogger logger,
			IOrganizationContext organizationContext)
			: base(systemConfig, logger, organizationContext, "APVendMaster")
		{
		}

		/// <summary>
		/// Runs fill, vendor save, address save, 1099 sequence save and response in that order.
		/// Each step after the first yields either null to continue or a finished failure result
		/// that is returned as is.
		/// </summary>
		protected override async Task<FormBasedActionHandler<VendorAddActionSuccess>.FormResult<VendorAddActionSuccess, ActionErrorResponseV1>> HandleQueuedActionAsync(Form form, IDbTransaction transaction, JObject entryObject)
		{
			try
			{
				// Must run first: it creates the record, picks the vendor number and rewrites the
				// entry's "Vendor" value used by the later steps.
				SetFormProperties(form, entryObject, transaction);
				var (vendorRecord, result) = SaveVendor(form, transaction);
				if (result != null)
				{
					return result;
				}

				// Runs after the vendor save so the address rows are written for a vendor that
				// already exists in this transaction.
				result = SaveAdditionalAddresses(form, entryObject, transaction);
				if (result != null)
				{
					return result;
				}

				result = SaveDefaultAdditionalAddress(form, vendorRecord, entryObject, transaction);
				if (result != null)
				{
					return result;
				}

				return CreateResponse(entryObject, vendorRecord);
			}
			catch (Exception e)
			{
				// Catches everything thrown above, including FormatException from int.Parse and
				// the SortName exceptions, so the caller gets a failure result instead of an
				// exception.
				return Failed(new ActionErrorResponseV1()
				{
					Code = "Unexpected Error",
					Errors = new List<ActionError>{
						new ActionError()
						{
							Text = e.Message
						}
					}
				});
			}
		}

		/// <summary>
		/// SetMainForm comes first because it calls form.Add for the company; the section setters
		/// then layer each section's values and defaults onto that new record.
		/// </summary>
		private void SetFormProperties(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetMainForm(form, entryObject, transaction);
			SetCustomFieldsAggregation(form, entryObject, transaction);
			SetPaymentAddressAggregation(form, entryObject, transaction);
			SetPurchasingAddressAggregation(form, entryObject, transaction);
			SetPaymentMethodAggregation(form, entryObject, transaction);
			SetAustraliaDataAggregation(form, entryObject, transaction);
			SetCanadaDataAggregation(form, entryObject, transaction);
			SetIndependentContractorAggregation(form, entryObject, transaction);
		}


		/// <summary>
		/// Returns exactly one useful half: the saved record with a null result, or null with a
		/// failure result. SingleOrDefault throws if more than one record comes back, which lands
		/// in the outer catch.
		/// </summary>
		private (IDictionary<string, object>, FormBasedActionHandler<VendorAddActionSuccess>.FormResult<VendorAddActionSuccess, ActionErrorResponseV1>) SaveVendor(Form form, IDbTransaction transaction)
		{
			var (status, successRecords, validationResults) = form.Save(transaction);
			if (!status)
			{
				return (null, Failed(validationResults.ConvertToActionErrorResponse()));
			}

			var vendorRecord = successRecords.SingleOrDefault();
			if (vendorRecord != null)
			{
				return (vendorRecord, null);
			}

			// Covers a save that reports success but yields no record, which would otherwise leave
			// the later steps with no KeyID or Vendor.
			var message = "Vendor save status was true, but was not found in the saved record set.";
			Logger.Error(message);
			return (
				null,
				Failed(new ActionErrorResponseV1()
				{
					Code = "Unexpected Error",
					Errors = new List<ActionError>{
						new ActionError()
						{
							Text = message
						}
					}
				})
			);
		}

		/// <summary>
		/// A missing or empty "AdditionalAddresses" array is a no-op. Otherwise the rows go on a
		/// separate form keyed by company, vendor group and the vendor number chosen earlier, and
		/// are saved in one call.
		/// </summary>
		private FormBasedActionHandler<VendorAddActionSuccess>.FormResult<VendorAddActionSuccess, ActionErrorResponseV1> SaveAdditionalAddresses(Form form, JObject entryObject, IDbTransaction transaction)
		{
			var additionaAddresses = entryObject["AdditionalAddresses"];
			if (additionaAddresses == null || !additionaAddresses.Any())
			{
				return null;
			}

			var additionalAddressForm = CreateAdditionalAddressForm(transaction);
			AddAddressesToForm(
				additionalAddressForm,
				additionaAddresses,
				_currentCompany.Value,
				_defaultVendorGroup.Value,
				_currentVendorId.Value,
				transaction);
			var (status, addressRecords, validationResults) = additionalAddressForm.Save(transaction);
			if (!status)
			{
				return Failed(validationResults.ConvertToActionErrorResponse());
			}

			return null;
		}

		/// <summary>
		/// Second half of the 1099 address handling. When the entry carries V1099AddressSeq, the
		/// vendor is reloaded by its new KeyID, the sequence is set and the vendor is saved again.
		/// This runs after the additional addresses are saved.
		/// </summary>
		private FormBasedActionHandler<VendorAddActionSuccess>.FormResult<VendorAddActionSuccess, ActionErrorResponseV1> SaveDefaultAdditionalAddress(
			Form form,
			IDictionary<string, object> vendorRecord,
			JObject entryObject,
			IDbTransaction transaction)
		{
			// Absent or JSON-null gives no value, and the step is skipped.
			var v1099AddressSeq = entryObject["V1099AddressSeq"]?.Value<long?>();
			if (!v1099AddressSeq.HasValue)
			{
				return null;
			}

			form.Load(int.Parse(vendorRecord["KeyID"].ToString()), transaction);
			form.SetFormPropertyAndActivate("V1099AddressSeq", v1099AddressSeq, transaction);
			var (status, addressRecords, validationResults) = form.Save(transaction);
			if (!status)
			{
				return Failed(validationResults.ConvertToActionErrorResponse());
			}

			return null;
		}

		/// <summary>
		/// Builds the reply from the saved record's Vendor and KeyID and reports an "upsert" cache
		/// change for that KeyID.
		/// </summary>
		private FormBasedActionHandler<VendorAddActionSuccess>.FormResult<VendorAddActionSuccess, ActionErrorResponseV1> CreateResponse(JObject entryObject, IDictionary<string, object> vendorRecord)
		{
			var response = new VendorAddActionSuccess
			{
				VendorGroup = _defaultVendorGroup.Value,
				Vendor = int.Parse(vendorRecord["Vendor"].ToString()),
				KeyID = int.Parse(vendorRecord["KeyID"].ToString()),
			};

			var changes = GetCacheChanges(response.KeyID, "upsert");
			return Success(response, changes);
		}

		private void ApplyProvidedValueForVendor(IForm form, JValue codeProperty, IDbTransaction transaction)
		{
			// The scalar is parsed as an int, for example "1205" or 1205 gives 1205; non-numeric
			// text throws FormatException.
			_currentVendorId = int.Parse(codeProperty.Value.ToString());
			form.SetFormPropertyAndActivate("Vendor", _currentVendorId, transaction);
		}

		/// <summary>
		/// Both bounds are required. If either is missing it returns without picking a number,
		/// leaving _currentVendorId as it was.
		/// </summary>
		private void ApplyDefaultingLogicForVendorWithinRange(IForm form, JObject codeObject, IDbTransaction transaction)
		{
			var vendorRange = codeObject.ToObject<VendorNumberRange>();
			if (!vendorRange.RangeHigh.HasValue || !vendorRange.RangeLow.HasValue)
			{
				return;
			}
			// The low bound is raised to at least 1, so a range of 0 to 500 asks for the next free
			// number in 1 to 500.
			var rangeLow = Math.Max(vendorRange.RangeLow.Value, 1);

			_currentVendorId = StoredProcedures.GetNextVendorId(
				_defaultVendorGroup.Value,
				(rangeLow, vendorRange.RangeHigh.Value),
				transaction);
			form.SetFormPropertyAndActivate("Vendor", _currentVendorId, transaction);
		}

		/// <summary>
		/// Asks for the next free vendor number in the group with no bounds.
		/// </summary>
		private void ApplyDefaultingLogicForVendor(Form form, IDbTransaction transaction)
		{
			_currentVendorId = StoredProcedures.GetNextVendorId(
				_defaultVendorGroup.Value,
				(null, null),
				transaction);
			form.SetFormPropertyAndActivate("Vendor", _currentVendorId, transaction);
		}

		/// <summary>
		/// Turns the request's "Vendor" token into a concrete number. The token is then replaced
		/// with that number so that the bulk copy in SetMainForm writes the number and not the
		/// original object.
		/// </summary>
		private void SetNextAvailableVendorId(Form form, JObject entryObject, IDbTransaction transaction)
		{
			var vendorDefaultParameter = entryObject.SelectToken("Vendor");
			entryObject.Remove("Vendor");
			switch (vendorDefaultParameter)
			{
				case JValue value:
					ApplyProvidedValueForVendor(form, value, transaction);
					break;
				// An object whose "default" member is "default" asks for the next number with no
				// range; an object without "default" is treated as a range.
				case JObject codeObject when codeObject["default"]?.ToString() == "default":
					ApplyDefaultingLogicForVendor(form, transaction);
					break;
				case JObject codeObject:
					ApplyDefaultingLogicForVendorWithinRange(form, codeObject, transaction);
					break;
				// Reached when "Vendor" is absent (SelectToken returns null) or is another token
				// kind such as an array; the next unbounded number is used.
				default:
					ApplyDefaultingLogicForVendor(form, transaction);
					break;
			}
			entryObject.Add(new JProperty("Vendor", _currentVendorId));
		}

	    private void SetMainForm(Form form, JObject entryObject, IDbTransaction transaction)
		{
			// ReSharper disable PossibleInvalidOperationException
			// ReSharper disable RedundantTypeArgumentsOfMethod
			var apco = entryObject["APCo"].Value<int>();
			// ReSharper restore RedundantTypeArgumentsOfMethod
			// ReSharper restore PossibleInvalidOperationException
			form.Add(transaction, apco);
			// These group fields are switched on before the company defaults are read and before
			// the vendor number, which reads _defaultVendorGroup, is picked.
			form.ActivateFormProperties(new[] { "GLCo", "VendorGroup", "TaxGroup", "CustGroup" });
			GetDefaultCompanyValues(form);
			SetNextAvailableVendorId(form, entryObject, transaction);
			// Request values are applied after the vendor substitution and before the defaults, so
			// the defaults only fill fields the request left unset.
			form.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
			SetDefaultMainFormValues(form, transaction);
			RemoveMainFormIgnoredProperties(form, transaction);
			// Runs after the bulk copy, because only then is a supplied V1099AddressSeq on the
			// form.
			SetAddressSequentialForPostSave(form);
		}

		/// <summary>
		/// Each section setter copies one named section of the entry onto the form and then fills
		/// that section's unset fields with defaults.
		/// </summary>
		protected void SetPaymentAddressAggregation(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetFormAggregation(form, entryObject, transaction, "PaymentAddress");
			SetDefaultPaymentAddressValuesIfNotSet(form, transaction);
		}

		protected void SetPurchasingAddressAggregation(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetFormAggregation(form, entryObject, transaction, "PurchasingAddress");
			SetDefaultPurchasingAddressValuesIfNotSet(form, transaction);
		}

		protected void SetPaymentMethodAggregation(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetFormAggregation(form, entryObject, transaction, "PaymentMethod");
			SetDefaultPaymentMethodValuesIfNotSet(form, transaction);
			RemovePaymentMethodIgnoredProperties(form, transaction);
		}

		protected void SetAustraliaDataAggregation(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetFormAggregation(form, entryObject, transaction, "AustraliaData");
			SetDefaultAustraliaDataValuesIfNotSet(form, transaction);
			RemoveCountryDataIgnoredProperties(form, transaction);
		}

		protected void SetCanadaDataAggregation(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetFormAggregation(form, entryObject, transaction, "CanadaData");
			SetDefaultCanadaDataValuesIfNotSet(form, transaction);
			RemoveCountryDataIgnoredProperties(form, transaction);
		}

		protected void SetIndependentContractorAggregation(Form form, JObject entryObject, IDbTransaction transaction)
		{
			SetFormAggregation(form, entryObject, transaction, "IndependentContractorReporting");
			SetDefaultIndependentContractorValuesIfNotSet(form, transaction);
		}

		/// <summary>
		/// Purge is forced to "N" whatever the request says; every other flag here is set only when
		/// the request left it unset.
		/// </summary>
		private void SetDefaultMainFormValues(Form form, IDbTransaction transaction)
		{
			SetDefaultSortNameIfNotSet(form, transaction);
			form.SetFormPropertyAndActivate("Purge", "N", transaction);
			form.ApplyDefaultValueIfNotSet("EFT", "N", transaction);
			form.ApplyDefaultValueIfNotSet("AuditYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("Type", "R", transaction);
			form.ApplyDefaultValueIfNotSet("ActiveYN", "Y", transaction);
			form.ApplyDefaultValueIfNotSet("TempYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("V1099YN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("APRefUnqOvr", 0, transaction);
			form.ApplyDefaultValueIfNotSet("PayInfoDelivMthd", "N", transaction);
			form.ApplyDefaultValueIfNotSet("SubcontractorYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("SeparatePayInvYN", "N", transaction);
		}

		/// <summary>
		/// Keeps a supplied SortName. Otherwise it uses the uppercased Name cut to 15 characters.
		/// If that fails validation, it adds a dash suffix one higher than any existing one.
		/// Example: "Acme Plumbing Supply" first tries "ACME PLUMBING S". If that is rejected and
		/// "ACME PLUMBI-3" exists in the group, the name becomes "ACME PLUMBING-4", which is 13
		/// characters plus "-4".
		/// </summary>
		private void SetDefaultSortNameIfNotSet(Form form, IDbTransaction transaction)
		{
			var name = form.GetProperty("SortName");
			if (name != null && name.Value != null)
			{
				return;
			}
			var vendorName = form.GetProperty("Name")?.Value?.ToString()?.ToUpper();
			if (string.IsNullOrWhiteSpace(vendorName))
			{
				// Thrown to the outer catch, so a request with neither SortName nor Name fails as
				// an "Unexpected Error".
				throw new Exception("If SortName was not supplied, Name must be in order to create a unique SortName.");
			}

			// ReSharper disable once PossibleNullReferenceException
			form.SetFormPropertyAndActivate("SortName", vendorName.Truncate(15), transaction);

			// ReSharper disable once PossibleNullReferenceException
			var validationSortNameProperty = form.ValidateProperty("SortName");
			if (!validationSortNameProperty.Item1)
			{
				// Existing names are matched on the first 11 characters of the uppercased name, or
				// on the whole name if it is shorter.
				var baseSortName = vendorName.Length > 11 ? vendorName.Substring(0, 11) : vendorName;
				var sortKeySql = $"{baseSortName}%";
				// Looks only within the same vendor group and leaves out this record's own KeyID,
				// which falls back to 0 when the form has none yet.
				var existingRecords = transaction.Connection.Query<string>(@"
						SELECT SortName
						  FROM APVM WITH (NOLOCK)
						 WHERE SortName LIKE @sortKeySql
						   AND VendorGroup = @vendorGroup
                           AND KeyID <> @keyID", new { sortKeySql, vendorGroup = _defaultVendorGroup.Value, keyID = form.GetProperty("KeyID")?.Value ?? 0 }, transaction).ToList();
				string newSortName;
				if (existingRecords.Any())
				{
					var suffix = 0;
					// Names without a dash add no suffix, so if none has one the first suffix used
					// is 1.
					if (existingRecords.Any(e => e.Contains("-")))
					{
						var listOfIncrements = new List<short>();
						var records = existingRecords.Where(e => e.Contains("-")).ToList();
						foreach (var record in records)
						{
							var split = record.Split("-".ToCharArray());
							// Only names with exactly one dash and a trailing part that parses as
							// a short count: "ACME-12" gives 12, while "A-B-3" and "ACME-X" are
							// ignored.
							if (split.Length == 2 && short.TryParse(split[1], out var increment))
							{
								listOfIncrements.Add(increment);
							}
						}

						var value = listOfIncrements.Any() ? listOfIncrements.OrderByDescending(i => i).FirstOrDefault() : 0;
						suffix = value;
					}

					var appliedSuffix = $"{"-"}{++suffix}";
					// When the name plus suffix would pass 15 characters, the name is cut so that
					// the suffix still fits in 15.
					newSortName = vendorName.Length + appliedSuffix.Length > 15
						? $"{ vendorName.Substring(0, 15 - appliedSuffix.Length) }{appliedSuffix}"
						: $"{vendorName}{appliedSuffix}";
				}
				else
				{
					// No similar names exist, so the full uppercased name is tried, not cut to 15,
					// and the second validation decides whether it is accepted.
					newSortName = vendorName;
				}

				// ReSharper disable once PossibleNullReferenceException
				form.SetFormPropertyAndActivate("SortName", newSortName, transaction);
				validationSortNameProperty = form.ValidateProperty("SortName");
				// A second rejection throws with the validator's message, which becomes the error
				// text returned to the caller.
				if (!validationSortNameProperty.Item1)
				{
					throw new Exception(validationSortNameProperty.Item2);
				}
			}
		}

		private void SetDefaultPaymentAddressValuesIfNotSet(Form form, IDbTransaction transaction)
		{
			form.ApplyDefaultValueIfNotSet("Country", _defaultCountry, transaction);
		}

		private void SetDefaultPurchasingAddressValuesIfNotSet(Form form, IDbTransaction transaction)
		{
			form.ApplyDefaultValueIfNotSet("POCountry", _defaultCountry, transaction);
		}

		private void SetDefaultPaymentMethodValuesIfNotSet(Form form, IDbTransaction transaction)
		{
			form.ApplyDefaultValueIfNotSet("PayMethod", "C", transaction);
			form.ApplyDefaultValueIfNotSet("IATYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("EFT", "N", transaction);
		}

		private void SetDefaultAustraliaDataValuesIfNotSet(Form form, IDbTransaction transaction)
		{
			form.ApplyDefaultValueIfNotSet("AUVendorEFTYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("SubjToOnCostYN", "N", transaction);
		}

		private void SetDefaultCanadaDataValuesIfNotSet(Form form, IDbTransaction transaction)
		{
			form.ApplyDefaultValueIfNotSet("AUVendorEFTYN", "N", transaction);
			form.ApplyDefaultValueIfNotSet("SubjToOnCostYN", "N", transaction);
		}

		private void SetDefaultIndependentContractorValuesIfNotSet(Form form, IDbTransaction transaction)
		{
			form.ApplyDefaultValueIfNotSet("ICCountry", _defaultCountry, transaction);
		}

		/*
		 * In the process of saving this record, Vista appears to create the V1099 address 
		 * saving it sequentially but not updating the Address Sequential field with the correct 
		 * incremental value leaving an orphaned address on the record.
		 * We are setting the form property V1099AddressSeq as an appropriate value of the 
		 * Address Sequential field and deactivating it for the Post Save.
		 * This should potentially be a temporary fix for this particular point of failure to
		 * allow the saving of the address sequential for the first time after the record is
		 * saved.
		 */
		private void SetAddressSequentialForPostSave(Form form)
		{
			// The deactivated value is written later by SaveDefaultAdditionalAddress, which reads
			// it again from the entry JSON.
			var v1099AddressSeq = form.GetProperty("V1099AddressSeq");
			if (v1099AddressSeq.IsSet && v1099AddressSeq.Value != null)
			{
				form.DeactivateFormProperties(new[] { "V1099AddressSeq" });
			}
		}
	}
}
