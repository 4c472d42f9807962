/*
 * Exception type for input that cannot be formatted to a column's mask. The formatter raises it
 * when formatting returns empty output for non-empty input.
 */
using System;

namespace Velrilin.Attachments.Vista.FormTooling.VistaDataTypeFormatting
{
    public class VistaDataFormattingException : Exception
    {
        protected VistaDataFormattingException()
        {
        }

        public VistaDataFormattingException(string message) : base(message)
        {
        }

        public VistaDataFormattingException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
