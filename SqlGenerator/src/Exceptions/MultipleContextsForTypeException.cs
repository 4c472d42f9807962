/*
 * Internal exception that only forwards a caller-supplied message to the base Exception.
 */
using System;

namespace SqlGenerator.Exceptions
{
    internal class MultipleContextsForTypeException : Exception
    {
        public MultipleContextsForTypeException(string s) : base(s)
        {

        }
    }
}
