/*
 * Builds ErrorResponse objects either from a plain message, tagged with the Spectrum REST API
 * source, or from an HTTP response whose status code chooses the Code label.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Velrilin.Attachments.Spectrum.Api.V1.Models;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    public static class ErrorResponseExtensions
    {
        public static ErrorResponse CreateBadRequestResponse(this string errorMessage)
        {
            return new ErrorResponse
            {
                Code = "Bad Request",
                Errors = new Error[]
                {
                    new Error
                    {
                        Text = errorMessage,
                        Source = new List<string>{"Spectrum REST API"}
                    }
                }
            };
        }

        /// <summary>
        /// Only the status code is read. No Errors entries are added, so only Code is set.
        /// </summary>
        public static ErrorResponse CreateErrorResponse(this HttpResponseMessage responseMessage)
        {
            var errorResponse = new ErrorResponse
            {
                Code = "Bad Request"
            };


            // A status of 500 or higher becomes Unexpected Error. The switch below runs afterwards
            // and overrides Code only for 404, 401 and 403. Every other status keeps Bad Request.
            if (responseMessage.StatusCode >= HttpStatusCode.InternalServerError) //500 <
                errorResponse.Code = "Unexpected Error";

            switch (responseMessage.StatusCode)
            {
                case HttpStatusCode.NotFound: //404
                    errorResponse.Code = "Not Found";
                    break;
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden: //401, 403
                    errorResponse.Code = "Unauthorized";
                    break;
            }

            return errorResponse;
        }
    }
}
