/*
 * Public exception with a parameterless form and a form that forwards a message to the base
 * Exception.
 */
using System;

namespace SqlGenerator.Exceptions
{
    public class NoBusinessKeysDefinedException : Exception
    {
        public NoBusinessKeysDefinedException()
        { }

        public NoBusinessKeysDefinedException(string message) : base(message)
        {

        }
    }
}
