/*
 * Checks the header fields of a pending change order, skipping any that is null or a database
 * null. PCOType must exist and be active, and ReasonCode must appear in the reason code list. Both
 * are looked up through the injected readers and rejected with ActionErrorException. PricingMethod
 * and InitiatedBy must match fixed code lists and are rejected by ValidationUtils with a plain
 * Exception. The checks run in that order, and the first failure stops the rest.
 */
using PriviNia.Core.Partners;
using System;
using System.Linq;
using System.Threading;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.pm.v2.doc_types;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Validation
{
  public class HeaderValidation : IValidation
  {
    private readonly IDocTypesDataReader _docTypesDataReader;
    private readonly IDataReader _reasonCodesDataReader;
    private readonly ValidationUtils _validateUtils;
    private readonly string[] _validPricingMethods = new string[] { "L", "U" };
    private readonly string[] _validInitiatedBy = new string[] { "C", "A", "S", "V", "I", "O" };

    public HeaderValidation(IDataReader reasonCodesDataReader, IDocTypesDataReader docTypesDataReader)
    {
      this._reasonCodesDataReader = reasonCodesDataReader;
      this._docTypesDataReader = docTypesDataReader;
      this._validateUtils = new ValidationUtils();
    }

    public void Validate(IValidationObject validationObject)
    {
      var headerObject = (HeaderValidationObject)validationObject;
      // DBNull is skipped as well as null, so values read straight from a database row count as
      // absent.
      if (headerObject.PCOType != null &&
          headerObject.PCOType != DBNull.Value)
      {
        this.ValidatePcoTypeIsActive(headerObject.PCOType.ToString());
      }

      if (headerObject.ReasonCode != null &&
          headerObject.ReasonCode != DBNull.Value)
      {
        this.ValidateReason(headerObject.ReasonCode.ToString());
      }
      if (headerObject.PricingMethod != null &&
          headerObject.PricingMethod != DBNull.Value)
      {
        this.ValidatePricingMethod(headerObject.PricingMethod.ToString());
      }
      if (headerObject.InitiatedBy != null &&
          headerObject.InitiatedBy != DBNull.Value)
      {
        this.ValidateInitiatedBy(headerObject.InitiatedBy.ToString());
      }
    }

    private void ValidateInitiatedBy(string initiatedBy)
    {
      this._validateUtils.ValidateValueOnArray("InitiatedBy", this._validInitiatedBy, initiatedBy);
    }

    private void ValidatePricingMethod(string pricingMethod)
    {
            this._validateUtils.ValidateValueOnArray(
                "PricingMethod",
                this._validPricingMethods,
                pricingMethod.ToString());
        }

    private void ValidateReason(string reasonCode)
    {
      // Each call loads the full reason code list, blocking on the async read. It turns every row
      // into a JObject and looks for an exact, case-sensitive ReasonCode match. Rows without a
      // ReasonCode are ignored.
      var reason = _reasonCodesDataReader.GetDataAsync(CancellationToken.None)
        .Result
        .Select(r => JObject.FromObject(r))
        .Any(o => o["ReasonCode"] != null && o["ReasonCode"].Value<string>().Equals(reasonCode));

      if(!reason)
          throw new ActionErrorException("ReasonCode", $"ReasonCode {reasonCode} is not on file!");
    }

    private void ValidatePcoTypeIsActive(string pcoType)
    {
      var pcoTypeObject = _docTypesDataReader.GetDocType(pcoType);
      if(pcoTypeObject == null)
          throw new ActionErrorException("PCOType", $"PCOType {pcoType} was not found");

      // Only an Active value of exactly N counts as inactive. Any other value, Y or otherwise,
      // passes.
      if(pcoTypeObject["Active"].ToString().Equals("N"))
          throw new ActionErrorException("PCOType", $"PCOType {pcoType} is inactive");
    }
  }

    public class HeaderValidationObject : IValidationObject
    {
    public object PCOType { get; set; }
    public object ReasonCode { get; set; }
    public object PricingMethod { get; set; }
    public object InitiatedBy { get; set; }
  }
}
