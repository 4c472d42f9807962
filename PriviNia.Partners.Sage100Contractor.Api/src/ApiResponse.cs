/*
 * Base for all response wrappers; success, error and status text are read straight from the
 * wrapped XML reply, which must not be null.
 */
using System;
using PriviNia.Partners.Sage100Contractor.Api.Logging;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    public abstract class ApiResponse
    {
        protected ApiResponse(XmlResponse xmlResponse)
        {
            XmlResponse = xmlResponse ?? throw new ArgumentNullException(nameof(xmlResponse));
        }

        public bool Success => XmlResponse.Success;
        public string ErrorMessage => XmlResponse.ErrorMessage;
        public string StatusMessage => XmlResponse.StatusMessage;
        public XmlResponse XmlResponse { get; }
    }
}
