/*
 * With no access modifier this class is internal; it only forwards a caller-supplied message.
 */
using System;

namespace SqlGenerator.Exceptions
{
    class NoContextForTypeException : Exception
    {
        public NoContextForTypeException(string s) : base(s)
        {
        }
    }
}
