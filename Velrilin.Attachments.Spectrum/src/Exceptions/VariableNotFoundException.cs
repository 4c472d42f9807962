/*
 * Exception for a named variable that is missing for a company code; its message names both.
 */
using System;

namespace Velrilin.Attachments.Spectrum.Exceptions
{
    public class VariableNotFoundException : Exception
    {
        public VariableNotFoundException(string companyCode, string variableName)
            : base($"Variable name: {variableName} is missing for company code: {companyCode}.")
        {

        }
    }
}
