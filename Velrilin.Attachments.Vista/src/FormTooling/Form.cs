/*
 * Holds records for one database view, lets callers fill them one at a time, validates them and
 * writes them back as SQL inserts or updates. Add or Load must come first: each moves any current
 * record into RecordSet after running the PreValidate hook, then builds ActiveRecord, a dictionary
 * with one FormValue per property keyed by FormProperty.Seq. Setters, getters and activation calls
 * work on ActiveRecord and throw ActiveRecordException while it is null. Save stores the active
 * record, validates stored records, runs one command per record in the caller's transaction, then
 * clears everything through Reset.
 */
using Velrilin.Attachments.Vista.Exceptions;
using PriviNia.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public class Form : IForm
    {
        public Form()
        {
            // RecordSet starts empty and ActiveRecord null, so members that call
            // CheckActiveRecordSet throw until Add or Load runs.
            RecordSet = new List<Dictionary<int, FormValue>>();
            IsValidated = false;
        }

        public String FormName { get; set; }
        public String ViewName { get; set; }
        public String LoadProc { get; set; }
        public String LoadParams { get; set; }
        public String CoColumn { get; set; }
        public FormValidationProcedure LoadProcedure { get; set; }
        /// <summary>
        /// Column metadata for the form; every record dictionary is keyed by each entry's Seq, so
        /// Seq values must be unique or ToDictionary in Add and Load throws.
        /// </summary>
        public FormProperty[] Properties { get; set; }

        /// <summary>
        /// Records already moved out of ActiveRecord by Add, Load or Save; each has the same Seq
        /// keys as ActiveRecord.
        /// </summary>
        private List<Dictionary<int, FormValue>> RecordSet { get; set; }

        /// <summary>
        /// Counts only stored records; the record still held in ActiveRecord is not included.
        /// </summary>
        public int RecordCount
        {
            get
            {
                return RecordSet?.Count ?? 0;
            }
        }

        /// <summary>
        /// The record being edited; null before Add or Load and after Save or Reset.
        /// </summary>
        protected Dictionary<int, FormValue> ActiveRecord { get; set; }
        /// <summary>
        /// Set once a Save has passed or overridden validation; cleared by Reset.
        /// </summary>
        private bool IsValidated { get; set; }

        /// <summary>
        /// The params overloads cast to IEnumerable so they reach the list-based implementations
        /// instead of calling themselves.
        /// </summary>
        public (bool, String) ActivateFormProperties(params string[] propertyNames) => ActivateFormProperties((IEnumerable<string>)propertyNames);

        public (bool, String) ActivateFormProperties(params int[] sequences) => ActivateFormProperties((IEnumerable<int>)sequences);

        public (bool, String) DeactivateFormProperties(params int[] sequences) => DeactivateFormProperties((IEnumerable<int>)sequences);

        public (bool, String) DeactivateFormProperties(params string[] propertyNames) => DeactivateFormProperties((IEnumerable<string>)propertyNames);

        /// <summary>
        /// Matches only properties whose ViewName equals the form's ViewName and silently skips
        /// names not found; for names {"A","X"} where only A exists it returns true and lists A.
        /// Returns false only when nothing matched.
        /// </summary>
        public (bool,String) ActivateFormProperties(IEnumerable<string> propertyNames)
        {
            CheckActiveRecordSet();

            List<String> activePropertyNames = new List<string>();
            foreach (FormProperty prop in Properties.Where(x => x.ViewName == ViewName && propertyNames.Contains(x.ColumnName)))
            {
                ActiveRecord[prop.Seq].IsActive = true;
                activePropertyNames.Add(prop.ColumnName);
            }

            if (!activePropertyNames.Any())
            {
                return (false, "No Form Properties were set to active.");
            }
            else
            {
                return (true, "The following properties were successfully activated " + String.Join(",", activePropertyNames) + ".");
            }
        }
        /// <summary>
        /// Unlike the name overload, sequence lookup does not filter by ViewName; unmatched
        /// sequences are ignored.
        /// </summary>
        public (bool, String) ActivateFormProperties(IEnumerable<Int32> sequences)
        {
            CheckActiveRecordSet();

            List<String> activePropertyNames = new List<string>();
            foreach (FormProperty prop in Properties.Where(x => sequences.Contains(x.Seq)))
            {
                ActiveRecord[prop.Seq].IsActive = true;
                activePropertyNames.Add(prop.ColumnName);
            }

            if (!activePropertyNames.Any())
            {
                return (false, "No Form Properties were set to active.");
            }
            else
            {
                return (true, "The following properties were successfully activated " + String.Join(",", activePropertyNames) + ".");
            }
        }

        /// <summary>
        /// Clears IsActive on matched properties, so GetSaveSqlCommands leaves those non-identity
        /// columns out of the SQL and validation does not count their results.
        /// </summary>
        public (bool, String) DeactivateFormProperties(IEnumerable<Int32> sequences)
        {
            CheckActiveRecordSet();

            List<String> inactivePropertyNames = new List<string>();
            foreach (FormProperty prop in Properties.Where(x => sequences.Contains(x.Seq)))
            {
                ActiveRecord[prop.Seq].IsActive = false;
                inactivePropertyNames.Add(prop.ColumnName);
            }

            if (!inactivePropertyNames.Any())
            {
                return (false, "No Form Properties were set to active.");
            }
            else
            {
                return (true, "The following properties were successfully activated " + String.Join(",", inactivePropertyNames) + ".");
            }
        }

        /// <summary>
        /// Uses the same ViewName filter as the name-based activation; returns false only when no
        /// property matched.
        /// </summary>
        public (bool, String) DeactivateFormProperties(IEnumerable<string> propertyNames)
        {
            CheckActiveRecordSet();

            List<String> inactivePropertyNames = new List<string>();
            foreach (FormProperty prop in Properties.Where(x => x.ViewName == ViewName && propertyNames.Contains(x.ColumnName)))
            {
                ActiveRecord[prop.Seq].IsActive = false;
                inactivePropertyNames.Add(prop.ColumnName);
            }

            if (!inactivePropertyNames.Any())
            {
                return (false, "No Form Properties were set to active.");
            }
            else
            {
                return (true, "The following properties were successfully activated " + String.Join(",", inactivePropertyNames) + ".");
            }
        }

        /// <summary>
        /// Resolves the name within the form's ViewName and delegates to the sequence overload;
        /// SingleOrDefault throws if two properties in the view share the column name.
        /// </summary>
        public (bool, String) SetProperty(String propName, Object value, IDbTransaction transaction)
        {
            CheckActiveRecordSet();

            FormProperty property = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propName);

            if (property == null)
            {
                return (false, propName + " was not found in the form so it will not be written to Viewpoint.");
            }
            else
            {
                return SetProperty(property.Seq, value, transaction);
            }
        }


        /// <summary>
        /// Returns false instead of throwing for an unknown sequence. A FormValue argument is
        /// unwrapped to its inner Value, then FormatProperty converts it, with the transaction
        /// available, before it is stored.
        /// </summary>
        public (bool, String) SetProperty(int sequence, Object value, IDbTransaction transaction)
        {
            CheckActiveRecordSet();

            if (!ActiveRecord.ContainsKey(sequence))
            {
                return (false, $"{sequence} was not found in the form it can not be set on form object.");
            }

            if (value is FormValue formValue)
            {
                value = formValue.Value;
            }

            // ActiveRecord was built from Properties, so a sequence that passed the key check has
            // a matching property here.
            FormProperty prop = Properties.Single(x => x.Seq == sequence);
            Object goodValue = prop.FormatProperty(value, transaction);

            ActiveRecord[sequence].Value = goodValue;

            return (true, $"{sequence} was set Successfully.");
        }

        /// <summary>
        /// Returns the live FormValue held by the active record, so changing it changes the record;
        /// unknown sequences yield null.
        /// </summary>
        public FormValue GetProperty(int sequence)
        {
            CheckActiveRecordSet();

            if (ActiveRecord.ContainsKey(sequence))
            {
                return ActiveRecord[sequence];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when no property of this view has the column name; otherwise the indexer
        /// finds the key, since ActiveRecord holds one for every property.
        /// </summary>
        public FormValue GetProperty(String propName)
        {
            CheckActiveRecordSet();

            int? propSeq = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propName)?.Seq;

            if (!propSeq.HasValue)
            {
                return null;
            }
            else
            {
                return ActiveRecord[propSeq.Value];
            }
        }

        /// <summary>
        /// Sets ShouldValidate false so Validate and ValidateActiveRecord skip this value; unlike
        /// SetProperty, an unknown sequence throws ArgumentException.
        /// </summary>
        public void DisableFormFieldValidation(int propSeq)
        {
            CheckActiveRecordSet();

            if (!ActiveRecord.TryGetValue(propSeq, out FormValue value))
            {
                throw new ArgumentException("Form property not found.", nameof(propSeq));
            }

            value.ShouldValidate = false;
        }

        /// <summary>
        /// Looks the name up across all properties regardless of ViewName, then defers to the
        /// sequence overload, which checks the active record.
        /// </summary>
        public void DisableFormFieldValidation(String propName)
        {
            int? propSeq = Properties.SingleOrDefault(x => x.ColumnName == propName)?.Seq;
            if (!propSeq.HasValue)
            {
                throw new ArgumentException("Form property not found.", nameof(propName));
            }

            DisableFormFieldValidation(propSeq.Value);
        }

        /// <summary>
        /// Hook run on the outgoing ActiveRecord each time Add, Load or Save moves it into
        /// RecordSet; empty here, and virtual so subclasses can override it.
        /// </summary>
        public virtual void PreValidate(IDbTransaction transaction)
        {

        }

        /// <summary>
        /// Ignores ViewName; zero matches throw ArgumentException and more than one make
        /// SingleOrDefault throw.
        /// </summary>
        private FormProperty Property(String propertyName)
        {
            return Properties.SingleOrDefault(s => s.ColumnName == propertyName)
                ?? throw new ArgumentException("Form property not found.", nameof(propertyName));
        }

        /// <summary>
        /// Converts with Convert.ChangeType, so the stored value must be convertible to T; a stored
        /// decimal 5 read as int gives 5.
        /// </summary>
        public T PropValue<T>(String propertyName)
        {
            FormProperty prop = Property(propertyName);

            return (T)Convert.ChangeType(ActiveRecord[prop.Seq].Value, typeof(T));
        }

        /// <summary>
        /// The sequence must exist in the active record, since GetProperty returns null for unknown
        /// ones and this reads its Value directly.
        /// </summary>
        public T PropValue<T>(int sequence)
        {
            return (T)Convert.ChangeType(GetProperty(sequence).Value, typeof(T));
        }

        /// <summary>
        /// company goes into the Seq -1 slot, which SetProperty fills only if some property has Seq
        /// -1; otherwise that call returns false and Add carries on.
        /// </summary>
        public void Add(IDbTransaction transaction, int? company = null)
        {
            // If there is an active record add it to the recordset
            if (ActiveRecord != null)
            {
                PreValidate(transaction);
                RecordSet.Add(ActiveRecord);
            }

            // Sets up new Active Record with all column members
            ActiveRecord = Properties.ToDictionary(y => y.Seq, y => y.GetFormValue(null, false));

            // Set Co used when loading. This is only an explicit property
            SetProperty(-1, company, transaction);

            // A load procedure whose parameter list refers to -1 needs the company, so Add refuses
            // to continue without one.
            if (LoadProc != null && LoadParams.Contains("-1") && !company.HasValue)
            {
                throw new ArgumentNullException("If a form has a load proc you must pass in the company to the Add(tran,company) method so that it can be used in setting up the ActiveRecord on the form. ");
            }

            // Any load procedure runs against the new record; a failing result throws
            // FormLoadException, while a null LoadProcedure yields a null tuple and skips the
            // check.
            var tup = LoadProcedure?.ExecuteValidation(ActiveRecord);
            if (tup.HasValue && !tup.Value.Item1)
            {
                throw new FormLoadException(tup.Value.Item2);
            }
        }

        /// <summary>
        /// Stores any current record, then reads one row by identity value and maps its columns
        /// onto a new ActiveRecord. Unlike Add, the load procedure's result is not checked here.
        /// </summary>
        public (bool, String) Load(long keyId, IDbTransaction transaction)
        {
            // If there is an active record add it to the recordset
            if (ActiveRecord != null)
            {
                PreValidate(transaction);
                RecordSet.Add(ActiveRecord);
                // Cleared here so a failed load leaves the form with no active record instead of
                // one that is also stored in RecordSet.
                ActiveRecord = null;
            }

            SqlCommand cmd = GetSelectSqlCommand(keyId, transaction);

            // Each row becomes a dictionary from column name to value, looked up below by
            // ColumnName.
            var records = cmd.ExecuteReader().GetSqlResultAsDictionary();

            // If no records could be read return a failure
            if (records == null)
            {
                return (false, $"Record could not be loaded using KeyID = {keyId} : {cmd.CommandText}");
            }

            // An identity value is expected to match one row; more than one is reported as a
            // failure without building ActiveRecord.
            if (records.Count() > 1)
            {
                return (false, $"More than 1 record was found using KeyID = {keyId} : {cmd.CommandText}");
            }

            var loadedRecordAsDictionary = records.First();

            // Properties with a matching column take the loaded value and pass their IsIdentity
            // flag; those without a column name or absent from the row get a blank value, as in
            // Add.
            ActiveRecord = Properties.ToDictionary(y => y.Seq, y =>
            {
                return !String.IsNullOrWhiteSpace(y.ColumnName) && loadedRecordAsDictionary.ContainsKey(y.ColumnName)
                            ? y.GetFormValue(loadedRecordAsDictionary[y.ColumnName], y.IsIdentity)
                            : y.GetFormValue(null, false);
            });

            // Load Runs here no need to run it twice so
            LoadProcedure?.ExecuteValidation(ActiveRecord);
            return (true, "Record Load Success!");
        }

        /// <summary>
        /// Returns success, the rows produced by each command's trailing SELECT, and validation
        /// results only when validation stopped the save.
        /// </summary>
        public (bool, IEnumerable<IDictionary<string, object>>, IEnumerable<ValidationResult>) Save(IDbTransaction transaction, bool? overrideValidation = null)
        {
            if (ActiveRecord != null)
            {
                PreValidate(transaction);
                RecordSet.Add(ActiveRecord);
                ActiveRecord = null;
            }
            // With no records, returns a single NO_RECORDS result instead of running any SQL.
            if (!RecordSet.IsAny())
            {
                return (false, null, new List<ValidationResult> { new ValidationResult { ErrorMessage = "There are no Records in the form to save.", ValLevel = ValLevel.NoWarningAllowSave, ValidatedPropertyName = "NO_RECORDS" } });
            }

            // IsValidated only becomes true after a passing or overridden validation. After that,
            // later saves skip Validate until Reset clears it.
            if (!IsValidated)
            {
                var validationResults = Validate();
                // overrideValidation true lets the save continue despite failures; false or null
                // returns the validation results with no rows.
                if (!validationResults.Item1 && overrideValidation != true)
                {
                    return (validationResults.Item1, null, validationResults.Item2);
                }
                IsValidated = true;
            }

            List<IDictionary<string, object>> returns = new List<IDictionary<string, object>>();

            // All commands are built before any runs, one per record, skipping updates that have
            // nothing to set.
            var sqlCommands = GetSaveSqlCommands(transaction);
            foreach (var cmd in sqlCommands)
            {
                var reader = cmd.ExecuteReader();

                var loadedRecordAsDictionary = reader.GetSqlResultAsDictionary();
                if (loadedRecordAsDictionary != null && loadedRecordAsDictionary.IsAny())
                {
                    returns.AddRange(loadedRecordAsDictionary);
                }

                // The reader is closed before the next command because a SqlConnection without
                // MARS allows only one open reader at a time.
                if (!reader.IsClosed)
                {
                    reader.Close();
                }
            }
            // After a successful save the form is emptied, so Add or Load must be called again
            // before editing; if a command throws, this is not reached and the records remain.
            Reset();
            return (true, returns, null);
        }

        /// <summary>
        /// Runs one property's validation procedure against the whole active record; when that
        /// property's value is not set it returns (true, "") without running the procedure.
        /// </summary>
        public (bool, String) ValidateProperty(int sequence)
        {
            (bool, String) results = (true, "");

            FormProperty prop = Properties.SingleOrDefault(x => x.Seq == sequence);

            // This check comes before CheckActiveRecordSet, so an unknown property returns false
            // even when no active record exists.
            if (prop?.ValidationProcedure == null)
            {
                return (false, "Property is not found or does not have validation to trigger.");
            }
            CheckActiveRecordSet();

            if (ActiveRecord[prop.Seq].IsSet)
            {
                (bool, String) tup = prop.ValidationProcedure.ExecuteValidation(ActiveRecord);
                if (results.Item1)
                {
                    results.Item1 = tup.Item1;
                }
                if (!tup.Item1)
                {
                    results.Item2 = tup.Item2;
                }
            }

            return results;
        }

        /// <summary>
        /// Restricts the name to the form's ViewName; the sequence overload repeats the existence
        /// check.
        /// </summary>
        public (bool, String) ValidateProperty(string propertyName)
        {
            FormProperty prop = Properties.SingleOrDefault(x => x.ViewName == ViewName && x.ColumnName == propertyName);

            if (prop?.ValidationProcedure == null)
            {
                return (false, "Property is not found or does not have validation to trigger.");
            }

            return ValidateProperty(prop.Seq);
        }

        /// <summary>
        /// Validates the current record being added or modified.
        /// Ignores Calls to validate Records earlier in the stack.
        /// </summary>
        public (bool, IEnumerable<ValidationResult>) ValidateActiveRecord()
        {
            (bool, List<ValidationResult>) results = (true, new List<ValidationResult>());

            if (ActiveRecord == null)
            {
                results.Item1 = false;
                results.Item2.Add(new ValidationResult { ErrorMessage = "Active Record Not Constructed. Call Add or Load to create Active Record." });
                return results;
            }
            // Procedures run in Seq order and receive the whole record, so a procedure can read
            // other fields.
            foreach (var prop in Properties.Where(x => x.ValidationProcedure != null)
                .OrderBy(x => x.Seq).ToArray())
            {
                FormValue value = ActiveRecord[prop.Seq];
                // Only values that were set, still allow validation and are not null are checked.
                if (value.IsSet && value.ShouldValidate && value.Value != null)
                {
                    (bool, String) tup = prop.ValidationProcedure.ExecuteValidation(ActiveRecord);
                    // An inactive value still runs its procedure, but its result is not counted.
                    if (value.IsActive)
                    {
                        // The flag latches: once a procedure fails it stays false, so results
                        // true, false, true give false with one ValidationResult.
                        if (results.Item1)
                        {
                            results.Item1 = tup.Item1;
                        }

                        if (!tup.Item1)
                        {
                            results.Item2.Add(new ValidationResult
                            {
                                ErrorMessage = tup.Item2,
                                ValidatedPropertyName = prop.ColumnName ?? prop.Description,
                                ValLevel = prop.ValLevel,
                            });
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Same rules as ValidateActiveRecord, applied to every stored record instead of the active
        /// one; Save moves the active record into RecordSet before calling this.
        /// </summary>
        private (bool, List<ValidationResult>) Validate()
        {
            (bool, List<ValidationResult>) results = (true, new List<ValidationResult>());
            FormProperty[] validatableProperties = Properties.Where(x => x.ValidationProcedure != null).OrderBy(x => x.Seq).ToArray();
            foreach (var record in RecordSet)
            {
                foreach (var prop in validatableProperties)
                {
                    var value = record[prop.Seq];
                    if (value.IsSet && value.ShouldValidate && value.Value != null)
                    {
                        (bool, String) tup = prop.ValidationProcedure.ExecuteValidation(record);
                        if (value.IsActive) 
                        {
                            if (results.Item1)
                            {
                                results.Item1 = tup.Item1;
                            }

                            if (!tup.Item1)
                            {
                                results.Item2.Add(new ValidationResult
                                {
                                    ErrorMessage = tup.Item2,
                                    ValidatedPropertyName = prop.ColumnName ?? prop.Description,
                                    ValLevel = prop.ValLevel,
                                });
                            }
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Discards the active record, the stored records and the validation flag; no SQL runs.
        /// </summary>
        public void Reset()
        {
            ActiveRecord = null;
            RecordSet = new List<Dictionary<int, FormValue>>();
            IsValidated = false;
        }

        /// <summary>
        /// Properties must contain exactly one identity property, or Single throws. The key is
        /// passed as a typed parameter, and the command uses the transaction's connection with a
        /// 120-second timeout.
        /// </summary>
        private SqlCommand GetSelectSqlCommand(long identityPropValue, IDbTransaction transaction)
        {
            FormProperty identityColumn = Properties.Single(x => x.IsIdentity);
            SqlCommand cmd = new SqlCommand(GetSelectStatement(identityColumn), transaction.Connection as SqlConnection, transaction as SqlTransaction)
            {
                CommandType = CommandType.Text,
                CommandTimeout = 120,
                Parameters = {
                    { identityColumn.ParameterName, identityColumn.GetSqlDbTypeFromFormProperty()},
                }
            };

            cmd.Parameters[identityColumn.ParameterName].Value = identityPropValue;

            return cmd;
        }

        private IEnumerable<SqlCommand> GetSaveSqlCommands(IDbTransaction transaction)
        {
            List<SqlCommand> returnCommands = new List<SqlCommand>();
            foreach (var record in RecordSet)
            {
                // && binds tighter than ||, so a column is included when it belongs to this view,
                // has a column name, is set and is active, or when it is the identity and is set,
                // whatever its view or IsActive.
                List<FormProperty> includedColumns = Properties.Where(x => x.ViewName == ViewName && !String.IsNullOrWhiteSpace(x.ColumnName) && record[x.Seq].IsSet && record[x.Seq].IsActive || x.IsIdentity && record[x.Seq].IsSet)
                                                               .Select(x => x).ToList();

                // A set identity value means the row exists and is updated; otherwise it is
                // inserted.
                bool isUpdate = includedColumns.Any(x => x.IsIdentity);

                // An update holding only the identity has no column to SET, so that record yields
                // no command; a loaded record with no other set, active values is skipped.
                if (isUpdate && includedColumns.Count() < 2)
                {
                    continue;
                }


                SqlCommand cmd = new SqlCommand((isUpdate ? GetUpdateStatement(includedColumns) : GetInsertStatement(includedColumns)), transaction.Connection as SqlConnection, transaction as SqlTransaction)
                {
                    CommandType = CommandType.Text,
                    CommandTimeout = 120,
                };

                foreach (FormProperty include in includedColumns)
                {
                    cmd.Parameters.Add(include.ParameterName, include.GetSqlDbTypeFromFormProperty());
                    // Null values are sent as DBNull.Value, because a parameter whose Value is
                    // null counts as not supplied.
                    cmd.Parameters[include.ParameterName].Value = record[include.Seq].Value ?? DBNull.Value;
                }

                if (!isUpdate)
                {
                    // The insert's trailing SELECT refers to every natural-key parameter, so key
                    // parts absent from the insert are declared here with DBNull.Value.
                    foreach (FormProperty keyPart in Properties.Where(x => x.IsNaturalKeyPart && !includedColumns.Contains(x)))
                    {
                        cmd.Parameters.Add(keyPart.ParameterName, keyPart.GetSqlDbTypeFromFormProperty());
                        cmd.Parameters[keyPart.ParameterName].Value = DBNull.Value;
                    }
                }

                returnCommands.Add(cmd);
            }

            return returnCommands;
        }

        /// <summary>
        /// Shared guard: throws ActiveRecordException when no record has been built by Add or Load
        /// since construction, Save or Reset.
        /// </summary>
        private void CheckActiveRecordSet()
        {
            if (ActiveRecord == null)
            {
                throw new ActiveRecordException("Active record not yet constructed please use Add() or Load() first set up Active Record to work with.");
            }
        }

        /// <summary>
        /// Builds the INSERT for includedColumns. With an identity property, OUTPUT INSERTED
        /// captures the new key in a table variable so the following SELECT returns the inserted
        /// row; without one, rows are selected by natural-key parts; with neither, no SELECT is
        /// added.
        /// </summary>
        private String GetInsertStatement(IEnumerable<FormProperty> includedColumns)
        {

            FormProperty identityColumn = Properties.SingleOrDefault(x => x.IsIdentity);

            IEnumerable<FormProperty> naturalKeyParts = Properties.Where(x => x.IsNaturalKeyPart);

            StringBuilder insert = new StringBuilder(identityColumn == null ? "" : " DECLARE @IdentityTable table(" + identityColumn.ColumnName + " bigint); ");

            insert.Append($" INSERT INTO {ViewName} ");

            insert.Append("(");
            insert.Append(String.Join(", ", includedColumns.Select(x => x.ColumnName)));
            insert.Append(")");

            if (identityColumn != null)
            {
                insert.Append(" OUTPUT INSERTED." + identityColumn.ColumnName + " INTO @IdentityTable");
            }

            insert.Append(" VALUES ");
            insert.Append("(");
            insert.Append(String.Join(", ", includedColumns.Select(x => x.ParameterName)));
            insert.Append(");");

            if (identityColumn != null)
            {
                // Selects the new row by the captured identity value; an OR branch is added when
                // natural-key parts exist.
                insert.Append($" SELECT * FROM {ViewName} WHERE ({identityColumn.ColumnName} = (SELECT {identityColumn.ColumnName} FROM @IdentityTable))");

                // Natural-key parts left out of includedColumns are sent as DBNull, so their
                // comparison matches no row.
                if (naturalKeyParts.IsAny())
                {
                    insert.Append(" OR (");
                    insert.Append(String.Join(" AND ", naturalKeyParts.Select(x => x.SetColumnEqualToParameter())));
                    insert.Append(");");
                }
                insert.Append(";");
            }
            else if (naturalKeyParts.IsAny())
            {
                insert.Append($" SELECT * FROM {ViewName} WHERE ");
                insert.Append(String.Join(" AND ", naturalKeyParts.Select(x => x.SetColumnEqualToParameter())));
                insert.Append(";");
            }

            return insert.ToString();
        }

        /// <summary>
        /// The identity column forms the WHERE clause and every other included column becomes a SET
        /// assignment, so the identity plus two columns gives two assignments; the trailing SELECT
        /// returns the updated row.
        /// </summary>
        private String GetUpdateStatement(IEnumerable<FormProperty> includedColumns)
        {
            FormProperty identityColumn = includedColumns.Single(x => x.IsIdentity);

            StringBuilder update = new StringBuilder($"UPDATE {ViewName} ");

            update.Append(" SET ");
            update.Append(String.Join(", ", includedColumns.Where(x => !x.IsIdentity).Select(x => x.SetColumnEqualToParameter())));

            update.Append(" WHERE  ");
            update.Append(identityColumn.SetColumnEqualToParameter());

            update.Append($" SELECT * FROM {ViewName} WHERE  ");
            update.Append(identityColumn.SetColumnEqualToParameter());

            return update.ToString();
        }

        /// <summary>
        /// Used by Load; selects every column of ViewName for the row whose identity matches the
        /// parameter.
        /// </summary>
        private String GetSelectStatement(FormProperty identityColumn)
        {
            StringBuilder select = new StringBuilder($" SELECT * FROM {ViewName} WHERE  ");

            select.Append(identityColumn.SetColumnEqualToParameter());

            return select.ToString();
        }
    }
}
