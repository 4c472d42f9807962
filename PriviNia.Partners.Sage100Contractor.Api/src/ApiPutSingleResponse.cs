/*
 * Result of updating one object in Sage, pairing the XML reply with the object that was sent;
 * unlike the post result it carries no id.
 */
using System;
using System.Xml.XPath;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    public class ApiPutSingleResponse<TResponseType> : ApiResponse
        where TResponseType : class
    {
        public ApiPutSingleResponse(XmlResponse xmlResponse) : base(xmlResponse)
        {
        }

        public ApiPutSingleResponse(XmlResponse xmlResponse, TResponseType responseObject) : base(xmlResponse)
        {
           ResponseObject = responseObject ?? throw new ArgumentNullException(nameof(responseObject));
           
        }

        public TResponseType ResponseObject { get; }
        public bool ErrorParsingId { get; private set; }


    }
}
