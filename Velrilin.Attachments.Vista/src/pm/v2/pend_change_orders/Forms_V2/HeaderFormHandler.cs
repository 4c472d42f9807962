using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using ValidationResults = System.ValueTuple<bool, System.Collections.Generic.IEnumerable<System.Collections.Generic.IDictionary<string, object>>, System.Collections.Generic.IEnumerable<Velrilin.Attachments.Vista.FormToolingV2.ValidationResult>>;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;

/// <summary>
/// A handler class for managing change order forms through various operations such as adding, updating, and loading data.
/// Extends functionality from the base form class.
/// It also provides utility features such as refining default values and constructing a next pending change order.
/// </summary>
public class HeaderFormHandler : Form
{
	/// <summary>
	/// These numbers index form properties by sequence rather than by name; each must match the
	/// sequence defined on the loaded form, or GetProperty reads the wrong field.
	/// </summary>
	private const int ProjectValidationSeq = 0;
	private const int HQCOVendorGroup = 2;
	private const int ProjectOurFirmSeq = 8;
	private const int PMDTActive = 11;
	private const int JCJMContractSeq = 12;
	private const int DefaultBeginStatus = 21;
	private const int DefaultPCOIntExtFlag = 512;
	private const int InitializeAddonsInternal = 513;
	private const int DocumentCategoryActive = 514;
	private const int DocumentCategory = 515;
	private const int BudgetType = 516;
	private const int SubType = 517;
	private const int POType = 518;
	private const int ContractType = 519;
	private const int PriceMethod = 520;

	public static HeaderFormHandler CreateForm(IDbTransaction transaction)
	{
		// The form is loaded by its name, so every Add, Load and Update here runs against that
		// form's property set.
		return FormFactory.LoadForm<HeaderFormHandler>("PMPCOS", transaction);
	}

	/// <summary>
	/// Adds a new entry to the pending change order (PCO) queue by processing a JSON object, managing transaction operations,
	/// and applying default settings.
	/// </summary>
	/// <param name="entryObject">JSON object containing details of the new pending change order entry.</param>
	/// <param name="transaction">Database transaction to be used for this operation.</param>
	/// <returns>
	/// Result of the save operation, possibly containing IDs of saved entries
	/// on success or details on failure.
	/// </returns>
	public ValidationResults Add(JObject entryObject, IDbTransaction transaction)
	{
		// The company comes from the input before any other field is applied; a missing "PMCo"
		// throws here, before anything is set.
		Add(transaction, entryObject["PMCo"].Value<int>());
		this.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
		// The project is copied into the validation property before defaults run, because several
		// defaults read values that only exist once that validation has been done.
		SetProperty(ProjectValidationSeq, GetProperty("Project"), transaction);
		// Defaults are applied after the caller's values, so that only fields the caller left
		// unset receive a default.
		SetDefaultValues(entryObject, transaction);

		return Save(transaction, entryObject);
	}

	/// <summary>
	/// Loads data into the current instance using the specified key and database transaction.
	/// </summary>
	/// <param name="entryObject">The object containing the primary key information to identify the record.</param>
	/// <param name="transaction">The database transaction to be used for data retrieval.</param>
	/// <exception cref="ActionErrorException">Thrown if the specified record is not found.</exception>
	public void Load(PcoKey entryObject, IDbTransaction transaction)
	{
		long keyId;

		if (entryObject.KeyID.HasValue)
		{
			keyId = entryObject.KeyID.Value;
		}
		else
		{
			var query =
				@"SELECT p.KeyID
				  FROM PMOP p WITH (NOLOCK)
				  WHERE p.PMCo = @PMCo AND p.Project = @Project AND p.PCOType = @PCOType AND p.PCO = @PCO";

			// Without a KeyID the record is found by its four natural keys; no match raises an
			// error on the "__Key" field instead of loading an empty form.
			keyId = transaction.Connection.QuerySingleOrDefault<long?>(query, entryObject, transaction) ??
			        throw new ActionErrorException("__Key", "Could not find the record to update.");
		}

		Load(keyId, transaction, true);
		// After a load the project validation is repeated, so that sequence-based values such as
		// the type's active flag reflect the loaded record.
		SetProperty(ProjectValidationSeq, GetProperty("Project"), transaction);
		ValidateActiveRecord();
	}
	/// <summary>
	/// Updates an entry with the provided JSON object using the specified transaction.
	/// </summary>
	/// <param name="entryObject">The JSON object containing data to update the entry.</param>
	/// <param name="transaction">The transaction to be used for the update operation.</param>
	/// <returns>The result of the save operation, indicating success or failure.</returns>
	public ValidationResults Update(JObject entryObject, IDbTransaction transaction)
	{
		Load(new PcoKey(entryObject["__key"]), transaction);
		// The approval check uses the loaded KeyID, so it has to run after Load and before any
		// input values are applied.
		VerifyIfApproved(transaction, GetProperty("KeyID").GetValue<long>());
		this.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
		return Save(transaction, entryObject);
	}

	/// <summary>
	/// Blocks edits when any line of this change order has Approved set to "Y". No lines, or a null
	/// list, means nothing is blocked.
	/// </summary>
	private void VerifyIfApproved(IDbTransaction transaction, long keyID)
	{
		var lines = PcoLinesData.GetLinesByPCOKeyID(keyID, transaction);
		if (lines == null || !lines.Any())
		{
			return;
		}

		foreach (var line in lines)
		{
			if (line["Approved"]?.ToString() == "Y")
				throw new ActionErrorException("Status", "This pending change order item is approved.");
		}
	}

	/// <summary>
	/// Performs the core save operation, ensuring that the provided data is correctly
	/// processed within the provided transaction. It handles the necessary data merge
	/// and validation prior to persisting and ensures consistent transaction behavior.
	/// </summary>
	/// <param name="transaction">The ongoing database transaction that must remain stable during the save operation.</param>
	/// <param name="entryObject">The JSON object containing the data to be saved, including any custom field updates.</param>
	/// <returns>
	/// A tuple indicating the success or failure of the save operation, along with
	/// any extra information needed to handle success or failure scenarios.
	/// </returns>
	private ValidationResults Save(IDbTransaction transaction, JObject entryObject)
	{
		var save = entryObject["__custom_fields"];
		// Custom fields are applied only when they arrive as a JSON object; any other token type
		// is ignored.
		if (save is JObject root)
		{
			this.SetFormPropertiesAndActivateFromJToken(save, transaction);
		}

		// Both Add and Update stop here when the change order type is flagged "N", returning a
		// validation failure rather than saving.
		if (GetProperty(PMDTActive).Value.ToString() == "N")
		{
			return (false, null, new[]
			{
				new ValidationResult{ValidatedPropertyName = "PCOType", ErrorMessage = "PCOType is inactive."}
			});
		}

		return base.Save(transaction);
	}
	/// <summary>
	/// Applies the default values to the form properties if they are not already set.
	/// </summary>
	/// <param name="entryObject">The JSON object of the entry; receives the generated PCO when one is assigned.</param>
	/// <param name="transaction">The current database transaction.</param>
	private void SetDefaultValues(JObject entryObject, IDbTransaction transaction)
	{
		// The order matters: Project and PCOType must validate before the PCO number is generated,
		// because GetNextPCO reads both of them.
		ValidateActiveRecord();
		ValidateProperty(ProjectValidationSeq);
		ValidateProperty("PCOType");
		this.ApplyDefaultValueIfNotSet("PendingStatus", "0", transaction);
		this.ApplyDefaultValueIfNotSet("DateCreated", DateTime.Today, transaction);
		this.ApplyDefaultValueIfNotSet(
			"PCO",
			() =>
			{
				var nextPcoId = GetNextPCO(transaction);
				// The generated number is also written back into the input JSON, so later steps
				// reading entryObject see the same PCO.
				entryObject.Add(new JProperty("PCO", nextPcoId));
				return nextPcoId;
			},
			transaction
		);
		ValidateProperty("PCO");
		this.ApplyDefaultValueIfNotSet("Status", GetProperty(DefaultBeginStatus), transaction);
		this.ApplyDefaultValueIfNotSet("Contract", GetProperty(JCJMContractSeq), transaction);

		// The firm and vendor group are defaulted only when the input names a responsible person.
		if (entryObject["ResponsiblePerson"] != null)
		{
			this.ApplyDefaultValueIfNotSet("ResponsibleFirm", GetProperty(ProjectOurFirmSeq), transaction);
			this.ApplyDefaultValueIfNotSet("VendorGroup", GetProperty(HQCOVendorGroup), transaction);
		}

		// An IntExt default is applied only when the flag is something other than "N"; the flag's
		// own value becomes the default.
		if (GetProperty(DefaultPCOIntExtFlag).Value.ToString() != "N")
		{
			this.ApplyDefaultValueIfNotSet("IntExt", GetProperty(DefaultPCOIntExtFlag).Value, transaction);
		}

		this.ApplyDefaultValueIfNotSet("BudgetType", GetProperty(BudgetType).Value, transaction);
		this.ApplyDefaultValueIfNotSet("SubType", GetProperty(SubType).Value, transaction);
		this.ApplyDefaultValueIfNotSet("POType", GetProperty(POType).Value, transaction);
		this.ApplyDefaultValueIfNotSet("ContractType", GetProperty(ContractType).Value, transaction);
		this.ApplyDefaultValueIfNotSet("PricingMethod", GetProperty(PriceMethod).Value, transaction);
	}

	/// <summary>
	/// Returns the next PCO number for the current company, project and type, all read from form
	/// properties already set.
	/// </summary>
	private string GetNextPCO(IDbTransaction transaction)
	{
		var nextId =
			PcoData.GetNextPcoByNaturalKeys(new _Models.PcoKey
			{
				PMCo = GetProperty("PMCo").GetValue<int>(),
				Project = GetProperty("Project").GetValue<string>(),
				PCOType = GetProperty("PCOType").GetValue<string>(),
			}, transaction);

		return nextId;
	}
}
