/*
 * Turns any exception into a version-one action error response that carries a fixed code and one
 * error entry, whose text is a generic prefix followed by the exception's message.
 */
using System;
using PriviNia.Core.SystemInterface;

namespace PriviNia.Core.Extensions
{
    public static class ActionErrorResponseExtensions
    {
        public static ActionErrorResponseV1 ConvertToActionErrorResponse(this Exception ex)
        {
            
            // The nested Errors initializer calls Add on the collection the response already holds
            // rather than assigning a new list.
            var actionErrorResponse = new ActionErrorResponseV1
            {
                Code = "Unexpected Error",
                Errors =
                {
                    new ActionError { Text = "An unexpected error was encountered when handling this action: " + ex.Message }
                }
            };

            return actionErrorResponse;
        }
    }
}
