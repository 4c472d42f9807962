using System.Xml.Linq;
using System.Xml.XPath;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    /// <summary>
    /// One request sent to the Xml api and the response it got back. The status is read from the
    /// same element as Sage100ContractorXmlApiClient.GetResponseCode: the root when it carries a
    /// statusCode, otherwise the first element that does.
    /// </summary>
    public class XmlResponse
    {
        public XElement Request { get; set; }
        public XElement Response { get; set; }

        /// <summary>True only for a response whose status code is "0".</summary>
        public bool Success => Response != null && Sage100ContractorXmlApiClient.GetResponseCode(Response) == "0";

        public string StatusMessage
        {
            get
            {
                var statusElement = Response?.Attribute("statusCode") != null ? Response : Response?.XPathSelectElement("//*[@statusCode]");
                return statusElement?.Attribute("statusMessage")?.Value;
            }
        }

        /// <summary>The status message of a failed response; null when the response succeeded.</summary>
        public string ErrorMessage => Success ? null : StatusMessage;
    }
}
