using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Api;

namespace PriviNia.Tests.Sage100ContractorApi
{
    /// <summary>
    /// Messaging kernel for the tests: records each request and answers it with the message that
    /// the script returns, wrapped in an MBXML response.
    /// </summary>
    internal class ScriptedKernel : IXmlMessagingKernel
    {
        private readonly Func<XElement, string> _answer;

        public ScriptedKernel(Func<XElement, string> answer)
        {
            _answer = answer;
        }

        public List<XElement> Requests { get; } = new List<XElement>();
        public int Opened { get; private set; }
        public int Disposed { get; private set; }

        public XElement SendMessage(XElement xmlMessage)
        {
            Requests.Add(xmlMessage);
            return XElement.Parse("<api:MBXML xmlns:api=\"http://sage100contractor.com/api\"><MBXMLMsgsRs messageSetID=\"1\">" +
                                  _answer(xmlMessage) + "</MBXMLMsgsRs></api:MBXML>");
        }

        public void Open() => Opened++;
        public void Dispose() => Disposed++;

        public static string Sql(XElement request) => request.Descendants("SQL").SingleOrDefault()?.Value;

        /// <summary>The message of a request, e.g. the JobAddRq element.</summary>
        public static XElement Message(XElement request) => request.Element("MBXMLMsgsRq").Elements().Single();

        /// <summary>An SQLRunRs rowset of one column, as the Sage Xml api returns it.</summary>
        public static string Rows(string column, int maxLength, params string[] values) =>
            "<SQLRunRs requestID=\"1\" statusCode=\"0\"><xml xmlns:s=\"uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882\" xmlns:dt=\"uuid:C2F41010-65B3-11d1-A29F-00AA00C14882\" " +
            "xmlns:rs=\"urn:schemas-microsoft-com:rowset\" xmlns:z=\"#RowsetSchema\"><s:Schema id=\"RowsetSchema\"><s:ElementType name=\"row\"><s:AttributeType name=\"" + column +
            "\"><s:datatype dt:type=\"string\" dt:maxLength=\"" + maxLength + "\"/></s:AttributeType></s:ElementType></s:Schema><rs:data>" +
            string.Concat(values.Select(v => "<z:row " + column + "=\"" + v + "\"/>")) + "</rs:data></xml></SQLRunRs>";

        public static Sage100ContractorApiClient OpenClient(ScriptedKernel kernel)
        {
            var client = new Sage100ContractorApiClient(new Sage100ContractorXmlApiClient(kernel, "01", "Smith & Sons"));
            client.Open();
            return client;
        }
    }
}
