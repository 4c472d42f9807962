/*
 * Exception whose only constructor supplies a fixed message saying no change compare fields were
 * defined.
 */
using System;

namespace SqlGenerator.Exceptions
{
    public class NoChangeCompareFieldsException : Exception
    {
        public NoChangeCompareFieldsException() : base("No change compare fields were defined for this mapper.")
        {

        }
    }
}
