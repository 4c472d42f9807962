/*
 * Turns a FluentValidation result into an action error response with the code "Bad Request". It
 * makes one ActionError per failure, with the failure message as its text and the property name as
 * its only source.
 */
using FluentValidation.Results;
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;
using System.Linq;

namespace Velrilin.Attachments.Sage300
{
    public static class ValidationExtensions
    {
        public static ActionErrorResponseV1 ConvertToActionErrorResponse(this ValidationResult validationResult)
        {
            // A result with no failures still gives a "Bad Request" response, with an empty error
            // list.
            var errors = validationResult.Errors.Select(item => new ActionError
            {
                Text = item.ErrorMessage,
                Source = new List<string> { item.PropertyName }
            }).ToList();

            return new ActionErrorResponseV1
            {
                Code = "Bad Request",
                Errors = errors
            };
        }
    }
}
