/*
 * Builds and sends accounts-payable requests through a MessagingKernal created from the same
 * config. A caller first opens the client, which opens the kernal against ApTargetsUrl. Each of
 * the three send methods checks the client's own open flag, serializes a message type descriptor
 * (AP data connection, AP license, credentials) and a Message body to XML, and returns the board's
 * raw reply. ParseApPostResponseXml turns a reply into a PostMessageResponse. Dispose disposes the
 * kernal and clears the flag, so sends fail until Open is called again.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.VeltevexModels;
using PriviNia.Tools.RXml;
using Message = PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels.Message;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    internal class Sage300CreApMessagingClient : IDisposable
    {
        /// <summary>
        /// Each read returns a new Message whose Post reserves resources with CreateEntries "true".
        /// Callers can therefore change the result without affecting later reads.
        /// </summary>
        static internal Message DefaultReserveResourcesMessage
        {
            get
            {
                return new Message
                {
                    Post = new Post
                    {
                        ReserveResources = new ReserveResources
                        {
                            CreateEntries = "true"
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Returns a fresh Message with an empty Batch under Post.Process, for a caller to fill in
        /// before posting.
        /// </summary>
        static internal Message DefaultProcessBatchMessage
        {
            get
            {
                return new Message
                {
                    Post = new Post
                    {
                        Process = new Process
                        {
                            Batch = new Batch()
                        }
                    }
                };
            }
        }

        private ApiConfig Config { get; set; }

        /// <summary>
        /// Created in the constructor but not opened there. Open must succeed before any send, or
        /// EnsureConnectionIsOpen throws.
        /// </summary>
        private IMessagingKernal MessagingKernal { get; set; }

        /// <summary>
        /// Kept separately from the kernal's own flag. Open sets both and Dispose clears both, so
        /// the checks here and inside the kernal agree.
        /// </summary>
        private bool ConnectionIsOpen { get; set; } = false;

        public Sage300CreApMessagingClient(ApiConfig apiConfig)
        {
            Config = apiConfig;
            MessagingKernal = new MessagingKernal(apiConfig);
        }
        private void EnsureConnectionIsOpen(string methodName)
        {
            if (!ConnectionIsOpen)
            {
                throw new Exception($"The Sage300CRE client must be open to call {methodName}");
            }
        }

        /// <summary>
        /// Loads the AP routing targets through the kernal. The flag is set only if that succeeds;
        /// any failure is rethrown wrapped, with the original as the inner exception.
        /// </summary>
        public void Open()
        {
            try
            {
                MessagingKernal.Open(Config.ApTargetsUrl);
                ConnectionIsOpen = true;
            }
            catch (Exception e)
            {
                var wrappedException = new Exception("Failure opening the Sage300CRE client", e);
                throw wrappedException;
            }


        }

        /// <summary>
        /// If the kernal's Dispose throws, the flag stays set and the failure is rethrown wrapped.
        /// </summary>
        public void Dispose()
        {
            try
            {
                MessagingKernal.Dispose();
                ConnectionIsOpen = false;
            }
            catch (Exception e)
            {
                var wrappedException = new Exception("Failure closing the Sage300CRE client", e);
                throw wrappedException;
            }

        }

        /// <summary>
        /// Sends a Post message that carries only the given ReserveResources element, and returns
        /// the reply XML without parsing it.
        /// </summary>
        internal string ReserveResource(ReserveResources reserveResources)
        {
            EnsureConnectionIsOpen("ReserveResource");

            // The descriptor is rebuilt from Config on every call. Changes to Config between calls
            // therefore take effect on the next send, without reopening.
            var veltevex = new MessageTypeDescriptor
            {
                MessageId = "Post",
                MustHaveTarget = "true",
                DataConnection = new DataConnection
                {
                    URL = Config.ApDataConnectionUrl,
                },
                LibraryLicense = new LibraryLicense
                {
                    Name = "APMessaging",
                    ID = this.Config.AccountsPayableKey
                },
                Security = new Security
                {
                    UID = this.Config.User,
                    Password = this.Config.Password
                }
            };



            var reserveResourceCall = new Message
            {
                Post = new Post
                {
                    ReserveResources = reserveResources,
                }
            };

            // The descriptor and the body are serialized separately, because the kernal takes them
            // as two strings and hands both to the board unchanged.
            var veltevexXmlString = Serializer.Serialize(veltevex);
            var messageXmlString = Serializer.Serialize(reserveResourceCall);



            var sageRequest = MessagingKernal.Send(veltevexXmlString, messageXmlString);
            return sageRequest;
        }

        /// <summary>
        /// Wraps the batch in Post.Process and sends it with the same AP descriptor as the other
        /// sends. The reply is also written to the console before it is returned.
        /// </summary>
        internal string PostApInvoice(Batch batch)
        {
            // This is printed before the open check, so it appears even when the call then throws.
            Console.WriteLine("About to post the Ap invoices.");

            EnsureConnectionIsOpen("PostApInvoice");

            var veltevex = new MessageTypeDescriptor
            {
                MessageId = "Post",
                MustHaveTarget = "true",
                DataConnection = new DataConnection
                {
                    URL = Config.ApDataConnectionUrl,
                },
                LibraryLicense = new LibraryLicense
                {
                    Name = "APMessaging",
                    ID = this.Config.AccountsPayableKey
                },
                Security = new Security
                {
                    UID = this.Config.User,
                    Password = this.Config.Password
                }
            };

            var message = new Message
            {
                Post = new Post
                {
                    Process = new Process
                    {
                        Batch = batch
                    }
                }
            };

            var veltevexXmlString = Serializer.Serialize(veltevex);
            var messageXmlString = Serializer.Serialize(message);


            var postApInvoiceReply = MessagingKernal.Send(veltevexXmlString, messageXmlString);

            Console.WriteLine(postApInvoiceReply);

            return postApInvoiceReply;
        }

        /// <summary>
        /// Takes no input: the body is always an empty ReleaseResources element under Post, sent
        /// with the same AP descriptor as the other two sends.
        /// </summary>
        internal string ReleaseResources()
        {
            EnsureConnectionIsOpen("ReleaseResources");

            var veltevex = new MessageTypeDescriptor
            {
                MessageId = "Post",
                MustHaveTarget = "true",
                DataConnection = new DataConnection
                {
                    URL = Config.ApDataConnectionUrl,
                },
                LibraryLicense = new LibraryLicense
                {
                    Name = "APMessaging",
                    ID = this.Config.AccountsPayableKey
                },
                Security = new Security
                {
                    UID = this.Config.User,
                    Password = this.Config.Password
                }
            };



            var releaseResourceCall = new Message
            {
                Post = new Post
                {
                    ReleaseResources = new ReleaseResources()
                }
            };

            var veltevexXmlString = Serializer.Serialize(veltevex);
            var messageXmlString = Serializer.Serialize(releaseResourceCall);

            // This line is required in order for the invisible Sage300CRE screens to be displayed when connecting
            // to the Sage300CRE messaging API.
            var sageProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;

            var sageRequest = MessagingKernal.Send(veltevexXmlString, messageXmlString);
            return sageRequest;
        }

        /// <summary>
        /// Parses the reply, takes its first child element and deserializes that element as a
        /// PostMessageResponse. A reply root with no child elements, or a child that fails to
        /// deserialize, throws an Exception whose message contains the full reply. Malformed XML
        /// throws from XElement.Parse without being wrapped.
        /// </summary>
        internal PostMessageResponse ParseApPostResponseXml(string responseXml)
        {
            var xResponse = XElement.Parse(responseXml);
            // Only the first child is read. If the root holds several response elements, the rest
            // are ignored.
            var messageResponseXml = xResponse.Elements().FirstOrDefault();
            if (messageResponseXml == null)
                throw new Exception($"Error parsing ApInvoice Post Response XML. No Message Response found. Response XML: {responseXml}");

            try
            {
                return Deserializer.Deserialize<PostMessageResponse>(messageResponseXml);
            }
            catch (Exception ex)
            {
                throw new Exception($"Error deserializing Ap Invoice Post Response XML. Response XML: {responseXml}", ex);
            }
        }
    }
}
