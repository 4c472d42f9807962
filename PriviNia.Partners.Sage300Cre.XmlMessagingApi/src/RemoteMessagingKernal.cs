using System;
using Sage.Messaging;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    /// <summary>
    /// Unlike MessagingKernal, this loads the board in its constructor. Open and Dispose do nothing
    /// here, and Send has no open check.
    /// </summary>
    public class RemoteMessagingKernal : IMessagingKernal, IDisposable
    {
        public void Open(string targetUrl)
        {
        }

        private IMessageBoard MessageBoard { get; set; }
        private ApiConfig Config { get; set; }

        public RemoteMessagingKernal(ApiConfig kernalConfig)
        {
            // Always loads the AP routing targets, whatever URL is later passed to Open.
            MessageBoard = MessageBoardFactory.CreateMessageBoardFromDefaultCatalogFile();
            MessageBoard.RoutingCatalogPersist.LoadFrom(kernalConfig.ApTargetsUrl);
            Config = kernalConfig;
        }



        public string Send(string veltevex, string message)
        {

            // This line is required in order for the invisible Sage300CRE screens to be displayed when connecting
            // to the Sage300CRE messaging API.
            var sageProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;

            var postApInvoiceReply = MessageBoard.SendMessage(veltevex, message);
            return postApInvoiceReply;
        }

        public void Dispose()
        {
        }
    }
}
