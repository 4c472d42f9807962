/*
 * Same shape as the user id exception: the type-and-property constructor stores a note, and
 * Message joins that note to the base message.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Exceptions
{
    public class NoCompanyNameProvidedException : Exception
    {
        private String StandardMessage { get; }
        public override String Message
        {
            get
            {
                return (StandardMessage + Environment.NewLine + Environment.NewLine + base.Message).Trim();
            }
        }

        public NoCompanyNameProvidedException() { }
        public NoCompanyNameProvidedException(Type type, String propName)
        {
            // Only this constructor sets the note; the base message keeps its default text, so
            // both appear, separated by a blank line.
            StandardMessage = $"A null or empty {propName} is not allowed when constructing a {type.Name}";
        }
        public NoCompanyNameProvidedException(String message) : base(message) { }
        public NoCompanyNameProvidedException(String message, Exception inner) : base(message, inner) { }
    }
}
