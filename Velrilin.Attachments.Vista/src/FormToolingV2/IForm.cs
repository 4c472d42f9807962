/*
 * Declares the form contract that the obsolete FormTooling.IForm members point to. It keeps the
 * same identity, properties and set, get, validate, add, save and reset calls, but types the load
 * procedure as IValidationProcedure, drops PreValidate, and gives Load an optional
 * markLoadedPropertiesAsSet flag that defaults to false.
 */
namespace Velrilin.Attachments.Vista.FormToolingV2
{
    using System.Collections.Generic;
    using System.Data;

    using Velrilin.Attachments.Vista.FormToolingV2.Validation;

    public interface IForm
    {
        string FormName { get; set; }
        string ViewName { get; set; }
        string LoadProc { get; set; }
        string LoadParams { get; set; }
        IValidationProcedure LoadProcedure { get; set; }
        string CoColumn { get; set; }

        FormProperty[] Properties { get; set; }
        (bool success, string errorMessage) ActivateFormProperties(IEnumerable<string> propertyNames);

        (bool success, string errorMessage) SetProperty(string propName, object value, IDbTransaction transaction);
        (bool success, string errorMessage) SetProperty(int sequence, object value, IDbTransaction transaction);
        /// <summary>
        /// The two overloads read a field either by sequence number or by property name; the Seqs
        /// and Sequences constant classes supply ints for the first form.
        /// </summary>
        FormValue GetProperty(int sequence);
        FormValue GetProperty(string propName);
        (bool success, string errorMessage) ValidateProperty(int sequence);
        void Add(IDbTransaction transaction, int? company = null);
        (bool success, string errorMessage) Load(long keyId, IDbTransaction transaction, bool markLoadedPropertiesAsSet = false);
        (bool success, IEnumerable<IDictionary<string, object>> rows, IEnumerable<ValidationResult> validationResults) Save(IDbTransaction transaction, bool? overrideValidation = false);
        (bool success, IEnumerable<ValidationResult> validationResults) ValidateActiveRecord();
        void Reset();
    }
}
