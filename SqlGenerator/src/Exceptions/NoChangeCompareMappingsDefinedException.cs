/*
 * Exception with only a parameterless constructor, so it carries the default Exception message.
 */
using System;

namespace SqlGenerator.Exceptions
{
    public class NoChangeCompareMappingsDefinedException : Exception
    {
        public NoChangeCompareMappingsDefinedException()
        {

        }
    }
}
