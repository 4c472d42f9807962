/*
 * Applies a partial vendor update from an action's JSON input to the cached vendor record and
 * works out which fields should be written. GetObjectWithChanges first checks the expense account,
 * tax group and bank routing number. It then overlays every input property except the key onto the
 * cached vendor JSON, merges custom fields, and drops fields that are blacklisted or that do not
 * fit the vendor's T5018 settings. The base class drives the flow and calls back into
 * CreateDataReader, ChangeCustomFields and GetResults.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Validators;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using PriviNia.Core;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.change
{
  public class ChangeVendorActionHandler :
    ChangeHandlerBase<VendorModel, VendorDataReader, VendorValidator>
  {
    private readonly ISage300ApOdbcAccessor _sage300OdbcAccessor;
    /// <summary>
    /// These fields can arrive in the input and stay in the merged model, but they are stripped
    /// from the update set after merging.
    /// </summary>
    private readonly HashSet<string> _blackList = new HashSet<string>() 
    {"Default_Payment_Type", "Gross_revenue", "Outstndg_Amount", "Outstndg_Discount", "Retainage_Being_Held", "Open_Payments_by_CC", "Last_Check", "Last_Check_Date", "Last_Check_Amount", "Last_Check_Bank_Acct", "Last_Inv_Amount", "Last_Inv_Date", "Last_Invoice", "Last_Auto_Number_Used", "YTD_Amount", "YTD_Discount_Lost", "YTD_Discount_Offered", "YTD_Discount_Taken", "YTD_Paid", "Last_Yr_Amount", "Last_Yr_Amt_Paid", "Last_Yr_Disc_Lost", "Last_Yr_Disc_Ofrd", "Last_Yr_Disc_Takn", "Last_Yr_Misc_Deduction", "Next_Yr_Amt_Paid", "Next_Yr_Amount", "Next_Yr_Disc_Lost", "Next_Yr_Disc_Ofrd", "Next_Yr_Disc_Takn", "Next_Yr_Misc_Deduction", "Onhold_Status", "Included_for_Pmt", "Pmt_Amount", "Pmt_Retainage_to_Hold", "Pmt_Retainage_to_Pay", "Pmt_Discount", "Pmt_Misc_Deduction", "AB_Company_ID", "Operator_Stamp", "Date_Stamp", "Time_Stamp", "Vendor_Notes", "Misc_Deduction_Rate", "Misc_Deduction2_Rate", "Dist_Code_Default", "Invoice_Code_1_Default", "Invoice_Code_2_Default", "Prenote_Date"};

    public ChangeVendorActionHandler(
      Sage300SystemConfig systemConfig,
      ILogger logger,
      IOrganizationContext organizationContext,
      ISageConnection sageConnection,
      ISageData<VendorModel> sageData,
      VendorValidator validator,
      ISage300ApOdbcAccessor sage300ApOdbcAccessor)
      : base(
        systemConfig,
        logger,
        organizationContext,
        sageConnection,
        sageData,                
        null,
        validator,
        "APM_MASTER__VENDOR")
    {
      // The accessor is assigned before the reader is built because CreateDataReader passes it to
      // the reader; swapping these lines would give the reader a null accessor.
      _sage300OdbcAccessor = sage300ApOdbcAccessor;
      _dataReader = CreateDataReader(systemConfig, sageData, null);
    }

    protected override VendorDataReader CreateDataReader(
      Sage300SystemConfig systemConfig,
      ISageData<VendorModel> sageData,
      ISageData<object> sageDataCustomFields)
    {
      // The sageData and custom-field arguments are ignored, so the reader depends only on the
      // ODBC accessor and the config.
      return new VendorDataReader(_sage300OdbcAccessor, systemConfig);
    }

    protected override (VendorModel, HashSet<string>, bool) 
      GetObjectWithChanges(ActionInstance actionInstance)
    {
      //parse the json
      var jObject = JObject.Parse(actionInstance.InputJson);

      //get the vendor number from the json
      var vendor = jObject["__key"]["Vendor"].Value<string>();

      // Validate the changed fields (if applicable) before any updates
      var expenseAccount = jObject["Expense_Account"]?.ToString();
      // All three checks run before the cached vendor is touched, so a bad value throws
      // ArgumentException and nothing is merged; a missing or empty value skips its check.
      ValidateExistingExpenseAccount(expenseAccount);

      var taxGroup = jObject["Vendor_Tax_Group"]?.ToString();
      ValidateExistingTaxGroup(taxGroup);

      var bankId = jObject["Bank_ID"]?.ToString() ?? string.Empty;
      ValidateBankIdRoutingNumber(bankId);

      // The cached vendor JSON is changed in place by the loop below.
      var currentVendor = (_dataReader.GetCachedChanges(vendor));
      
      HashSet<string> fieldsToUpdate = new HashSet<string>();
      foreach(var prop in jObject.OfType<JProperty>())
      {
        if(prop.Name != "__key")
        {
          // The JObject indexer returns null for a missing name, so absent fields are added
          // instead of replaced. Every property other than __key, including __custom_fields, goes
          // into the update set.
          if(currentVendor[prop.Name] != null)
            // Replace the field
            currentVendor[prop.Name] = prop.Value;
          else
            // Create the field
            currentVendor.Add(prop);

          fieldsToUpdate.Add(prop.Name);
        }
      }

      var inputCustomFields = jObject["__custom_fields"] as JObject;

      var cachedCustomFields = currentVendor["__custom_fields"] as JObject;

      var customFieldsChanged = false;

      // Custom fields count as changed only when the input and cached objects both exist, both are
      // non-empty, and Merge reports at least one change; otherwise the flag stays false.
      if(inputCustomFields != null && inputCustomFields.HasValues && cachedCustomFields != null && cachedCustomFields.HasValues)
      {
        var changes = Merge(inputCustomFields, cachedCustomFields);
        customFieldsChanged = changes.Count > 0;
      }

      // Cleanup any blacklisted fields if any
      foreach(var field in _blackList)
        fieldsToUpdate.Remove(field);

      // Convert the merged json back to a vendor model
      var vendorModel = currentVendor.ToObject<VendorModel>();
      // The number from __key overrides any Vendor value sent in the body.
      vendorModel.Vendor = vendor;

      // Handle conditional fields related to T5018 Settings
      SetUpConditionalInputsForT5018Settings(vendorModel, fieldsToUpdate);
      return (vendorModel, fieldsToUpdate, customFieldsChanged);
    }

    /// <summary>
    /// Checks a routing number by weighting its nine digits 3, 7, 1 in repeating groups; the
    /// weighted sum must be a non-zero multiple of 10. For example, 123456780 gives 20 + 53 + 77 =
    /// 150, which passes. Spaces and hyphens are removed first, and any other non-digit makes
    /// int.Parse throw FormatException.
    /// </summary>
    private void ValidateBankIdRoutingNumber(string routingNumber)
    {
      if (string.IsNullOrEmpty(routingNumber))
        return;

      string digits = routingNumber.Replace(" ", String.Empty).Replace("-", String.Empty);

      if (digits.Length != 9)
        throw new ArgumentException("Parameter Bank_ID should have 9 digits");

      int checksum = 0;

      for (int i = 0; i < digits.Length; i += 3)
      {
        int d1 = int.Parse(digits[i].ToString());
        checksum += d1 * 3;

        int d2 = int.Parse(digits[i + 1].ToString());
        checksum += d2 * 7;

        int d3 = int.Parse(digits[i + 2].ToString());
        checksum += d3;
      }

      // An all-zero number sums to 0, which is rejected even though 0 % 10 is 0.
      if (checksum == 0 || checksum % 10 != 0)
        throw new ArgumentException("The specified  Bank_ID is invalid");
    }

    private void ValidateExistingExpenseAccount(string expenseAccount)
    {
      if (!string.IsNullOrEmpty(expenseAccount) && !_sage300OdbcAccessor.ExpenseAccountExists(expenseAccount))
        throw new ArgumentException("The specified Expense_Account does not exist");
    }

    private void ValidateExistingTaxGroup(string taxGroup)
    {
      if (!string.IsNullOrEmpty(taxGroup) && !_sage300OdbcAccessor.TaxGroupExists(taxGroup))
        throw new ArgumentException("The specified Vendor_Tax_Group does not exist");
    }

    /// <summary>
    /// Only an explicit false for Receives_Form_T5018 drops the whole T5018 group; otherwise
    /// Recipient_Type decides which name fields are kept.
    /// </summary>
    private void SetUpConditionalInputsForT5018Settings(VendorModel currentVendor, HashSet<string> fieldsToUpdate)
    {
      if (currentVendor.Receives_Form_T5018 == false)
      {
        // If the vendor does not receive form T5018 the group of T5018 related fields should be removed from the inputs.
        fieldsToUpdate.Remove("Recipient_Type");
        fieldsToUpdate.Remove("Business_Name_Line_1");
        fieldsToUpdate.Remove("Business_Name_Line_2");
        fieldsToUpdate.Remove("First_Name");
        fieldsToUpdate.Remove("Middle_Initial");
        fieldsToUpdate.Remove("Last_Name");
        fieldsToUpdate.Remove("Recipient_Account_Number");
        fieldsToUpdate.Remove("Social_Insurance_Number");
      }
      else
      {
        // A null or unparseable Recipient_Type leaves the default, so it is handled as not set.
        // Enum values other than the default, Partnership and Individual remove nothing.
        Enum.TryParse(currentVendor.Recipient_Type, out RecipientTypeEnum recipientType);

        if (recipientType == default(RecipientTypeEnum) || recipientType == RecipientTypeEnum.Partnership)
        {
          // If the Recipient_Type is not set or is Partnership several fields should be removed from the inputs.
          fieldsToUpdate.Remove("First_Name");
          fieldsToUpdate.Remove("Last_Name");
          fieldsToUpdate.Remove("Middle_Initial");
        }
        else if (recipientType == RecipientTypeEnum.Individual)
        {
          // If the Recipient_Type is Individual several fields should be removed from the inputs.
          fieldsToUpdate.Remove("Business_Name_Line_1");
          fieldsToUpdate.Remove("Business_Name_Line_2");
        }
      }
    }

    protected override ActionHandlerReturn GetResults(
      VendorModel sageObject, VendorDataReader dataReader)
    {
      // Success is always reported here, and the cache changes are derived from the saved vendor
      // through the reader.
      return new ActionHandlerReturn
      {
        Result = new ApChangeResults { Success = true, },
        CacheChanges = VendorServices.GetCachedChanges(sageObject, dataReader)
      };
    }

    protected override void ChangeCustomFields(
      VendorModel sageObject,
      ISageData<VendorModel> sageData,
      System.Data.Odbc.OdbcConnection connection)
    {
      // The vendor number is added to the custom-field values as the row key before the upsert.
      sageObject.CustomFields.Add("Vendor", sageObject.Vendor);
      var parameters = new SageDataReadParameters
      {
        TableName = "APM_MASTER__VENDOR_CUSTOM_FIELDS",
        WhereClause = $"Vendor = '{sageObject.Vendor?.Replace("'", "''")}'"
      };

      // Updates the existing custom-field row for this vendor, or inserts one if none exists.
      // Single quotes in the vendor number are doubled in the where clause.
      if (sageData.CheckIfExists(parameters, connection))
        sageData.UpdateCustomFields("APM_MASTER__VENDOR_CUSTOM_FIELDS", sageObject.CustomFields, connection);
      else
        sageData.InsertCustomFields("APM_MASTER__VENDOR_CUSTOM_FIELDS", sageObject.CustomFields, connection);
    }
  }
}
