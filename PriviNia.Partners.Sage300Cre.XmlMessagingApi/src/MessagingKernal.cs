/*
 * Wraps a messaging board so that requests can be sent only after a routing catalog has been
 * loaded. Open creates the board from the default catalog file, loads routing targets from the
 * given location, and only then marks the connection open. Send checks that flag, passes the
 * serialized descriptor and body to the board, and returns its reply string. Dispose only clears
 * the flag, so a later Send fails until Open runs again. Failures in Open and Send are rethrown
 * wrapped in a new Exception, with the original as the inner exception.
 */
using System;
using Sage.Messaging;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    public class MessagingKernal : IMessagingKernal, IDisposable
    {
        /// <summary>
        /// Stays null until Open runs, and is replaced on every call to Open.
        /// </summary>
        private IMessageBoard MessageBoard { get; set; }
        private ApiConfig Config { get; set; }

        /// <summary>
        /// Set true only as the last step of an Open in which both board creation and catalog
        /// loading succeeded, and set false by Dispose.
        /// </summary>
        private bool ConnectionIsOpen { get; set; } = false;

        public MessagingKernal(ApiConfig kernalConfig)
        {
            Config = kernalConfig;
        }

        public string CurrentTargetsUrl { get; set; }

        public void Open(string targetsUrl)
        {

            try
            {
                MessageBoard = MessageBoardFactory.CreateMessageBoardFromDefaultCatalogFile();
                MessageBoard.RoutingCatalogPersist.LoadFrom(targetsUrl);
                ConnectionIsOpen = true;
            }
            catch (Exception e)
            {
                var errorMessage = string.Format("Failed when trying to open the connection for {0}", "MessagingKernal");
                var wrappedException = new Exception(errorMessage, e);
                throw wrappedException;
            }
        }

        public void Dispose()
        {
            ConnectionIsOpen = false;
        }

        /// <summary>
        /// veltevex is the serialized message type descriptor, and message is the serialized message
        /// body. Both are passed to the board unchanged.
        /// </summary>
        public string Send(string veltevex, string message)
        {
            EnsureConnectionIsOpen("Send");

            try
            {
                // This line is required in order for the invisible Sage300CRE screens to be displayed when connecting
                // to the Sage300CRE messaging API.
                var sageProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;

                var postApInvoiceReply = MessageBoard.SendMessage(veltevex, message);
                return postApInvoiceReply;
            }
            catch (Exception ex)
            {
                var errorMessage = "There was an error trying to send a message to Sage300CRE";
                var exception = new Exception(errorMessage, ex);
                throw exception;
            }

        }

        /// <summary>
        /// Throws a plain Exception naming the calling method when Open has never succeeded, or
        /// when Dispose has run since it last did.
        /// </summary>
        private void EnsureConnectionIsOpen(string methodName)
        {
            if (!ConnectionIsOpen)
            {
                var errorMessage = string.Format("The {0} connection is not open. {1} requires the connection be be open", "MessagingKernal", methodName);
                throw new Exception(errorMessage);
            }
        }
    }
}
