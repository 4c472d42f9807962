/*
 * Rejects an estimate entry that carries fields its own PricingMethod, BudgetType, SubType and
 * POType codes rule out. The four codes are read once from the entry JSON. Five rule groups then
 * each test a code combination and throw an ActionErrorException naming the offending field. The
 * first hit throws, so a request with several bad fields reports only one, in the order the checks
 * appear. A field counts as provided only when its text is non-empty, so a missing key, a JSON
 * null or an empty string all pass.
 */
using Newtonsoft.Json.Linq;
using System;
using Velrilin.Attachments.Vista.Exceptions;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
  public class EstimateValidation : IValidation
  {
    public void Validate(IValidationObject validationObject)
    {
      // The caller must pass an EstimateValidationObject whose EntryObject holds the parsed entry.
      var estimateObject = (EstimateValidationObject)validationObject;
      var dataObj = estimateObject.EntryObject;
      // The null-conditional reads leave a code null when its key is absent. Every later
      // comparison is an exact, case-sensitive match, so a lower-case n triggers no rule.
      var pricingMethod = dataObj["PricingMethod"]?.Value<string>();
      var budgetType = dataObj["BudgetType"]?.Value<string>();
      var subType = dataObj["SubType"]?.Value<string>();
      var poType = dataObj["POType"]?.Value<string>();

      // BudgetType N forbids an estimated cost. For example, BudgetType N with EstCost 100 fails
      // here, before any unit fields are looked at.
      if (budgetType != null && budgetType.Equals("N"))
      {
        var estCost = dataObj["EstCost"]?.Value<string>();
        if (!string.IsNullOrEmpty(estCost))
        {
          throw new ActionErrorException("EstCost", $"When BudgetType value is 'N', EstCost should not be provided.");
        }
      }

      // PricingMethod L or BudgetType N forbids all six unit, hour and cost fields below. The
      // first non-empty one in this order is the one reported.
      if ((pricingMethod != null && pricingMethod.Equals("L")) || (budgetType != null && budgetType.Equals("N")))
      {
        var estUnits = dataObj["EstUnits"]?.Value<string>();
        if (!string.IsNullOrEmpty(estUnits))
        {
          throw new ActionErrorException("EstUnits", $"When Pricing Method value is 'L' or Budget Type value is 'N', EstUnits should not be provided.");
        }

        var um = dataObj["UM"]?.Value<string>();
        if (!string.IsNullOrEmpty(um))
        {
          throw new ActionErrorException("UM", $"When Pricing Method value is 'L' or Budget Type value is 'N', UM should not be provided.");
        }

        var unitHours = dataObj["UnitHours"]?.Value<string>();
        if (!string.IsNullOrEmpty(unitHours))
        {
          throw new ActionErrorException("UnitHours", $"When Pricing Method value is 'L' or Budget Type value is 'N', UnitHours should not be provided.");
        }

        var hourCost = dataObj["HourCost"]?.Value<string>();
        if (!string.IsNullOrEmpty(hourCost))
        {
          throw new ActionErrorException("HourCost", $"When Pricing Method value is 'L' or Budget Type value is 'N', HourCost should not be provided.");
        }

        var estHours = dataObj["EstHours"]?.Value<string>();
        if (!string.IsNullOrEmpty(estHours))
        {
          throw new ActionErrorException("EstHours", $"When Pricing Method value is 'L' or Budget Type value is 'N', EstHours should not be provided.");
        }

        var unitCost = dataObj["UnitCost"]?.Value<string>();
        if (!string.IsNullOrEmpty(unitCost))
        {
          throw new ActionErrorException("UnitCost", $"When Pricing Method value is 'L' or Budget Type value is 'N', UnitCost should not be provided.");
        }
      }

      // The vendor and purchase amount fields are forbidden only when SubType and POType are both
      // N. Either code alone leaves them allowed.
      if (subType != null && subType.Equals("N") && poType != null && poType.Equals("N"))
      {
        var vendor = dataObj["Vendor"]?.Value<string>();
        if (!string.IsNullOrEmpty(vendor))
        {
          throw new ActionErrorException("Vendor", $"When SubType value is 'N' and POType value is 'N', Vendor should not be provided.");
        }

        var poslitem = dataObj["POSLItem"]?.Value<string>();
        if (!string.IsNullOrEmpty(poslitem))
        {
          throw new ActionErrorException("POSLItem", $"When SubType value is 'N' and POType value is 'N', POSLItem should not be provided.");
        }

        var purchaseAmt = dataObj["PurchaseAmt"]?.Value<string>();
        if (!string.IsNullOrEmpty(purchaseAmt))
        {
          throw new ActionErrorException("PurchaseAmt", $"When SubType value is 'N' and POType value is 'N', PurchaseAmt should not be provided.");
        }
      }

      // SubType N on its own forbids the subcontract fields, whatever POType holds.
      if (subType != null && subType.Equals("N"))
      {

        var subcontract = dataObj["Subcontract"]?.Value<string>();
        if (!string.IsNullOrEmpty(subcontract))
        {
          throw new ActionErrorException("Subcontract", $"When SubType value is 'N', Subcontract should not be provided.");
        }

        var subCo = dataObj["SubCo"]?.Value<string>();
        if (!string.IsNullOrEmpty(subCo))
        {
          throw new ActionErrorException("SubCo", $"When SubType value is 'N', SubCo should not be provided.");
        }

        var createSL = dataObj["CreateSL"]?.Value<string>();
        if (!string.IsNullOrEmpty(createSL))
        {
          throw new ActionErrorException("CreateSL", $"When SubType value is 'N', CreateSL should not be provided.");
        }
      }

      // POType N on its own forbids the purchase order number fields, whatever SubType holds.
      if (poType != null && poType.Equals("N"))
      {
        var po = dataObj["PO"]?.Value<string>();
        if (!string.IsNullOrEmpty(po))
        {
          throw new ActionErrorException("PO", $"When POType value is 'N', PO should not be provided.");
        }

        var pocoNum = dataObj["POCONum"]?.Value<string>();
        if (!string.IsNullOrEmpty(pocoNum))
        {
          throw new ActionErrorException("POCONum", $"When POType value is 'N', POCONum should not be provided.");
        }
      }

      // The purchase quantity and pricing fields are forbidden under PricingMethod L, or when
      // SubType and POType are both N. With PricingMethod U, SubType N and POType Y, for instance,
      // this group is skipped.
      if ((pricingMethod != null && pricingMethod.Equals("L")) || (subType != null && subType.Equals("N") && poType != null && poType.Equals("N")))
      {
        var purchaseUm = dataObj["PurchaseUM"]?.Value<string>();
        if (!string.IsNullOrEmpty(purchaseUm))
        {
          throw new ActionErrorException("PurchaseUM", $"When Pricing Method value is 'L' or SubType and POType values are equal to 'N', PurchaseUM should not be provided.");
        }

        var purchaseUnits = dataObj["PurchaseUnits"]?.Value<string>();
        if (!string.IsNullOrEmpty(purchaseUnits))
        {
          throw new ActionErrorException("PurchaseUnits", $"When Pricing Method value is 'L' or SubType and POType values are equal to 'N', PurchaseUnits should not be provided.");
        }
        var purchaseUnitCost = dataObj["PurchaseUnitCost"]?.Value<string>();
        if (!string.IsNullOrEmpty(purchaseUnitCost))
        {
          throw new ActionErrorException("PurchaseUnitCost", $"When Pricing Method value is 'L' or SubType and POType values are equal to 'N', PurchaseUnitCost should not be provided.");
        }

        var ecm = dataObj["ECM"]?.Value<string>();
        if (!string.IsNullOrEmpty(ecm))
        {
          throw new ActionErrorException("ECM", $"When Pricing Method value is 'L' or SubType and POType values are equal to 'N', ECM should not be provided.");
        }
      }
    }
  }

  /// <summary>
  /// Carries the raw entry JSON so the rules can read any field by name.
  /// </summary>
  public class EstimateValidationObject : IValidationObject
  {
    public JObject EntryObject { get; set; }
  }
}
