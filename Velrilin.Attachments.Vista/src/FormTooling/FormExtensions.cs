/*
 * Extension helpers for forms loaded by FormFactory. They turn validation results or exceptions
 * into error-response objects and map a property's SQL type name to SqlDbType. They also set and
 * activate form properties from single values or from the top-level properties of a JSON token,
 * and fill defaults only when a property is unset. DoNotValidateProperties switches off validation
 * for chosen properties and, by recursion, for every property whose ValParams refer to them by
 * sequence. It shares one disableProps list across the recursion.
 */
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public static class FormExtensions
    {
        /// <summary>
        /// Each validation result becomes one DetailedError whose Source holds just that property
        /// name. A null message is replaced by the fixed fallback text, so every error carries
        /// text.
        /// </summary>
        public static Velrilin.Attachments.JsonUtilities.ActionModels.ActionErrorResponse ConvertToDefaultActionErrorResponse(this IEnumerable<ValidationResult> validationResults)
        {
            return new Velrilin.Attachments.JsonUtilities.ActionModels.ActionErrorResponse()
            {
                Code = Velrilin.Attachments.JsonUtilities.ActionModels.ActionErrorResponseCode.BadRequest,
                Errors = validationResults.Select(x => new Velrilin.Attachments.JsonUtilities.ActionModels.DetailedError() 
                {
                    Source = new List<string>() { x.ValidatedPropertyName },
                    Text = x.ErrorMessage ?? "Vista did not provide an error message."
                }).ToList()
            };
        }

        [Obsolete("Use ConvertToDefaultActionErrorResponse")]
        public static ActionErrorResponseV1 ConvertToActionErrorResponse(this IEnumerable<ValidationResult> validationResults)
        {
            return new ActionErrorResponseV1()
            {
                Code = "Bad Request",
                Errors = validationResults.Select(x => new ActionError()
                {
                    Source = new List<string>() { x.ValidatedPropertyName },
                    Text = x.ErrorMessage ?? "Vista did not provide an error message."
                }).ToList()
            };
        }

        /// <summary>
        /// The exception's Message is embedded in the single error text under the code "Unexpected
        /// Error". Inner exceptions are not included.
        /// </summary>
        public static ActionErrorResponseV1 ConvertToActionErrorResponse(this Exception ex)
        {
            return new ActionErrorResponseV1()
            {
                Code = "Unexpected Error",
                Errors = { new ActionError { Text = $"An unexpected error was encountered when handling this action: {ex.Message}"} }
            };
        }
        
        /// <summary>
        /// Use <see cref="ConvertToActionErrorResponse(IEnumerable{ValidationResult})"/> instead, as it follows the new standard action error output.
        /// </summary>
        [Obsolete("You should be using ConvertToActionErrorResponse instead, as it follows the new standard action error output.")]
        public static object ConvertValidationResultsToOutput(this IEnumerable<ValidationResult> validationResults)
        {
            return new
            {
                Errors = validationResults.Select(x => new
                {
                    x.ValidatedPropertyName,
                    x.ErrorMessage
                })
            };
        }

        public static SqlDbType GetSqlDbTypeFromFormProperty(this FormProperty formProperty)
        {
            // The parse ignores case, so "int" or "decimal" map to SqlDbType.Int or
            // SqlDbType.Decimal. A name with no matching enum member makes Enum.Parse throw.
            return (SqlDbType)Enum.Parse(typeof(SqlDbType), formProperty.SqlDataType, true);
        }

        public static void SetAllFormPropertiesToActive(this Form form)
        {
            // Only properties whose ViewName equals the form's are activated. A company property
            // that LoadForm creates has no ViewName set, so it is left out unless the form's
            // ViewName is also null.
            form.ActivateFormProperties(form.Properties.Where(x => x.ViewName == form.ViewName).Select(x => x.ColumnName));
        }

        public static void SetFormPropertiesFromJToken(this IForm form, JToken token, IDbTransaction transaction)
        {
            if (token != null && token.IsAny())
            {
                // Only the token's direct JProperty children are set. Nested objects are passed
                // whole as the value of their parent name.
                foreach (var tokenProp in token.Where(x => x is JProperty).Cast<JProperty>())
                {
                    form.SetProperty(tokenProp.Name, tokenProp.Value, transaction);
                }
            }
        }

        public static (bool isValid, string errorMessage) SetFormPropertyAndActivate(this IForm form, string name, object value, IDbTransaction transaction)
        {
            form.SetProperty(name, value, transaction);
            // The value is set before activation, so the validation run by ActivateFormProperties
            // sees it; its (isValid, errorMessage) result is returned to the caller.
            return form.ActivateFormProperties(new[] { name });
        }

        public static (bool isValid, string errorMessage) SetFormPropertyAndActivate(this Form form, int sequence, object value, IDbTransaction transaction)
        {
            form.SetProperty(sequence, value, transaction);
            return form.ActivateFormProperties(new[] { sequence });
        }

        public static void SetFormPropertiesAndActivateFromJToken(this IForm form, JToken token, IDbTransaction transaction)
        {
            if (token != null && token.IsAny())
            {
                // The list is materialised so the same properties are enumerated twice: once to
                // activate and once to set. Unlike SetFormPropertyAndActivate, here every name is
                // activated before any value is set, and the activation result is discarded.
                var properties = token.OfType<JProperty>().ToList();
                form.ActivateFormProperties(properties.Select(x => x.Name));
                foreach (var tokenProp in properties)
                {
                    form.SetProperty(tokenProp.Name, tokenProp.Value, transaction);
                }
            }
        }

        public static void ApplyDefaultValueIfNotSet(this IForm form, string propName, object value, IDbTransaction transaction)
        {
            // Wraps the value in a lambda so both overloads share the Func-based check.
            form.ApplyDefaultValueIfNotSet(propName, () => value, transaction);
        }

        public static void ApplyDefaultValueIfNotSet(this IForm form, string propName, Func<object> valueFunc, IDbTransaction transaction)
        {
            // A missing property (null) also counts as unset, so the default is applied. valueFunc
            // runs only in that case, so a costly default is computed just when needed.
            if (form.GetProperty(propName)?.IsSet != true)
            {
                form.SetFormPropertyAndActivate(propName, valueFunc(), transaction);
            }
        }

        public static void ApplyDefaultValueIfNotSet(this Form form, int sequence, object value, IDbTransaction transaction)
        {
            if (form.GetProperty(sequence)?.IsSet != true)
            {
                form.SetFormPropertyAndActivate(sequence, value, transaction);
            }
        }

        /// <summary>
        /// disableProps works both as output and as a visited set. A name already in it is skipped,
        /// which stops endless recursion when two properties refer to each other's sequence.
        /// Example: if property B's ValParams reference A's Seq and A is passed in, B is also
        /// disabled.
        /// </summary>
        public static void DoNotValidateProperties(this IForm form, IEnumerable<string> inputProperties, List<string> disableProps)
        {
            foreach (var inputPropName in inputProperties)
            {
                if(disableProps.Contains(inputPropName))
                {
                    continue;
                }

                if(form.GetProperty(inputPropName) != null)
                {
                    form.GetProperty(inputPropName).ShouldValidate = false;
                    disableProps.Add(inputPropName);
                }

                // A name with no matching column is skipped, in line with the GetProperty
                // null check above.
                var inputProp = form.Properties.FirstOrDefault(prop => prop.ColumnName == inputPropName);
                if (inputProp == null)
                {
                    continue;
                }
                var inputPropSeq = inputProp.Seq;
                // Finds the other properties whose validation procedures take this property's
                // sequence as a parameter, so they are disabled as well.
                var inputPropWithSeqInsideValParams = form.GetPropertiesWithSequenceInsideValParams(inputPropSeq);
                if(inputPropWithSeqInsideValParams.Any())
                {
                    form.DoNotValidateProperties(inputPropWithSeqInsideValParams, disableProps);
                }
            }
        }

        private static IEnumerable<string> GetPropertiesWithSequenceInsideValParams(this IForm form, int sequence)
        {
            var validParamPropNames = new List<string>();

            foreach (var prop in form.Properties)
            {
                if(prop.ValParams != null)
                {
                    var valParamSequences = ValidationProcedure.ParseSequence(prop.ValParams).ToList();
                    // A parsed entry matches only if it is a positive integer equal to the
                    // sequence. For example, with ValParams "3,5" and sequence 5 there is a match.
                    // Zero and negative sequences, such as the company property's -1, never match.
                    var containsInputPropSeq = valParamSequences.Any(seq => int.TryParse(seq?.ToString(), out int propSeq) && propSeq == sequence && propSeq > 0);

                    // A property is not listed as depending on itself, so the recursion does not
                    // revisit the name being processed.
                    if (containsInputPropSeq && prop.Seq != sequence)
                    {
                        validParamPropNames.Add(prop.ColumnName);
                    }
                }
            }

            return validParamPropNames;
        }
    }
}
