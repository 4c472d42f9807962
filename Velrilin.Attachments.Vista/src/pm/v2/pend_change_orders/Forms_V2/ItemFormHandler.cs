using System.Collections.Generic;
using System.Data;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation;
using ValidationResults = System.ValueTuple<bool, System.Collections.Generic.IEnumerable<System.Collections.Generic.IDictionary<string, object>>, System.Collections.Generic.IEnumerable<Velrilin.Attachments.Vista.FormToolingV2.ValidationResult>>;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;

/// <summary>
/// A handler class for managing change order item forms through various operations such as adding, updating, and loading data.
/// Extends functionality from the base form class and uses an item validation service.
/// It also provides utility features such as refining default values and constructing a next pending change order item.
/// </summary>
public class ItemFormHandler : Form
{
	private readonly IValidation _itemValidation;
	private const int DefaultJCCIUM = 126;
	
	public static ItemFormHandler CreateForm(IDbTransaction transaction)
	{
		// Extra form properties keyed by sequence are loaded with the form, so that each line item
		// carries its header's Project, PCOType and PCO.
		var including = new Dictionary<int, string>
		{
			[102] = "Project",
			[103] = "PCOType",
			[104] = "PCO"
		};

		return FormFactory.LoadForm<ItemFormHandler>("PMPCOSItems", transaction, "PMCo", including);
	}

	/// <summary>
	/// Adds an item to the queue with defined default values and validations.
	/// </summary>
	/// <param name="entryObject">The entryObject containing the JSON data of the item to add.</param>
	/// <param name="transaction">The database transaction to use.</param>
	/// <returns>The result of the addition and save operation.</returns>
	public ValidationResults Add(JToken entryObject, IDbTransaction transaction)
	{
		Add(transaction);
		// The key fields are activated before the input is applied, so they are written even when
		// the item number is generated later.
		ActivateFormProperties(new[] { "PMCo", "Project", "PCOType", "PCO", "PCOItem" });
		this.SetFormPropertiesAndActivateFromJToken(entryObject, transaction);
		SetDefaultValues(entryObject, transaction);

		//validations
		_itemValidation.Validate(new ItemValidationObject
		{
			ContractType = entryObject["ContractType"]?.Value<string>(),
			FixedAmountYN = GetProperty("FixedAmountYN").Value,
			FixedAmount = GetProperty("FixedAmount").Value,
			UM = GetProperty("UM").Value
		});

		return Save(entryObject, transaction);
	}

	/// <summary>
	/// Loads data into the current instance using the provided key and transaction.
	/// </summary>
	/// <param name="entryObject">The key of the record that needs to be loaded.</param>
	/// <param name="transaction">The transaction to use for the database operation.</param>
	/// <exception cref="KeyNotFoundException">Thrown if the record is not found.</exception>
	public void Load(PcoLineKey entryObject, IDbTransaction transaction)
	{
		long keyId;
		
		if (entryObject.KeyID.HasValue)
		{
			keyId = entryObject.KeyID.Value;
		}
		else
		{
			var query =
				@"SELECT i.KeyID
				  FROM PMOI i WITH(NOLOCK)
				  WHERE i.PMCo = @PMCo AND i.Project = @Project AND i.PCOType = @PCOType AND i.PCO = @PCO AND i.PCOItem = @PCOItem";

			// No matching line item raises KeyNotFoundException, unlike the header, which raises
			// an ActionErrorException.
			keyId = transaction.Connection.QuerySingleOrDefault<long?>(query, entryObject, transaction) ??
			        throw new KeyNotFoundException();
		}

		Load(keyId, transaction, true);
		ValidateActiveRecord();
	}

	/// <summary>
	/// Performs an update operation on a change order entry using a JSON object representing the entry and a database transaction.
	/// </summary>
	/// <param name="lineItem">The JSON object containing the updated entry data.</param>
	/// <param name="transaction">The database transaction to be used for the update operation.</param>
	/// <returns>
	/// The result of the save operation, which indicates whether the update was successful,
	/// along with any associated data or error messages.
	/// </returns>
	public ValidationResults Update(JToken lineItem, IDbTransaction transaction)
	{
		Load(new PcoLineKey(lineItem["__key"]), transaction);
		this.SetFormPropertiesAndActivateFromJToken(lineItem, transaction);
		_itemValidation.Validate(new ItemValidationObject
		{
			ContractType = lineItem["ContractType"]?.Value<string>(),
			FixedAmountYN = GetProperty("FixedAmountYN").Value,
			FixedAmount = GetProperty("FixedAmount").Value,
			UM = GetProperty("UM").Value
		});

		return Save(lineItem, transaction);
	}

	/// <summary>
	/// Saves a line item to the change order system and handles the associated updates.
	/// </summary>
	/// <param name="lineItem">The line item containing updates to be saved.</param>
	/// <param name="transaction">The database transaction to be used for the operation.</param>
	/// <returns>A result indicating the success or failure of the save operation along with any validation issues.</returns>
	private ValidationResults Save(JToken lineItem, IDbTransaction transaction)
	{
		var save = lineItem["__custom_fields"];
		if (save is JObject root)
		{
			this.SetFormPropertiesAndActivateFromJToken(save, transaction);
		}

		return base.Save(transaction);
	}

	/// <summary>
	/// Applies default values to certain properties if they have not already been set.
	/// This method is used to ensure that specific fields have valid defaults before further processing.
	/// </summary>
	/// <param name="entryObject">The entryObject to be manipulated.</param>
	/// <param name="transaction">The database transaction to use.</param>
	private void SetDefaultValues(JToken entryObject, IDbTransaction transaction)
	{
		// The item number is generated from the four header keys in the input. The input must be a
		// JObject that contains them, or the cast or the reads throw.
		this.ApplyDefaultValueIfNotSet("PCOItem", () =>
		{
			var nextPcoItem = new _Models.PcoLineKey
			{
				PMCo = entryObject["PMCo"].Value<int>(),
				Project = entryObject["Project"].Value<string>(),
				PCOType = entryObject["PCOType"].Value<string>(),
				PCO = entryObject["PCO"].Value<string>()
			};

			var nextPcoItemValue = PcoLinesData.GetNextPCOItem(nextPcoItem, transaction);
			((JObject)entryObject).Add(new JProperty("PCOItem", nextPcoItemValue));
			return nextPcoItemValue;
		}, transaction);

		this.ApplyDefaultValueIfNotSet("Contract", () =>
		{
			var header = PcoData.GetPendingChangeOrderByNaturalKey(new _Models.PcoKey
			{
				PMCo = entryObject["PMCo"].Value<int>(),
				Project = entryObject["Project"].Value<string>(),
				PCOType = entryObject["PCOType"].Value<string>(),
				PCO = entryObject["PCO"].Value<string>()
			}, transaction);

			return header["Contract"]?.Value<string>();
		}, transaction);
		// UM comes from the contract item when one is set; otherwise it defaults to "LS".
		this.ApplyDefaultValueIfNotSet("UM", () =>
		{
			if (GetProperty("ContractItem").Value is not null)
			{
				ValidateActiveRecord();
				return GetProperty(DefaultJCCIUM).Value;
			}

			return "LS";
		}, transaction);

		// A missing item status inherits the status of the parent change order, which is looked up
		// by its natural key.
		if (GetProperty("Status").Value is null)
		{
			var record = PcoData.GetPendingChangeOrderByNaturalKey(new _Models.PcoKey
			{
				PMCo = entryObject["PMCo"].Value<int>(),
				Project = entryObject["Project"].Value<string>(),
				PCOType = entryObject["PCOType"].Value<string>(),
				PCO = entryObject["PCO"].Value<string>()
			}, transaction);

			var status = record["Status"]?.Value<string>();
			this.ApplyDefaultValueIfNotSet("Status", status, transaction);
		}
	}
}
