/*
 * Turns a raw form value into the stored form required by a form property's Vista input type, and
 * passes other values through unchanged.
 */
using System;
using System.Data;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling.VistaDataTypeFormatting;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public static class FormPropertyExtensions
    {
        public static object FormatProperty(this IFormProperty formProperty, object value, IDbTransaction transaction)
        {
            // Both a CLR null and a JSON null token become null, so the formatter never receives
            // the literal text of a JSON null.
            if (value == null || value is JToken && ((JToken)value).Type == JTokenType.Null)
            {
                return null;
            }

            // A null InputType gives a null string, so TryParse fails and the raw value is
            // returned. The default Enum.TryParse also accepts numeric strings, even ones that
            // match no named member.
            if (Enum.TryParse(formProperty.InputType?.ToString(), out VistaDataTypeFormatting.InputType inputType))
            {
                return VistaDataTypeFormatter.FormatTextAsInputType(
                    value?.ToString(),
                    inputType,
                    formProperty.InputMask,
                    formProperty.InputLength,
                    formProperty.ColumnName,
                    formProperty.SqlDataType,
                    transaction);
            }

            // just in-case something weird is happening just return the value stored.
            return value;
        }
    }
}
