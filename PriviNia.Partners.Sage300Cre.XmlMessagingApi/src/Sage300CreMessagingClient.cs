/*
 * Runs a three-step exchange for each batch: reserve resources, process the batch, then release
 * resources. It uses one of two inner clients built from the same config. The release step sits in
 * a finally block, so it runs even when processing throws, and the exception then propagates. Each
 * text reply is parsed into an XElement and collected in a WorkflowResponse. The transaction path
 * serializes that object to a string, and the invoice path returns it or narrows it to a
 * PostMessageResponse.
 */
using System;
using System.Xml.Linq;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels;
using PriviNia.Tools.RXml;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    public class Sage300CreMessagingClient : ISage300CreMessagingClient
    {
        private Sage300CreGlMessagingClient GlMessagingClient { get; set; }
        private Sage300CreApMessagingClient ApMessagingClient { get; set; }

        /// <summary>
        /// Runs once per AppDomain before this class is first used. It hooks AssemblyResolve so the
        /// runtime calls the resolver whenever it fails to load an assembly.
        /// </summary>
        static Sage300CreMessagingClient()
        {
            AppDomain.CurrentDomain.AssemblyResolve += Sage300CreAssemblyResolver.ResolveSageReferences;
        }

        /// <summary>
        /// Any failure while building either inner client is rethrown as a new Exception. Its
        /// message adds the config's text, and the original exception becomes InnerException.
        /// </summary>
        public Sage300CreMessagingClient(ApiConfig apiConfig)
        {
            try
            {
                var config = apiConfig;
                GlMessagingClient = new Sage300CreGlMessagingClient(config);
                ApMessagingClient = new Sage300CreApMessagingClient(config);
            }
            catch (Exception ex)
            {
                var message = "Failed to construct xml messaging client";
                message += Environment.NewLine;
                message += apiConfig.ToString();
                var newEx = new Exception(message, ex);
                throw newEx;
            }
        }

        public string PostGlProcess(GlMessagingModels.Batch batch)
        {
            var reserveResourcesMessage = Sage300CreGlMessagingClient.DefaultReserveResourcesMessage;
            // The reservation happens before the try, so if it throws, no release call is made.
            var reserveResponse = GlMessagingClient.ReserveResource(reserveResourcesMessage.Post.ReserveResources);
            var processBatchMessage = Sage300CreGlMessagingClient.DefaultProcessBatchMessage;
            // The caller's batch is placed in the default process message, and that same batch is
            // what gets posted.
            processBatchMessage.Post.Process.Batch = batch;
            string processResponse;
            string releaseResponse;
            try
            {
                processResponse = GlMessagingClient.PostGlProcess(processBatchMessage.Post.Process.Batch);
            }
            finally
            {
                releaseResponse = GlMessagingClient.ReleaseResources();
            }
            // Parsing comes after release, so a malformed reply throws XmlException only after
            // resources have been released.
            var workflowResponse = new WorkflowResponse
            {
                ReserveResponseMessage = XElement.Parse(reserveResponse),
                ProcessResponseMessage = XElement.Parse(processResponse),
                ReleaseResponseMessage = XElement.Parse(releaseResponse)
            };
            return Serializer.Serialize(workflowResponse);
        }

        public WorkflowResponse PostApInvoice(ApMessagingModels.Batch batch)
        {
            // The invoice path opens its client first and disposes it after building the result.
            ApMessagingClient.Open();
            var reserveResourcesMessage = Sage300CreApMessagingClient.DefaultReserveResourcesMessage;
            var reserveResponse = ApMessagingClient.ReserveResource(reserveResourcesMessage.Post.ReserveResources);
            var processBatchMessage = Sage300CreApMessagingClient.DefaultProcessBatchMessage;
            processBatchMessage.Post.Process.Batch = batch;
            string processResponse;
            string releaseResponse;
            try
            {
                processResponse = ApMessagingClient.PostApInvoice(processBatchMessage.Post.Process.Batch);
            }
            finally
            {
                releaseResponse = ApMessagingClient.ReleaseResources();
            }
            var workflowResponse = new WorkflowResponse
            {
                ReserveResponseMessage = XElement.Parse(reserveResponse),
                ProcessResponseMessage = XElement.Parse(processResponse),
                ReleaseResponseMessage = XElement.Parse(releaseResponse)
            };
            ApMessagingClient.Dispose();
            return workflowResponse;
        }

        public PostMessageResponse PostApInvoiceReturnPostMessageResponse(ApMessagingModels.Batch batch)
        {
            var response = PostApInvoice(batch);
            // Only the first child of the process reply is deserialized, as a MessageResponse
            // element. When there is no child, null is passed to the deserializer.
            var processResponse = response.ProcessResponseMessage.Elements();
            return Deserializer.Deserialize<PostMessageResponse>(processResponse.FirstOrDefault());
        }
    }

    /// <summary>
    /// Holds the three replies of one exchange, each parsed as an XElement.
    /// </summary>
    public class WorkflowResponse
    {
        public XElement ReserveResponseMessage { get; set; }

        public XElement ProcessResponseMessage { get; set; }

        public XElement ReleaseResponseMessage { get; set; }
    }
}
