/*
 * Defines a data-entry form: its form name, view, company column and load procedure, an array of
 * FormProperty fields, and calls that set, read and validate those fields, add or load a record,
 * save it and reset. Every member except ValidateActiveRecord carries an Obsolete attribute. All
 * of those except PreValidate name the matching member of FormToolingV2.IForm to use instead.
 * SetProperty, PreValidate, Add, Load and Save take an IDbTransaction from the caller, so the
 * caller opens and finishes the transaction those calls receive.
 */
namespace Velrilin.Attachments.Vista.FormTooling
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.FormName")]
    public interface IForm
    {
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.FormName")]
        string FormName { get; set; }
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.ViewName")]
        string ViewName { get; set; }
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.LoadProc")]
        string LoadProc { get; set; }
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.LoadParams")]
        string LoadParams { get; set; }
        /// <summary>
        /// The FormToolingV2 counterpart types this property as IValidationProcedure instead of
        /// FormValidationProcedure, so moving an implementation over takes more than a rename.
        /// </summary>
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.LoadProcedure")]
        FormValidationProcedure LoadProcedure { get; set; }
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.CoColumn")]
        string CoColumn { get; set; }

        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.Properties")]
        FormProperty[] Properties { get; set; }

        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.ActivateFormProperties")]
        (bool success, string errorMessage) ActivateFormProperties(IEnumerable<string> propertyNames);

        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.SetProperty")]
        (bool success, string errorMessage) SetProperty(string propName, object value, IDbTransaction transaction);
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.SetProperty")]
        (bool success, string errorMessage) SetProperty(int sequence, object value, IDbTransaction transaction);
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.GetProperty")]
        FormValue GetProperty(int sequence);
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.GetProperty")]
        FormValue GetProperty(string propName);
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.ValidateProperty")]
        (bool success, string errorMessage) ValidateProperty(int sequence);
        /// <summary>
        /// Unlike the other attributes, this one names no replacement, and FormToolingV2.IForm
        /// declares no PreValidate.
        /// </summary>
        [Obsolete]
        void PreValidate(IDbTransaction transaction);
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.Add")]
        void Add(IDbTransaction transaction, int? company = null);
        /// <summary>
        /// FormToolingV2.IForm.Load adds a markLoadedPropertiesAsSet parameter that defaults to
        /// false, so existing two-argument calls still compile against it.
        /// </summary>
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.Load")]
        (bool success, string errorMessage) Load(long keyId, IDbTransaction transaction);
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.Save")]
        (bool success, IEnumerable<IDictionary<string, object>> rows, IEnumerable<ValidationResult> validationResults) Save(IDbTransaction transaction, bool? overrideValidation = false);
        (bool success, IEnumerable<ValidationResult> validationResults) ValidateActiveRecord();
        [Obsolete("Use Velrilin.Attachments.Vista.FormToolingV2.IForm.Reset")]
        void Reset();
    }
}
