/*
 * Wraps an ActionErrorResponseV1 in an exception so a failed action can carry a structured error
 * payload. Each constructor sets ErrorResponse. One takes a ready response. The other two build
 * one with Code "Bad Request", either from a single property and message or from a list of
 * FluentValidation failures. No message is passed to the base Exception.
 */
using FluentValidation.Results;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.Exceptions
{
    public class ActionErrorException : System.Exception
    {
        public ActionErrorResponseV1 ErrorResponse { get; }

        public ActionErrorException(ActionErrorResponseV1 errorResponse)
        {
            this.ErrorResponse = errorResponse;
        }

        public ActionErrorException(string propertyName, string message)
        {
            this.ErrorResponse = new ActionErrorResponseV1()
            {
                Code = "Bad Request",
                Errors = new List<ActionError>()
                {
                    new ActionError()
                    {
                        Source = new List<string> { propertyName },
                        Text = message ?? "Vista did not provide an error message."
                    }
                }
            };
        }
        
        public ActionErrorException(IList<ValidationFailure> errors)
        {
            var actionErrors = new List<ActionError>();

            // Each failure becomes one ActionError naming its one property, so three failures
            // yield three errors. An empty list yields a response with no errors.
            foreach (var error in errors)
            {
                actionErrors.Add(new ActionError()
                {
                    Source = new List<string> { error.PropertyName },
                    Text = error.ErrorMessage
                });
            }
            
            ErrorResponse = new ActionErrorResponseV1
            {
                Code = "Bad Request",
                Errors = actionErrors
            };
        }
    }
}
