/*
 * Exception whose message can put a note naming a type and one of its properties in front of
 * whatever text the base exception holds.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Exceptions
{
    public class NoApiUserIdProvidedException : Exception
    {
        private String StandardMessage { get; }
        public override String Message
        {
            get
            {
                // When StandardMessage is null, concatenation treats it as empty, so Trim removes
                // the leading blank lines.
                return (StandardMessage + Environment.NewLine + Environment.NewLine + base.Message).Trim();
            }
        }

        public NoApiUserIdProvidedException() { }
        public NoApiUserIdProvidedException(Type type, String propName)
        {
            StandardMessage = $"A null or empty {propName} is not allowed when constructing a {type.Name}";
        }
        public NoApiUserIdProvidedException(String message) : base(message) { }
        public NoApiUserIdProvidedException(String message, Exception inner) : base(message, inner) { }
    }
}
