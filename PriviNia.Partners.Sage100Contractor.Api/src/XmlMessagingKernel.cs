using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Api.Logging;
using Sage.CRE.Integration;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    /// <summary>
    /// The messaging kernel over the Sage SDK: one SDK messaging session on the data source,
    /// opened with the Xml api's encryption password. Requests and responses are logged at debug
    /// level.
    /// </summary>
    public class XmlMessagingKernel : IXmlMessagingKernel
    {
        private MessagingSession Session { get; }
        private ILogger Logger { get; }

        public XmlMessagingKernel(string dataSource, string password, ILogger logger = null)
        {
            Session = new MessagingSession(dataSource, password);
            Logger = logger ?? new NoopLogger();
        }

        public void Open()
        {
            Session.Open();
        }

        public XElement SendMessage(XElement xmlMessage)
        {
            Logger.DebugBlock(xmlMessage.ToString(), "Xml Request");
            var response = XElement.Parse(Session.ProcessMessage(xmlMessage.ToString()));
            Logger.DebugBlock(response.ToString(), "Xml Response");
            return response;
        }

        public void Dispose()
        {
            Session.Dispose();
        }
    }
}
