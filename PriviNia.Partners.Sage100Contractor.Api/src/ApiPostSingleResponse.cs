/*
 * Result of adding one object to Sage: the XML reply, the object that was sent, and the new
 * record's id, which is either given by the caller or read lazily from the reply.
 */
using System;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    public class ApiPostSingleResponse<TResponseType> : ApiResponse
        where TResponseType : class
    {
        private string _newId;

        public ApiPostSingleResponse(XmlResponse xmlResponse) : base(xmlResponse)
        {
        }

        public ApiPostSingleResponse(XmlResponse xmlResponse, TResponseType responseObject) : base(xmlResponse)
        {
           ResponseObject = responseObject ?? throw new ArgumentNullException(nameof(responseObject));
           
        }

        public ApiPostSingleResponse(XmlResponse xmlResponse, TResponseType responseObject, string id) : this(xmlResponse, responseObject)
        {
            ResponseObject = responseObject;
            _newId = id;
        }

        public TResponseType ResponseObject { get; }
        public bool ErrorParsingId { get; private set; }

        /// <summary>
        /// Read lazily: when no id was given and the reply succeeded, takes the first
        /// ObjectRef/ObjectID value and caches it; if none is found, ErrorParsingId is set, null is
        /// returned, and the search runs again on the next read.
        /// </summary>
        public string NewId
        {
            get
            {
                if (_newId == null && XmlResponse.Success)
                {

                    var idElementCandiates  =
                        ((IEnumerable)XmlResponse.Response.XPathEvaluate("//ObjectRef/ObjectID")).Cast<XElement>()
                        .ToList();

                    _newId = idElementCandiates.FirstOrDefault()?.Value;

                    if (_newId == null)
                    {
                        ErrorParsingId = true;
                    }
                }
                return _newId;
            }
        }

    }
}
