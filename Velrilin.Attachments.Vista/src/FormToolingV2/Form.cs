using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.FormToolingV2.Exceptions;
using Velrilin.Attachments.Vista.FormToolingV2.Formatting;
using Velrilin.Attachments.Vista.FormToolingV2.SqlExtension;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Velrilin.Attachments.Vista.FormToolingV2
{
  public class Form : IForm
  {
    #region Ctor
    public Form()
    {
      RecordSet = new List<Dictionary<int, FormValue>>();
      IsValidated = false;
    }
    #endregion Ctor

    #region IForm

    /// <summary>
    ///   Vista Form name used to establish what form is triggering this attachment.
    /// </summary>
    public string FormName { get; set; }

    /// <summary>
    ///   View the form is is associated with in Viewpoint.
    /// </summary>
    public string ViewName { get; set; }

    /// <summary>
    ///   The manner by which the form will be loaded on the middle tier.
    /// </summary>
    //SELECT * FROM myview where ([ColumnA] = @ColumnA) and ([ColumnC] = @ColumnC)
    public string LoadProc { get; set; }

    /// <summary>
    /// The manner to which the parameters are pass in for the load proc so that they align properly with the procedure call.  If not done propertly the parameters in LoadProc will not be mapped to Form field values.
    /// </summary>
    public string LoadParams { get; set; }

    /// <summary>
    ///   The name of the column in the form validation points that holds the company number.
    /// </summary>
    public string CoColumn { get; set; }

    /// <summary>
    ///   The validation procedure to call after the form as been loaded.  Question has this record already been processed by this form before?  Are you trying
    ///   to process something that has already been processed before? This procedure will stop this from happening.
    /// </summary>
    public IValidationProcedure LoadProcedure { get; set; }

    /// <summary>
    ///   All Form Fields associated with this Form's View.
    /// </summary>
    public FormProperty[] Properties { get; set; }

    /// <summary>
    ///   A collection of form field values as represented by Dictionary with the Dictionary key being the form field desired.  Example: RecordSet[0][3] returns the form 
    ///   value where the form field sequence is 3.
    /// </summary>
    private List<Dictionary<int, FormValue>> RecordSet { get; set; }

    /// <summary>
    /// Allows you to know how many records are currently loaded into the form.
    /// </summary>
    public int RecordCount { get => RecordSet?.Count ?? 0; }

    /// <summary>
    ///   The active record is a form value collection as represented by a Dictionary with the Dictionary key being the form field sequence. 
    /// </summary>
    protected Dictionary<int, FormValue> ActiveRecord { get; set; }

    /// <summary>
    /// This is a work around really designed for Velrilin.Xml.  It was not done as a property in FormValue because I wanted it clear to race this was something that were not
    /// over writing the Countell FormField flag that new is set but to this end we want to know if this value has been validated.
    /// </summary>
    private bool IsValidated { get; set; }

    /// <summary>
    ///   Sets the form property active flags to true.  Allowing them to be processed during form validation and form save.
    /// </summary>
    /// <param name="propertyNames">IEnumerable of form property names (column names) to be activated.</param>
    /// <returns>
    ///   Success boolean value set to true if all form properties identified are found.  Message returned where succeeded is a success message where columns 
    ///   successfully activated are identified.  However, if not successful the message provides information on where the activation failed.
    /// </returns>
    public (bool success, string errorMessage) ActivateFormProperties(params string[] propertyNames) => ActivateFormProperties((IEnumerable<string>)propertyNames);

    public (bool Success, string Message) ActivateFormProperties(params int[] sequences) => ActivateFormProperties((IEnumerable<int>)sequences);

    public (bool Success, string Message) DeactivateFormProperties(params int[] sequences) => DeactivateFormProperties((IEnumerable<int>)sequences);

    public (bool Success, string Message) DeactivateFormProperties(params string[] propertyNames) => DeactivateFormProperties((IEnumerable<string>)propertyNames);

    public (bool success, string errorMessage) ActivateFormProperties(IEnumerable<string> propertyNames)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      var LogMessage = new List<string>();

      // Matching by name is limited to this form's view. The sequence overloads match any view.
      foreach (var P in Properties.Where(x => x.ViewName == ViewName && propertyNames.Contains(x.ColumnName)))
      {

        // Indexing throws KeyNotFoundException if the property's sequence is missing from the
        // active record.
        ActiveRecord[P.Seq].IsActive = true;
        LogMessage.Add(P.ColumnName);
      }

      // Success means at least one property matched, not that every requested name or sequence was
      // found.
      if (!LogMessage.Any())
      { return (false, "No Form Properties were set to active."); }

      return (true, "The following properties were successfully activated " + string.Join(",", LogMessage) + ".");
    }

    /// <summary>
    ///   Sets the form property active flag to true.  Allowing it to be processed during form validation and form save.
    /// </summary>
    /// <param name="sequences">IEnumerable of integers that represent the sequence for the form properties to activate.</param>
    /// <returns>
    ///   Success boolean value set to true if all form properties identified are found.  Message returned where succeeded is a success message where columns 
    ///   successfully activated are identified.  However, if not successful the message provides information on where the activation failed.
    /// </returns>
    public (bool Success, string Message) ActivateFormProperties(IEnumerable<int> sequences)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      var LogMessage = new List<string>();

      foreach (var P in Properties.Where(x => sequences.Contains(x.Seq)))
      {

        ActiveRecord[P.Seq].IsActive = true;
        LogMessage.Add(P.ColumnName);
      }

      if (!LogMessage.Any())
      { return (false, "No Form Properties were set to active."); }

      return (true, "The following properties were successfully activated " + string.Join(",", LogMessage) + ".");
    }

    /// <summary>
    ///   Sets the form property active flag to false.  Prohibits the form property from being processed during form validation and form save.
    /// </summary>
    /// <param name="sequences">IEnumerable of integers that represent the sequence for the form properties to deactivate.</param>
    /// <returns>
    ///   Success boolean value set to true if the form properties identified are found.  Message returned where succeeded is a success message where columns 
    ///   successfully deactivated are identified.  However, if not successful the message provides information on where the activation failed.
    /// </returns>
    public (bool Success, string Message) DeactivateFormProperties(IEnumerable<int> sequences)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      var LogMessage = new List<string>();

      // The messages below reuse the activation wording even though this method deactivates.
      foreach (var P in Properties.Where(x => sequences.Contains(x.Seq)))
      {

        ActiveRecord[P.Seq].IsActive = false;
        LogMessage.Add(P.ColumnName);
      }

      if (!LogMessage.Any())
      { return (false, "No Form Properties were set to active."); }

      return (true, "The following properties were successfully activated " + string.Join(",", LogMessage) + ".");
    }

    /// <summary>
    ///   Sets the form property active flag to false.  Prohibits the form property from being processed during form validation and form save.
    /// </summary>
    /// <param name="propertyNames">IEnumerable of form property names (column names) to be deactivated.</param>
    /// <returns>
    ///   Success boolean value set to true if the form properties identified are found.  Message returned where succeeded is a success message where columns 
    ///   successfully deactivated are identified.  However, if not successful the message provides information on where the activation failed.
    /// </returns>
    public (bool Success, string Message) DeactivateFormProperties(IEnumerable<string> propertyNames)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      var LogMessage = new List<string>();

      foreach (var P in Properties.Where(x => x.ViewName == ViewName && propertyNames.Contains(x.ColumnName)))
      {

        ActiveRecord[P.Seq].IsActive = false;
        LogMessage.Add(P.ColumnName);
      }

      if (!LogMessage.Any())
      { return (false, "No Form Properties were set to active."); }

      return (true, "The following properties were successfully activated " + string.Join(",", LogMessage) + ".");
    }

    public (bool success, string errorMessage) SetProperty(string propName, object value, IDbTransaction transaction)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      //Looks for the form field using the column name and Form.ViewName
      var FormProperty = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propName);

      //Sends the found form field (as long as its not null) to be used to set value by form field sequence.
      return FormProperty == null ? (false, $"{propName} was not found in the form so it will not be written to Viewpoint.") : SetProperty(FormProperty.Seq, value, transaction);
    }

    /// <summary>
    ///   Method used to set a form field value to a form active record sequence using a given value.
    /// </summary>
    /// <param name="sequence">Sequence of the field value to set.</param>
    /// <param name="value">Value to set it to.</param>
    /// <param name="transaction">The current database transaction to use.</param>
    /// <returns></returns>
    public (bool success, string errorMessage) SetProperty(int sequence, object value, IDbTransaction transaction)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      //Confirms the form has a field that corresponds to the sequence provided.
      if (!ActiveRecord.ContainsKey(sequence))
      { return (false, $"{sequence} was not found in the form it can not be set on form object."); }

      //If the value being passes in happens to be a Form Value
      if (value is FormValue val)
      {
        //Pull off the Form Value (as it should hold all the necessary values from mapping)
        value = val.Value;
      }

      //Format the property using the provided value.  Some val may need formatting IE: co numbers (to get current co). Date to string etc...
      var FormattedValue = Properties.Single(x => x.Seq == sequence).FormatProperty(value, transaction);

      //Set the value
      ActiveRecord[sequence].Value = FormattedValue;

      // A value set explicitly is marked as not overridable by validation.
      ActiveRecord[sequence].ShouldValidationOverrideValue = false;

      //Look for validation procedure off of associated property.
      return ValidateProperty(sequence);
    }

    /// <summary>
    /// It will get the form property if it is found in the active record by sequence provided.  If nothing is found null will be returned.
    /// </summary>
    /// <param name="sequence">Sequence for the <see cref="FormValue">FormValue</see> desired.</param>
    /// <returns>
    ///   If the form property was found for the sequence provided a form property will be returned, otherwise a NULL value will be returned.
    /// </returns>
    public FormValue GetProperty(int sequence)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      return ActiveRecord.ContainsKey(sequence)
          ? ActiveRecord[sequence]
          : null;
    }

    /// <summary>
    /// It will get the form value if it is found in the active record by property name provided.  If nothing is found null will be returned.
    /// </summary>
    /// <param name="propName">Column name for the <see cref="FormValue">FormValue</see> desired.</param>
    /// <returns>
    ///   If the form value was found for the property name resolved form property sequence provided a form value will be returned, otherwise a NULL value will be returned.
    /// </returns>
    public FormValue GetProperty(string propName)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      var Seq = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propName)?.Seq;
      // A property that exists but is missing from the active record throws KeyNotFoundException
      // here instead of returning null.
      return Seq == null ? null : ActiveRecord[Seq.Value];
    }

    /// <summary>
    ///   If a specific field does not require validation you can turn it off using this method.  This will prohibit the validation procedure from running.
    /// </summary>
    /// <param name="propSeq">Sequence that represents the form property to not validate.</param>
    public void DisableFormFieldValidation(int propSeq)
    {
      //Ensures an active record been constructed
      CheckActiveRecordSet();

      if (!ActiveRecord.TryGetValue(propSeq, out FormValue PropertyValue))
      { throw new ArgumentException("Form property not found.", nameof(propSeq)); }

      PropertyValue.ShouldValidate = false;
    }

    /// <summary>
    ///   If a specific field does not require validation you can turn it off using this method.  This will prohibit the validation procedure from running.
    /// </summary>
    /// <param name="propName">Column name that represents the form property to not validate.</param>
    public void DisableFormFieldValidation(string propName)
    {
      //Looks for the form field using the column name
      var PropSeq = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propName)?.Seq;

      if (!PropSeq.HasValue)
      { throw new ArgumentException("Form property not found.", nameof(propName)); }

      DisableFormFieldValidation(PropSeq.Value);
    }

    /// <summary>
    ///   This is a pre validate event that is case specific. For some processes it is necessary to manipulate fields before validation and save occurs.  If not a task that can not be done after loading active record in either find
    ///   new or add new mode please use this method to accomplish this desire.  This method should not be used to override a properties validation result.  As the validation also runs after this method has completed.
    /// </summary>
    public virtual void PreValidate(IDbTransaction transaction)
    {
      //NO Default Pre Validation Yet.
    }

    /// <summary>
    ///   This is an internal mapping method designed to allow for specific properties on the form to be accessed and used in internal form calling.
    /// </summary>
    /// <param name="propertyName">The name of the property you want the form value for.</param>
    /// <returns>
    ///   Returns the  <see cref="FormProperty"> form property</see>.
    /// </returns>
    /// <exception cref="ArgumentException">Form property not found.</exception>
    private FormProperty Property(string propertyName)
    {
      // Matches the column name across all views, and SingleOrDefault throws when the name is
      // ambiguous.
      return Properties.SingleOrDefault(s => s.ColumnName == propertyName) ?? throw new ArgumentException("Form property not found.", nameof(propertyName));
    }

    /// <summary>
    /// It will get the form value if it is found in the active record by property name provided.  If nothing is found null will be returned.  You can check the ...
    /// <see cref="FormProperty.IsSet"/> 
    /// if your looking to insure that it was something that was not just  NULL returned.  Please not that unlike <see cref="Form.GetProperty(string)>"/>
    /// as
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="propertyName">The name of the property you want the form value for.</param>
    /// <returns>
    ///   If the value is set in the active record a value will be returned.  However, if the value is not set then the default value for that type will be returned.
    /// </returns>
    /// <exception cref="ArgumentException">Form property not found.</exception>
    public T PropValue<T>(string propertyName)
    {
      var Prop = Property(propertyName);
      // Convert.ChangeType throws on a null value for value types, and throws if there is no
      // active record.
      return (T)Convert.ChangeType(ActiveRecord[Prop.Seq].Value, typeof(T));
    }

    public T PropValue<T>(int sequence)
    {
      // GetProperty returns null for an unknown sequence, which makes this line throw
      // NullReferenceException.
      return (T)Convert.ChangeType(GetProperty(sequence).Value, typeof(T));
    }

    /// <summary>
    ///   This method is designed to Add a completely new unsaved record to the form.  
    /// </summary>
    /// <param name="transaction">The database transaction to be used.</param>
    /// <param name="company">Company number for the table being updated.  Form fields with the FormPropertyFlag.CompanyNumber set will use this value set new 
    /// Vista data.</param>
    public void Add(IDbTransaction transaction, int? company = null)
    {
      // A record already being edited is pushed into RecordSet before a new one replaces it, so
      // several records can be collected for one Save.
      if (ActiveRecord != null)
      {
        //Do final validation prior to form record being added.
        PreValidate(transaction);

        //Add the record to the record set
        RecordSet.Add(ActiveRecord);
      }

      //Add a new record
      ActiveRecord = Properties
                     .ToDictionary(
                         y => y.Seq,
                         y => y.GetFormValue()
                     );

      //Set the company
      // ReSharper disable once ExplicitCallerInfoArgument
      SetProperty(-1, company, transaction);

      // The company is written before this check, so when it throws, the new record is already the
      // active record with a null company. The check assumes LoadParams is not null whenever
      // LoadProc is set.
      if (LoadProc != null
          && LoadParams.Contains("-1") && !company.HasValue)
      {
        throw new ArgumentNullException("If a form has a load proc you must pass in the company to the " +
                                        "Add(tran,company) method so that it can be used in setting up the ActiveRecord on the form. ");
      }


      //Do load procedure.  This is not really a form validation it is a procedure to make sure the key information can be used to pull a record.
      var LoadResult = LoadProcedure?.ExecuteValidation(ActiveRecord);

      //Turn the load result into a Exception expression.  This when triggered will be caught in the FormFactory where the appropriate Http Message with this message will be sent back to getvista.
      if (LoadResult.HasValue && !LoadResult.Value.success)
      {
        throw new FormLoadException(LoadResult.Value.message);
      }
    }

    /// <summary>
    ///   This method is designed to load a record into the active form.  Where the record is matched based upon the key identity provided.
    /// </summary>
    /// <param name="keyId">The identity key value of the record to be loaded.</param>
    /// <param name="transaction">The database transaction to be used.</param>
    /// <param name="markLoadedPropertiesAsSet">Allows all the properties loaded from viewpoint to be marked as loaded or not.  Reason for this is so that they will not be written back during row/record save scenarios.</param>
    public (bool success, string errorMessage) Load(long keyId, IDbTransaction transaction, bool markLoadedPropertiesAsSet = false)
    {
      //Add any saved records
      if (ActiveRecord != null)
      {
        //Do final pre load validation
        PreValidate(transaction);

        //Add the record to the record set
        RecordSet.Add(ActiveRecord);

        //Reset active record
        ActiveRecord = null;
      }

      //Get sql command
      var Cmd = GetSelectSqlCommand(keyId, transaction);
      var Result = Cmd.ExecuteReader()
                     .GetSqlResultAsDictionary();

      // Result is null when the reader yields nothing. Only more than one row is rejected
      // explicitly. Whether an empty, non-null list can come back depends on
      // GetSqlResultAsDictionary, and it would make First throw.
      if (Result == null)
      {
        return (false, $"Record could not be loaded using KeyID = {keyId} : {Cmd.CommandText}");
      }

      if (Result.Count() > 1)
      {
        return (false, $"More than 1 record was found using KeyID = {keyId} : {Cmd.CommandText}");
      }

      //bool is important as it allows us to mark all the found properties as already set which means they will not be written back as part of Form Save.
      var LoadedRecord = Result.First();

      //Looking through form properties and get the corresponding value from the Result  
      //Form property
      // ReSharper disable once ExplicitCallerInfoArgument
      ActiveRecord = Properties.ToDictionary(

          //Get the form property sequence for the key
          y => y.Seq,

          //When you set the value
          y =>
          {
            // Properties without a column, or whose column is absent from the returned row, get an
            // empty FormValue.
            if (string.IsNullOrWhiteSpace(y.ColumnName) || !LoadedRecord.ContainsKey(y.ColumnName))
            {
              return y.GetFormValue();
            }
            // Identity values are always marked set. That is what later makes GetSaveSqlCommands
            // build an update, not an insert, for a loaded record.
            return y.GetFormValue(LoadedRecord[y.ColumnName], markLoadedPropertiesAsSet || y.IsIdentity);
          });

      //Do load procedure.  This is not really a form validation it is a procedure to make sure the key information can be used to pull a record.
      LoadProcedure?.ExecuteValidation(ActiveRecord);

      return (true, "Record Load Success!");
    }

    /// <summary>
    ///   Saves the current active form record using the record index as the record to save.
    /// </summary>
    /// <param name="transaction">Database transaction to use.</param>
    /// <param name="overrideValidation">If true any validation issues will be overridden and the form will save.</param>
    public (bool success, IEnumerable<IDictionary<string, object>> rows, IEnumerable<ValidationResult> validationResults)
            Save(IDbTransaction transaction, bool? overrideValidation = null)
    {
      //Once we make it here to be saved its done...  We only allow the form to save values set.
      LockFieldsValuesOnValidation();

      //Add any saved records
      if (ActiveRecord != null)
      {
        //Do final validation prior to save
        PreValidate(transaction);

        //Add the record to the record set
        RecordSet.Add(ActiveRecord);

        //Reset active record
        ActiveRecord = null;
      }

      //Are there any records found?
      if (!RecordSet.IsAny())
      {
        // The result is reported as failed, yet it is tagged NoWarningAllowSave.
        return (false, null, new List<ValidationResult> { new ValidationResult { ErrorMessage = "There are no Records in the form to save.", ValLevel = ValLevel.NoWarningAllowSave, ValidatedPropertyName = "NO_RECORDS" } });
      }

      //Validate before save if the form has not been Validated yet.
      if (!IsValidated)
      {
        var Validation = Validate();
        var Declined = Validation.Item2;

        // Validation failures block the save only when the override is not explicitly true. A null
        // override counts as false.
        if (!Validation.Item1 && overrideValidation != true)
        {
          return (Validation.Item1, null, Declined);
        }

        IsValidated = true;
      }

      //Create new enumerable for what we attempt to write.
      List<IDictionary<string, object>> Written = new List<IDictionary<string, object>>();

      //Get save command
      var Cmds = GetSaveSqlCommands(transaction);

      //Check if there is a cmd found for exact error reporting
      if (Cmds == null || !Cmds.IsAny())
      {
        return
            (false, null, new List<ValidationResult> { new ValidationResult { ValLevel = ValLevel.ShowErrorNoSave, ValidatedPropertyName = "__Input", ErrorMessage = "The current input does not lead to any data additions or modifications in Vista." } });
      }

      //Run each transaction saving off output if there is output.
      foreach (var Cmd in Cmds)
      {
        // Each reader is closed before the next command runs, because one connection can hold only
        // one open reader at a time unless multiple active result sets are enabled.
        var Result = Cmd.ExecuteReader();
        var InsertResult = Result.GetSqlResultAsDictionary();

        // Rows returned by the trailing SELECT of each insert or update are collected as the
        // written output.
        if (InsertResult != null && InsertResult.IsAny())
        {
          Written.AddRange(InsertResult);
        }

        if (!Result.IsClosed)
        {
          Result.Close();
        }
      }

      //Reset RecordSet
      Reset();

      //Return success (default true)
      return (true, Written, null);
    }

    //This is a practice to prevent extra records from being written...
    private void LockFieldsValuesOnValidation()
    {
      // With no active record there is nothing to lock. Records already in RecordSet are not
      // touched.
      if (ActiveRecord == null) { return; }

      //Do validation for single active form record
      var OrderedActiveFormProperties = Properties.OrderBy(x => x.Seq).ToArray();

      //Do validation for all form records within form.
      foreach (var ValidatedFormProperty in OrderedActiveFormProperties)
      {
        //Set all properties to lock their values.
        ActiveRecord[ValidatedFormProperty.Seq].ShouldValidationOverrideValue = false;
      }
    }

    public (bool success, string errorMessage) ValidateProperty(int sequence)
    {
      //Initialize outcome as success being true.
      (bool, string) Outcome = (true, "");

      //Look for validation procedure off of associated property.
      var ValidatedFormProperty = Properties.SingleOrDefault(x => x.Seq == sequence);
      // A property with no validation procedure returns false. Because SetProperty returns this
      // result, setting such a property reports failure even though the value was stored.
      if (ValidatedFormProperty?.ValidationProcedure == null) { return (false, "Property is not found or does not have validation to trigger."); }

      //Run validation.
      CheckActiveRecordSet();
      // An unset value returns (true, "") without running the procedure.
      if (ActiveRecord[ValidatedFormProperty.Seq].IsSet)
      {
        var ValidationRun = ValidatedFormProperty.ValidationProcedure.ExecuteValidation(ActiveRecord);

        if (Outcome.Item1) { Outcome.Item1 = ValidationRun.success; }

        Outcome.Item2 = ValidationRun.message;
      }

      return Outcome;
    }

    public (bool Success, string Message) ValidateProperty(string propertyName)
    {
      //Look for validation procedure off of associated property.
      var ValidatedFormProperty = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propertyName);
      return ValidatedFormProperty?.ValidationProcedure == null ? (false, "Property is not found or does not have validation to trigger.") : ValidateProperty(ValidatedFormProperty.Seq);
    }

    public (bool success, IEnumerable<ValidationResult> validationResults) ValidateActiveRecord()
    {
      var Outcome = (true, new List<ValidationResult>());

      //Validation Cannot be executed if there is no active record.
      if (ActiveRecord == null)
      {
        // No ActiveRecordException is thrown here, unlike the other members; the missing record is
        // reported as a validation result.
        Outcome.Item1 = false;
        Outcome.Item2.Add(new ValidationResult { ErrorMessage = "Active Record Not Constructed. Call Add or Load to create Active Record." });
        return (Outcome.Item1, Outcome.Item2);
      }

      //Do validation for single active form record
      var OrderedActiveFormProperties = Properties
                                        .Where(x => x.ValidationProcedure != null)
        .OrderBy(x => x.Seq)
        .ToArray();

      //Form field validation issues.
      foreach (var ValidatedFormProperty in OrderedActiveFormProperties)
      {
        var Value = ActiveRecord[ValidatedFormProperty.Seq];

        if (!Value.IsSet || !Value.ShouldValidate || Value.Value == null) { continue; }

        // Unlike Validate, every failure here sets the outcome to false, whatever its ValLevel.
        var (Success, Message) = ValidatedFormProperty.ValidationProcedure.ExecuteValidation(ActiveRecord);

        if (!Value.IsActive) { continue; }

        if (Outcome.Item1) { Outcome.Item1 = Success; }

        if (Success) { continue; }

        Outcome.Item2.Add(new ValidationResult
        {
          ErrorMessage = Message,
          ValidatedPropertyName = ValidatedFormProperty.ColumnName ?? ValidatedFormProperty.Description,
          ValLevel = ValidatedFormProperty.ValLevel
        });
      }

      return (Outcome.Item1, Outcome.Item2);
    }
    private (bool Success, List<ValidationResult> ValidationResults)
            Validate()
    {
      //Initialize outcome as success being true.
      (bool, List<ValidationResult>)
          Outcome = (true, new List<ValidationResult>());

      //Running Form Level Validation
      //Do validation for single active form record
      var OrderedActiveFormProperties = Properties
                                        .Where(x => x.ValidationProcedure != null)
          .OrderBy(x => x.Seq)
          .ToArray();


      //Form field validation issues.

      //For each record provided validate using each record found.
      foreach (var FormRecord in RecordSet)
      {
        //For each form property validate the property
        foreach (var ValidatedFormProperty in OrderedActiveFormProperties)
        {
          //Only validate properties set.
          var Value = FormRecord[ValidatedFormProperty.Seq];

          // Properties that are unset, flagged not to validate, or null are skipped, so a
          // required-but-empty field is never caught here.
          if (!Value.IsSet || !Value.ShouldValidate || Value.Value == null) { continue; }

          //validate form property
#pragma warning disable IDE0017 // Simplify object initialization
          (bool Success, string Message) ValidationResult = ValidatedFormProperty.ValidationProcedure.ExecuteValidation(FormRecord);
#pragma warning restore IDE0017 // Simplify object initialization

          if (!Value.IsActive) { continue; }

          // ReSharper disable once ExplicitCallerInfoArgument
          if (Outcome.Item1 && !ValidationResult.Success && ValidatedFormProperty.ValLevel != ValLevel.NoWarningAllowSave &&
              ValidatedFormProperty.ValLevel != ValLevel.WarningAllowSave)
          {
            Outcome.Item1 = false;
          }

          if (ValidationResult.Success) { continue; }

          // ReSharper disable once ExplicitCallerInfoArgument
          Outcome.Item2.Add(new ValidationResult
          {
            ErrorMessage = ValidationResult.Message,
            ValidatedPropertyName = ValidatedFormProperty.ColumnName ?? ValidatedFormProperty.Description,
            ValLevel = ValidatedFormProperty.ValLevel
          });
        }
      }

      return Outcome;
    }

    /// <summary>
    ///   This method allows the adapter to un-select a record without a save and reset to a col for a different record.
    /// </summary>
    public void Reset()
    {
      // Discards any unsaved records and clears the validated flag.
      ActiveRecord = null;
      IsValidated = false;
      RecordSet = new List<Dictionary<int, FormValue>>();
    }
    #endregion IForm

    #region Private Methods
    /// <summary>
    ///   This method will set up the select statement that is used to target the record this form is designed to load.
    /// </summary>
    /// <param name="identityPropValue">Actual value used to find the component. </param>
    /// <param name="transaction">The API transaction to be utilized.</param>
    private SqlCommand GetSelectSqlCommand(long identityPropValue, IDbTransaction transaction)
    {
      // Single throws unless exactly one property is the identity, so Load requires a form with
      // one identity column.
      var IdentityColumn = Properties.Single(x => x.IsIdentity);

      // ReSharper disable once ExplicitCallerInfoArgument
      var Command = new SqlCommand(GetSelectStatement(IdentityColumn),
                                   transaction.Connection as SqlConnection,
                                   transaction as SqlTransaction)
      {
        CommandType = CommandType.Text,
        CommandTimeout = 120,
        Parameters =
                {
                    {
                        IdentityColumn.ParameterName,
                        IdentityColumn.GetSqlDbTypeFromFormProperty()
                    }
                }
      };

      // The key is bound as a parameter, not concatenated into the SQL text.
      Command.Parameters[IdentityColumn.ParameterName].Value = identityPropValue;
      return Command;
    }

    private IEnumerable<SqlCommand> GetSaveSqlCommands(IDbTransaction transaction)
    {
      //Set up return as enumerable type
      var Commands = new List<SqlCommand>();

      //Get the target record columns for this form.
      foreach (var Record in RecordSet)
      {
        // A column is written when it belongs to this view, has a column name, and is both set and
        // active on this record. The identity column is also included whenever it is set, even if
        // inactive, because its presence is what turns the statement into an update.
        var WriteableColumns = Properties.Where(x => (x.ViewName == ViewName &&
                                                      !string.IsNullOrWhiteSpace(x.ColumnName) &&
                                                      Record[x.Seq].IsSet &&
                                                      Record[x.Seq].IsActive) ||
                                                     (x.IsIdentity && Record[x.Seq].IsSet))
                                         .Select(x => x).ToList();

        //check if the identity column is in the result if so we will assume that its an update... Otherwise we will assume it is an insert...
        var IsUpdate = WriteableColumns.Any(x => x.IsIdentity);

        //If the identity is set we write an update...  Also..  If its and insert and we have only have a company number then we should skip the insert.
        if (!IsUpdate || WriteableColumns.Count() >= 2)
        {
          // One command per record, all bound to the caller's connection and transaction; nothing
          // is executed here, so a failure during Save happens inside the caller's transaction and
          // the caller decides whether to commit or roll back.
          var Cmd = new SqlCommand(
              IsUpdate
                  ? GetUpdateStatement(WriteableColumns)
                  : GetInsertStatement(WriteableColumns),
              transaction.Connection as SqlConnection,
              transaction as SqlTransaction)
          {
            CommandType = CommandType.Text,
            CommandTimeout = 120
          };

          foreach (var Column in WriteableColumns)
          {
            Cmd.Parameters.Add(Column.ParameterName, Column.GetSqlDbTypeFromFormProperty());
            // A null value is sent as DBNull.Value, because a SqlParameter whose Value is null
            // sends no value at all instead of writing NULL.
            Cmd.Parameters[Column.ParameterName].Value = Record[Column.Seq].Value ?? DBNull.Value;
          }

          if (!IsUpdate)
          {
            foreach (var KeyPart in Properties.Where(x => x.IsNaturalKeyPart && !WriteableColumns.Contains(x)))
            {
              Cmd.Parameters.Add(KeyPart.ParameterName, KeyPart.GetSqlDbTypeFromFormProperty());
              Cmd.Parameters[KeyPart.ParameterName].Value = DBNull.Value;
            }
          }
          Commands.Add(Cmd);
        }
      }

      return Commands;
    }

    private void CheckActiveRecordSet()
    {
      // Guard used by most public members, so they require Add or Load to have run first.
      if (ActiveRecord == null)
      {
        throw new ActiveRecordException("Active record not yet constructed please use Add() or Load() first set up Active Record to work with.");
      }
    }


    private string GetInsertStatement(IEnumerable<FormProperty> includedColumns)
    {
      var IdentityColumn = Properties.SingleOrDefault(x => x.IsIdentity);

      var NaturalKeyColumns = Properties.Where(x => x.IsNaturalKeyPart);

      // The table variable captures the identity generated by the insert through the OUTPUT
      // clause, so the trailing SELECT can return the newly inserted row.
      var Out = new StringBuilder(IdentityColumn == null ? "" : " DECLARE @IdentityTable table(" + IdentityColumn.ColumnName + " bigint); ");
      Out.Append(" INSERT INTO " + ViewName + " ");
      Out.Append("(");
      Out.Append(string.Join(", ", includedColumns.Select(x => x.ColumnName)));
      Out.Append(")");

      if (IdentityColumn != null)
      { Out.Append(" OUTPUT INSERTED." + IdentityColumn.ColumnName + " INTO @IdentityTable"); }

      Out.Append(" VALUES ");
      Out.Append("(");
      Out.Append(string.Join(", ", includedColumns.Select(x => x.ParameterName)));
      Out.Append(");");

      if (IdentityColumn != null)
      {
        // The inserted row is returned when its identity matches the captured value, or when it
        // matches every natural key column. The natural key comparison uses the same parameters as
        // the insert; a natural key column left out of includedColumns is sent as DBNull, so its
        // comparison matches no row.
        Out.Append(" SELECT * FROM " + ViewName + " WHERE (" + IdentityColumn.ColumnName + " = (SELECT " + IdentityColumn.ColumnName + " FROM @IdentityTable))");
        if (NaturalKeyColumns.IsAny())
        {
          Out.Append(" OR (");
          Out.Append(string.Join(" AND ", NaturalKeyColumns.Select(x => x.SetColumnEqualToParameter())));
          Out.Append(");");
        }
        Out.Append(";");
      }
      else if (NaturalKeyColumns.IsAny())
      {
        Out.Append(" SELECT * FROM " + ViewName + " WHERE ");
        Out.Append(string.Join(" AND ", NaturalKeyColumns.Select(x => x.SetColumnEqualToParameter())));
        Out.Append(";");
      }


      return Out.ToString();
    }

    private string GetUpdateStatement(IEnumerable<FormProperty> includedColumns)
    {
      //Should only work in cases where we have an identity.
      var IdentityColumn = includedColumns.Single(x => x.IsIdentity);

      //SET CO = @CO, MO = @MO
      var CommandString = new StringBuilder("UPDATE " + ViewName + " ");
      CommandString.Append(" SET ");
      // The identity column only appears in the WHERE clause and is never assigned. The caller
      // guarantees at least one other column, so the SET list is never empty.
      CommandString.Append(string.Join(", ", includedColumns.Where(x => !x.IsIdentity).Select(x => x.SetColumnEqualToParameter())));
      CommandString.Append(" WHERE  ");
      CommandString.Append(IdentityColumn.SetColumnEqualToParameter()); //"KeyId"
      // The updated row is selected again so that Save can return it in its Written list.
      CommandString.Append(" SELECT * FROM " + ViewName + " WHERE  ");
      CommandString.Append(IdentityColumn.SetColumnEqualToParameter());

      return CommandString.ToString();
    }

    private string GetSelectStatement(FormProperty identityColumn)
    {
      //"KeyId" = @KeyId
      var CommandString = new StringBuilder(" SELECT * FROM " + ViewName + " WHERE  ");
      CommandString.Append(identityColumn.SetColumnEqualToParameter());

      return CommandString.ToString();
    }
    #endregion Private Methods

  }
}
