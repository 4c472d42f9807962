/*
 * Exception with only a parameterless constructor and no custom message or data.
 */
using System;

namespace SqlGenerator.Exceptions
{
    public class TransformIncompleteException : Exception
    {
        public TransformIncompleteException()
        {

        }
    }
}
