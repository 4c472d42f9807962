/*
 * Base class for FluentValidation validators whose rules need database lookups and column
 * metadata. Subclasses write rules that call SageDataValidator. The ValidateAsync overload gives
 * that helper a connection for the length of one run and then takes it back. FieldDoesNotExist
 * builds "does not exist" messages using the schema name of a field, or its renamed form.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.DataApi;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.Validations
{
    public abstract class SageValidator<TModel> : AbstractValidator<TModel>
    {
        protected ISageDataValidator SageDataValidator { get; }
        protected Dictionary<string, SageColumn> SageColumns { get; set; }
        public void SetColumns(Dictionary<string, SageColumn> sageColumns)
        {
            SageColumns = sageColumns;
        }

        protected SageValidator(ISageDataValidator sageDataValidator)
        {
            SageDataValidator = sageDataValidator;
        }

        /// <summary>
        /// Sets the connection before validation and clears it afterwards, so the shared data
        /// validator holds no connection between runs.
        /// </summary>
        public async Task<FluentValidation.Results.ValidationResult> ValidateAsync(TModel input, IDbConnection connection, CancellationToken cancellationToken)
        {
            SageDataValidator.SetConnection(connection);
            var validationResult = await ValidateAsync(input, cancellationToken);
            SageDataValidator.SetConnection(null);
            return validationResult;
        }

        protected string FieldDoesNotExist(string field)
        {
            var fieldName = field;
            // SetColumns must be called before this method runs. Example: a renamed column with
            // SchemaName "X" gives "The specified _renamed_X does not exist". A field not in the
            // map is named as it was given.
            if (SageColumns.TryGetValue(field, out var sageColumn))
            {
                fieldName = sageColumn.IsRenamed ? $"_renamed_{sageColumn.SchemaName}" : sageColumn.SchemaName;
            }
            return $"The specified {fieldName} does not exist";
        }
    }
}
