/*
 * Turns a raw input value into the form a property expects. Null and JSON null give null, a
 * property with a parsable InputType is formatted from the value's text by VistaDataTypeFormatter,
 * and other values pass through.
 */
using Velrilin.Attachments.Vista.FormTooling.VistaDataTypeFormatting;
using Newtonsoft.Json.Linq;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.FormToolingV2.Formatting
{
    public static class FormPropertyExtensions
    {
        public static object FormatProperty(this FormProperty formProperty, object value, IDbTransaction transaction)
        {
            // A JToken whose type is Null is treated the same as a null value.
            if (value == null || (value is JToken && ((JToken)value).Type == JTokenType.Null))
            {
                return null;
            }
            InputType inputType;
            // InputType is an int?, so its text is numeric and Enum.TryParse accepts any integer;
            // a null InputType fails to parse.
            if (Enum.TryParse(formProperty.InputType?.ToString(), out inputType))
            {
                return VistaDataTypeFormatter.FormatTextAsInputType(value?.ToString(), inputType, formProperty.InputMask, formProperty.InputLength, formProperty.ColumnName, formProperty.SqlDataType, transaction);
            }

            return value;            
        }
    }
}
