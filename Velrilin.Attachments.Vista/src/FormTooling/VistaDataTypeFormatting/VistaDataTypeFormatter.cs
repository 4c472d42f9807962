using Dapper;
using PriviNia.Core.Extensions;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.FormTooling.VistaDataTypeFormatting
{
    public static class VistaDataTypeFormatter
    {
        /// <summary>
        /// Blank input returns an empty string without calling the database.
        /// </summary>
        public static string FormatTextAsInputType(string input, InputType inputType, string inputMask, int? maxLength, string columnName, string dataType, IDbTransaction transaction)
        {
            string returnValue = string.Empty;
            if (string.IsNullOrWhiteSpace(input))
            {
                return returnValue;
            }

            switch (inputType)
            {
                // Note that a inputType of MultiPart may be represented as a valmask of RN, this conditional makes those edge cases pass through to
                // the correct formatting case.
                case InputType.Text when inputMask?.Contains("RN") == true:
                case InputType.MultiPart:
                    returnValue = FormatMultiPart(input, inputMask, transaction);
                    break;
                case InputType.Text:
                    returnValue = FormatText(input, maxLength.GetValueOrDefault(), inputMask);
                    break;
                default:
                    returnValue = input;
                    break;
            }
            // If a formatting procedure produces an empty output, the formatting procedure has encountered a non recognized inputMask
            // Consequently, do not attempt to save the data.
            if (!string.IsNullOrEmpty(input) && string.IsNullOrEmpty(returnValue))
            {
                throw new VistaDataFormattingException($"An error occurred when attempting to format input : {input}, for column {columnName} of datatype {dataType}. The {inputType.ToString()} format applied {inputMask} is not a valid format.");
            }
            return returnValue;
        }

        public static string FormatMultiPart(string value, string inputMask, IDbTransaction transaction)
        {
            var parameters = new DynamicParameters();
            parameters.Add("@instring", value);
            parameters.Add("@informat", inputMask);
            // The output is capped at 50 characters and its trailing padding is trimmed after the
            // call.
            parameters.Add("@outstring", direction: System.Data.ParameterDirection.Output, size: 50);

            transaction.Connection.Execute("bspHQFormatMultiPart", parameters, transaction, commandType: System.Data.CommandType.StoredProcedure);

            return parameters.Get<string>("@outstring").TrimEnd();
        }

        public static string FormatText(string value, int maxLength, string mask = "")
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            // With no mask, a zero max length falls through and leaves the text untruncated.
            if (string.IsNullOrWhiteSpace(mask) && maxLength != 0)
            {
                return value.Truncate(maxLength);
            }

            // The first mask character selects justification; an unknown letter, or a max length
            // of 0 or less, applies casing only.
            switch (mask?.StringJustification())
            {
                case "L":
                    // left justified, new data truncated to max character length of column
                    if (maxLength > 0)
                    {
                        return value.Truncate(maxLength).ApplyCasing(mask);
                    }
                    break;

                case "R":
                    // right justified, into a space whihc is at least the length of the string, and truncated is the string is longer than the column
                    if (maxLength > 0)
                    {
                        return value.PadLeftOrTruncate(mask, maxLength).ApplyCasing(mask);
                    }
                    break;

                case "F":
                    // filled to max length of the DB column
                    if (maxLength > 0)
                    {
                        return value.PadRight(maxLength).Truncate(maxLength).ApplyCasing(mask);
                    }
                    break;
            }

            // else no justification, send the string as is
            return value.ApplyCasing(mask);
        }

        private static string PadLeftOrTruncate(this string formattedString, string mask, int maxlength)
        {
            // The second mask character is the pad character, for example "R0" pads with zeros;
            // char.Parse throws if it is not exactly one character.
            string delimiter = mask.Length < 2 ? " " : mask.Substring(1, 1);
            if (formattedString.Length <= maxlength)
            {
                return formattedString.PadLeft(maxlength, char.Parse(delimiter) );
            }
            else
            {
                return formattedString.Truncate(maxlength);
            }
        }

        private static string StringJustification(this string mask)
        {
            string justification = mask.FirstOrDefault().ToString();
            if (!string.IsNullOrWhiteSpace(justification))
            {
                return justification;
            }
            // A mask starting with whitespace counts as left justified.
            return "L";
        }

        private static string ApplyCasing(this string formattedString, string mask)
        {
            if (string.IsNullOrWhiteSpace(mask))
            {
                return formattedString;
            }
            // UCASE is checked before LCASE, so a mask containing both upper-cases the text.
            if (mask.Contains("UCASE"))
            {
                return formattedString.ToUpper();
            }
            if (mask.Contains("LCASE"))
            {
                return formattedString.ToLower();
            }

            return formattedString;
        }
    }
}
