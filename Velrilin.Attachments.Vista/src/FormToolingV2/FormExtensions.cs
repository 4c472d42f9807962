/*
 * Extension helpers for forms. They map a property's SQL type name to SqlDbType and copy values
 * from a single value or a JSON object into properties through SetProperty, marking them active
 * through ActivateFormProperties. They also apply defaults only where a property is not yet set
 * and turn validation results into a BadRequest error response. The last helper switches off
 * validation for named properties and, recursively, for every property whose ValParams refer to
 * their sequence, using one caller-owned list as both result and visited set.
 */
using Velrilin.Attachments.JsonUtilities.ActionModels;
using System;
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;
using System.Linq;
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.FormToolingV2
{
    public static class FormExtensions
    {
        public static SqlDbType GetSqlDbTypeFromFormProperty(this FormProperty formProperty)
        {
            // Parsing ignores case, so "int" gives SqlDbType.Int and "decimal" gives
            // SqlDbType.Decimal; a null or unknown type name makes Enum.Parse throw.
            return (SqlDbType)Enum.Parse(typeof(SqlDbType), formProperty.SqlDataType, true);
        }

        public static void SetAllFormPropertiesToActive(this Form form)
        {
            // Only properties on the form's own view are activated, by column name; properties
            // carrying another ViewName are left as they were.
            form.ActivateFormProperties(form.Properties.Where(x => x.ViewName == form.ViewName).Select(x => x.ColumnName));
        }

        public static void SetFormPropertiesFromJToken(this IForm form, JToken token, IDbTransaction transaction)
        {
            if (token.IsAny())
            {
                // Only JProperty children are taken, so the token is expected to be a JSON object;
                // each member is set under its own name, in document order.
                foreach (JProperty property in token.Where(x => x is JProperty))
                {
                    form.SetProperty(property.Name, property.Value, transaction);
                }
            }
        }

        public static (bool, string) SetFormPropertyAndActivate(this IForm form, string name, object value, IDbTransaction transaction)
        {
            form.SetProperty(name, value, transaction);

            return form.ActivateFormProperties(new[] { name });
        }

        public static (bool, string) SetFormPropertyAndActivate(this Form form, int sequence, object value, IDbTransaction transaction)
        {
            form.SetProperty(sequence, value, transaction);

            return form.ActivateFormProperties(new[] { sequence });
        }

        public static void SetFormPropertiesAndActivateFromJToken(this IForm form, JToken token, IDbTransaction transaction)
        {
            if (token.IsAny())
            {
                List<JProperty> properties = token.OfType<JProperty>().ToList();
                form.ActivateFormProperties(properties.Select(x => x.Name));

                // All member names were activated above; values are then set in layout order, grid
                // column first and sequence second, not in JSON order, and members matching no
                // property column are never set here.
                foreach (FormProperty m in form.Properties.OrderBy(c => c.GridCol).ThenBy(c => c.Seq))
                {
                    JProperty property = properties.FirstOrDefault(p => p.Name == m.ColumnName);
                    if (property != null)
                    {
                        form.SetProperty(m.ColumnName, property.Value, transaction);
                    }
                }
            }
        }

        public static void ApplyDefaultValueIfNotSet(this IForm form, string propName, object value, IDbTransaction transaction)
        {
            ApplyDefaultValueIfNotSet(form, propName, () => value, transaction);
        }

        public static void ApplyDefaultValueIfNotSet(this IForm form, string propName, Func<object> value, IDbTransaction transaction)
        {
            // A missing property counts as not set because the null-conditional yields null, which
            // is not true; the value factory runs only on this path, so a costly default is never
            // computed for a property that already holds a value.
            if (form.GetProperty(propName)?.IsSet != true)
            {
                SetFormPropertyAndActivate(form, propName, value.Invoke(), transaction);
            }
        }

        public static void ApplyDefaultValueIfNotSet(this Form form, int sequence, object value, IDbTransaction transaction)
        {
            if (form.GetProperty(sequence)?.IsSet != true)
            {
                SetFormPropertyAndActivate(form, sequence, value, transaction);
            }
        }

        /// <summary>
        /// Each result becomes one DetailedError whose Source holds just the validated property
        /// name; a null message is replaced by a fixed text.
        /// </summary>
        public static ActionErrorResponse ConvertToDefaultActionErrorResponse(this IEnumerable<ValidationResult> validationResults)
        {
            return new ActionErrorResponse
            {
                Code = ActionErrorResponseCode.BadRequest,
                Errors = validationResults.Select(x => new DetailedError
                {
                    Source = new List<string> { x.ValidatedPropertyName },
                    Text = x.ErrorMessage ?? "Vista did not provide an error message." 
                }).ToList()
            }; 
        }

        /// <summary>
        /// disableProps is read and extended in place: a name already in it is skipped, which ends
        /// the recursion when ValParams references form a cycle.
        /// </summary>
        public static void DoNotValidateProperties(this IForm form, IEnumerable<string> inputProperties, List<string> disableProps)
        {
            foreach (string inputPropName in inputProperties)
            {
                if (!disableProps.Contains(inputPropName))
                {
                    if (form.GetProperty(inputPropName) != null)
                    {
                        form.GetProperty(inputPropName).ShouldValidate = false;
                        disableProps.Add(inputPropName);
                    }

                    // A name that no property carries as its column name is skipped, in line
                    // with the GetProperty null check above.
                    int? seq = form.Properties.FirstOrDefault(prop => prop.ColumnName == inputPropName)?.Seq;
                    if (seq == null)
                    {
                        continue;
                    }
                    // Example: if property A has Seq 5 and property B has ValParams "5,'x'",
                    // disabling A also disables B, then whatever references B's sequence.
                    var paramsInsideValParams = GetPropertiesWithSequenceInsideValParams(form, seq.Value);
                    if (paramsInsideValParams.Any())
                    {
                        DoNotValidateProperties(form, paramsInsideValParams, disableProps);
                    }
                }
            }
        }

        private static IEnumerable<string> GetPropertiesWithSequenceInsideValParams(this IForm form, int sequence)
        {
            List<string> PropertiesWithSequenceInsideValParams = new List<string>();
            foreach (FormProperty prop in form.Properties)
            {
                if (prop.ValParams != null)
                {
                    // Only positive integers equal to the requested sequence match, so output
                    // entries below -1 and the company entry -1 never do, and a property is never
                    // linked to itself; a quoted literal such as '5' is trimmed by ParseSequence
                    // to the string "5" and matches too.
                    if (ValidationProcedure.ParseSequence(prop.ValParams).ToList().Any(seq => int.TryParse(seq?.ToString(), out int n) && n == sequence && n > 0) && prop.Seq != sequence)
                    {
                        PropertiesWithSequenceInsideValParams.Add(prop.ColumnName);
                    }
                }
            }

            return PropertiesWithSequenceInsideValParams;
        }
    }
}
