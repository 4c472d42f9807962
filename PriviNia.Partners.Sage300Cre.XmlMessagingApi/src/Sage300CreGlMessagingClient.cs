/*
 * Sends general-ledger requests straight to a messaging board, without the open-state checks used
 * on the AP path. The constructor creates the board and loads the GL routing catalog, so a client
 * can send as soon as it is constructed. Each send method builds a message type descriptor from
 * the GL data connection, GL license key and credentials, serializes it and a Message body to XML,
 * and returns the board's raw reply. The static test methods drive these sends with a sample batch
 * parsed from GlMessageExample. TestFullCycle runs reserve, post and release in that order on one
 * client.
 */
using System;
using System.Xml.Linq;
using Sage.Messaging;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.VeltevexModels;
using PriviNia.Tools.RXml;
using Message = PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels.Message;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    class Sage300CreGlMessagingClient
    {
        /// <summary>
        /// Runs reserve, post and release on one client. All three replies are printed as indented
        /// XML only after the release has been sent, so if a step throws, only the step labels have
        /// been printed.
        /// </summary>
        static void TestFullCycle()
        {
            var testGlConfig = new ApiConfig()
            {
                AccountsPayableKey = "<accounts-payable-license-key>",
                AddressBookKey = "<address-book-license-key>",
                GeneralLedgerKey = "<general-ledger-license-key>",
                ServiceManagementKey = "<service-management-license-key>",
                JobCostTransactionServiceKey = "<job-cost-license-key>",
                DataConnectionUrl = @"C:\Documents and Settings\All Users\Application Data\Sage\Timberline Office\Data\Construction Sample Data",
                GlDataConnectionUrl = @"C:\ProgramData\Sage\TIMBERLINE OFFICE\Data\Construction Sample Data",
                GlTargetsUrl = @"C:\ProgramData\Sage\TIMBERLINE OFFICE\9.5\Shared\Config\RoutingCatalogs\GL\GLMessaging.xml",
		        AddressBookMessageTargets = @"G:\Program Files (x86)\Sage\Timberline Office\Shared\ABMessageTargets.xml",
                User = "",
                Password = "",
            };
            var glClient = new Sage300CreGlMessagingClient(testGlConfig);
            // Only ReserveResources from this parsed message is passed on. ReserveResource builds
            // its own Message around it, so the cleared Process never reaches the board.
            var loadedMessage = Deserializer.Deserialize<Message>(XElement.Parse(GlMessageExample));
            loadedMessage.Post.Process = null;
            loadedMessage.Post.ReserveResources = new ReserveResources {CreateEntries = "true"};
            Console.WriteLine("Reserving resources");
            var reserveResponseXml = glClient.ReserveResource(loadedMessage.Post.ReserveResources);
            Console.WriteLine();
            Console.WriteLine();

            // A second, unmodified parse supplies the Batch, because the first copy's Process was
            // set to null.
            var loadedMessage2 = Deserializer.Deserialize<Message>(XElement.Parse(GlMessageExample));
            Console.WriteLine("Sending Process");
            var processResponseXml = glClient.PostGlProcess(loadedMessage2.Post.Process.Batch);
            Console.WriteLine();
            Console.WriteLine();

            Console.WriteLine("Releasing resources");
            var releaseResponseXml = glClient.ReleaseResources();
            // XElement.Parse throws if a reply is not well-formed XML, which stops the printing at
            // that reply.
            Console.WriteLine(Format.PrettyXml(XElement.Parse(reserveResponseXml)));
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine(Format.PrettyXml(XElement.Parse(processResponseXml)));
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine(Format.PrettyXml(XElement.Parse(releaseResponseXml)));
        }

        /// <summary>
        /// Performs the same reservation step as TestFullCycle on its own, and returns the raw
        /// reply instead of printing it.
        /// </summary>
        static string TestReserveResource()
        {
            var testGlConfig = new ApiConfig()
            {
                AccountsPayableKey = "<accounts-payable-license-key>",
                AddressBookKey = "<address-book-license-key>",
                GeneralLedgerKey = "<general-ledger-license-key>",
                ServiceManagementKey = "<service-management-license-key>",
                JobCostTransactionServiceKey = "<job-cost-license-key>",
                DataConnectionUrl = @"C:\Documents and Settings\All Users\Application Data\Sage\Timberline Office\Data\Construction Sample Data",
                GlDataConnectionUrl = @"C:\ProgramData\Sage\TIMBERLINE OFFICE\Data\Construction Sample Data",
                GlTargetsUrl = @"C:\ProgramData\Sage\TIMBERLINE OFFICE\9.5\Shared\Config\RoutingCatalogs\GL\GLMessaging.xml",
		        AddressBookMessageTargets = @"G:\Program Files (x86)\Sage\Timberline Office\Shared\ABMessageTargets.xml",
                User = "",
                Password = "",
            };
            var gl = new Sage300CreGlMessagingClient(testGlConfig);
            var loadedMessage = Deserializer.Deserialize<Message>(XElement.Parse(GlMessageExample));
            loadedMessage.Post.Process = null;
            loadedMessage.Post.ReserveResources = new ReserveResources { CreateEntries = "true" };

            var sr = gl.ReserveResource(loadedMessage.Post.ReserveResources);

            return sr;
        }

        /// <summary>
        /// Posts the sample batch without reserving or releasing resources first, and returns the
        /// raw reply.
        /// </summary>
        static string DebuggingTestCall()
        {
            var testGlConfig = new ApiConfig()
            {
                AccountsPayableKey = "<accounts-payable-license-key>",
                AddressBookKey = "<address-book-license-key>",
                GeneralLedgerKey = "<general-ledger-license-key>",
                ServiceManagementKey = "<service-management-license-key>",
                JobCostTransactionServiceKey = "<job-cost-license-key>",
                DataConnectionUrl = @"C:\Documents and Settings\All Users\Application Data\Sage\Timberline Office\Data\Construction Sample Data",
                GlDataConnectionUrl = @"C:\ProgramData\Sage\TIMBERLINE OFFICE\Data\Construction Sample Data",
                GlTargetsUrl = @"C:\ProgramData\Sage\TIMBERLINE OFFICE\9.5\Shared\Config\RoutingCatalogs\GL\GLMessaging.xml",
		        AddressBookMessageTargets = @"G:\Program Files (x86)\Sage\Timberline Office\Shared\ABMessageTargets.xml",
                User = "",
                Password = "",

            };
            var testMessageBoard = new Sage300CreGlMessagingClient(testGlConfig);

            var loadedMessage = Deserializer.Deserialize<Message>(XElement.Parse(GlMessageExample));
            var response = testMessageBoard.PostGlProcess(loadedMessage.Post.Process.Batch);

            return response;
        }

        /// <summary>
        /// Same templates as in the AP client, but built from the GL model types. Each read returns
        /// a new instance, so callers may change it freely.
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
        /// before PostGlProcess.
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

        /// <summary>
        /// Sample batch holding one transaction of 100.00, with a debit to one account and a
        /// matching credit to another. The test methods deserialize it into a Message and take
        /// either its Batch or a replacement ReserveResources.
        /// </summary>
        static string GlMessageExample = @"
            <Message>
	            <Post>
		            <Process>
			            <Batch ID =""1002"" ApplicationOfOrigin=""RT"" Description=""Test #1 - Test Batch"" BatchSource=""3rdPartyInterface"">
				            <TransactionList>
					            <Transaction AccountingDate=""2004-02-17"" Journal=""10"" Amount=""100.00"" AccountingMethod=""accrual"">
						            <Debit Account=""10-1001"" Summary=""false"" Reference1=""Single Debit"" Reference2=""Single Debit"" Description=""Single Debit Transaction""/>
						            <Credit Account=""50-5100"" Summary=""false"" Reference1=""Single Credit"" Reference2=""Single Credit"" Description=""Single Credit Transaction""/>
					            </Transaction>
				            </TransactionList>
			            </Batch>
		            </Process>
	            </Post>
            </Message>";

        private ApiConfig Config { get; set; }
        /// <summary>
        /// Created and loaded once in the constructor and reused by every send. There is no
        /// separate open or dispose step for this client.
        /// </summary>
        private IMessageBoard MessageBoard { get; set; }

        /// <summary>
        /// If creating the board or loading GlTargetsUrl throws, the exception leaves the
        /// constructor unwrapped and no client is produced.
        /// </summary>
        public Sage300CreGlMessagingClient(ApiConfig apiConfig)
        {
            Config = apiConfig;
            MessageBoard = MessageBoardFactory.CreateMessageBoardFromDefaultCatalogFile();
            MessageBoard.RoutingCatalogPersist.LoadFrom(Config.GlTargetsUrl);
        }

        /// <summary>
        /// Lets a caller send any already serialized body under the same GL descriptor that the
        /// typed send methods build. The reply is returned as received.
        /// </summary>
        private string AdHocMessageRequest(string messageXmlString)
        {
            var veltevex = new MessageTypeDescriptor();
            veltevex.MessageId = "Post";
            veltevex.MustHaveTarget = "true";
            veltevex.DataConnection = new DataConnection { URL = Config.GlDataConnectionUrl };
            veltevex.LibraryLicense = new LibraryLicense { Name = "GLMessaging", ID =Config.GeneralLedgerKey };
            veltevex.Security = new Security { UID = Config.User, Password = Config.Password };

            var veltevexXmlString = Serializer.Serialize(veltevex);


            var response = MessageBoard.SendMessage(veltevexXmlString, messageXmlString);

            return response;

        }

        /// <summary>
        /// Wraps the given ReserveResources in Post and sends it with the GL descriptor. The reply
        /// XML is returned without parsing.
        /// </summary>
        internal string ReserveResource(ReserveResources reserveResources)
        {
            #region ReserveResource

            // The descriptor is rebuilt from Config on every call, so changes to the keys or
            // credentials take effect on the next send.
            var veltevex = new MessageTypeDescriptor();
            veltevex.MessageId = "Post";
            veltevex.MustHaveTarget = "true";
            veltevex.DataConnection = new DataConnection { URL = Config.GlDataConnectionUrl };
            veltevex.LibraryLicense = new LibraryLicense { Name = "GLMessaging", ID = Config.GeneralLedgerKey };
            veltevex.Security = new Security { UID = Config.User, Password = Config.Password };


            var reserveResourceCall = new Message();
            reserveResourceCall.Post = new Post();
            reserveResourceCall.Post.ReserveResources = reserveResources;

            var veltevexXmlString = Serializer.Serialize(veltevex);
            var messageXmlString = Serializer.Serialize(reserveResourceCall);


            var sageProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;

            var sageRequest = MessageBoard.SendMessage(veltevexXmlString, messageXmlString);
            return sageRequest;

            #endregion
        }

        /// <summary>
        /// Wraps the batch in Post.Process and sends it with the GL descriptor. Unlike
        /// ReserveResource and ReleaseResources, it does not read the process handle before
        /// sending.
        /// </summary>
        internal string PostGlProcess(Batch batch)
        {
            var veltevex = new MessageTypeDescriptor();
            veltevex.MessageId = "Post";
            veltevex.MustHaveTarget = "true";
            veltevex.DataConnection = new DataConnection { URL = Config.GlDataConnectionUrl };
            veltevex.LibraryLicense = new LibraryLicense { Name = "GLMessaging", ID = Config.GeneralLedgerKey };
            veltevex.Security = new Security { UID = Config.User, Password = Config.Password };

            var message = new Message();
            message.Post = new Post();
            message.Post.Process = new Process();
            message.Post.Process.Batch = batch;

            var veltevexXmlString = Serializer.Serialize(veltevex);
            var messageXmlString = Serializer.Serialize(message);


            var response = MessageBoard.SendMessage(veltevexXmlString, messageXmlString);
            return response;
        }

        /// <summary>
        /// Takes no input: the body is always an empty ReleaseResources element under Post, sent
        /// with the same GL descriptor as the other sends.
        /// </summary>
        internal string ReleaseResources()
        {
            var veltevex = new MessageTypeDescriptor();
            veltevex.MessageId = "Post";
            veltevex.MustHaveTarget = "true";
            veltevex.DataConnection = new DataConnection { URL = Config.GlDataConnectionUrl };
            veltevex.LibraryLicense = new LibraryLicense { Name = "GLMessaging", ID = Config.GeneralLedgerKey };
            veltevex.Security = new Security { UID = Config.User, Password = Config.Password };

            var message = new Message();
            message.Post = new Post();
            message.Post.ReleaseResources = new ReleaseResources();

            var veltevexXmlString = Serializer.Serialize(veltevex);
            var messageXmlString = Serializer.Serialize(message);

            var sageProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;

            var sageRequest = MessageBoard.SendMessage(veltevexXmlString, messageXmlString);
            return sageRequest;

        }
    }
}
