// Stand-in for Sage.Messaging's IMessageBoard, MessageBoardFactory and routing catalog (the Sage 300
// CRE integration SDK, served by no registry). Only the members part 021 calls.
//
// The board routes a message to the targets of its routing catalog. A catalog file holds
//   <RoutingCatalog><Target ID="APPost" MessageId="Post" Library="APMessaging" /></RoutingCatalog>
// and a target takes the messages whose descriptor names its MessageId and, when it names one, its
// library licence. A target works on the data folder named by the descriptor's DataConnection URL:
// ReserveResources takes the library's lock file there, Process posts the batch as
// <Library>-Batch-<ID>.xml (only while reserved, and only when every invoice names a vendor), and
// ReleaseResources gives the lock back. The reply holds one MessageResponse per target.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Sage.Messaging
{
    public interface IMessageBoard
    {
        IRoutingCatalogPersist RoutingCatalogPersist { get; }

        string SendMessage(string messageTypeDescriptor, string message);
    }

    public interface IRoutingCatalogPersist
    {
        void LoadFrom(string url);
    }

    public static class MessageBoardFactory
    {
        /// <summary>
        /// No installation's default catalog is here, so the board starts with no targets.
        /// </summary>
        public static IMessageBoard CreateMessageBoardFromDefaultCatalogFile() => new MessageBoard();
    }

    internal class MessageBoard : IMessageBoard, IRoutingCatalogPersist
    {
        private readonly List<XElement> _targets = new List<XElement>();

        public IRoutingCatalogPersist RoutingCatalogPersist => this;

        public void LoadFrom(string url)
        {
            _targets.AddRange(XDocument.Load(url).Descendants("Target"));
        }

        public string SendMessage(string messageTypeDescriptor, string message)
        {
            var descriptor = XElement.Parse(messageTypeDescriptor);
            var messageId = (string)descriptor.Attribute("MessageId");
            var library = (string)descriptor.Element("LibraryLicense")?.Attribute("Name");
            var targets = _targets.Where(t => (string)t.Attribute("MessageId") == messageId
                && ((string)t.Attribute("Library") == null || (string)t.Attribute("Library") == library)).ToList();
            if (!targets.Any() && (string)descriptor.Attribute("MustHaveTarget") == "true")
                throw new InvalidOperationException($"No target in the routing catalog takes {messageId} messages for {library}.");

            var dataFolder = (string)descriptor.Element("DataConnection")?.Attribute("URL");
            var post = XElement.Parse(message).Element("Post");
            return new XElement("MessageResponses",
                targets.Select(t => Receive((string)t.Attribute("ID"), library, dataFolder, post))).ToString();
        }

        private static XElement Receive(string targetId, string library, string dataFolder, XElement post)
        {
            var errors = new List<XElement>();
            XElement recap = null;
            var lockFile = Path.Combine(dataFolder ?? "", library + ".lock");
            if (string.IsNullOrEmpty(dataFolder) || !Directory.Exists(dataFolder))
                errors.Add(Error("DataConnection", $"The data folder '{dataFolder}' was not found."));
            else if (post?.Element("ReserveResources") != null)
            {
                if (File.Exists(lockFile))
                    errors.Add(Error("Reserved", $"The {library} resources are already reserved."));
                else
                    File.WriteAllText(lockFile, targetId);
            }
            else if (post?.Element("Process")?.Element("Batch") is XElement batch)
            {
                if (!File.Exists(lockFile))
                    errors.Add(Error("NotReserved", $"The {library} resources must be reserved before a batch is processed."));
                else
                    recap = Post(library, dataFolder, batch);
            }
            else if (post?.Element("ReleaseResources") != null)
                File.Delete(lockFile);
            else
                errors.Add(Error("Message", "The message holds no request this target takes."));

            var failed = errors.Any() || recap?.Attribute("ContainsErrors").Value == "true";
            return new XElement("MessageResponse",
                new XAttribute("TargetId", targetId ?? ""),
                new XAttribute("Status", failed ? "failed" : "succeeded"),
                new XElement("ReturnParams", recap == null ? null
                    : new XElement("ReturnParam", new XAttribute("Name", "Recap"), new XAttribute("Type", "Recap"), recap)),
                new XElement("Errors", errors));
        }

        /// <summary>
        /// Posts the batch into the data folder when none of its invoices fails, and recaps it.
        /// </summary>
        private static XElement Post(string library, string dataFolder, XElement batch)
        {
            var batchId = (string)batch.Attribute("ID");
            var invoices = batch.Element("InvoiceList")?.Elements("Invoice").Select(i =>
            {
                var vendorMissing = string.IsNullOrWhiteSpace((string)i.Attribute("Vendor"));
                return new XElement("Invoice",
                    new XAttribute("Vendor", (string)i.Attribute("Vendor") ?? ""),
                    new XAttribute("ID", (string)i.Attribute("ID") ?? ""),
                    new XAttribute("Status", vendorMissing ? "failed" : "succeeded"),
                    vendorMissing ? new XAttribute("ErrorMessage", "The invoice names no vendor.") : null);
            }).ToList() ?? new List<XElement>();
            var containsErrors = invoices.Any(i => i.Attribute("Status").Value == "failed");
            if (!containsErrors)
                batch.Save(Path.Combine(dataFolder, $"{library}-Batch-{batchId}.xml"));

            return new XElement("Recap",
                new XAttribute("Name", $"{library} posting recap"),
                new XAttribute("ContainsErrors", containsErrors ? "true" : "false"),
                new XElement("BatchList", new XElement("Batch",
                    new XAttribute("ID", batchId ?? ""),
                    new XAttribute("Status", containsErrors ? "failed" : "succeeded"),
                    containsErrors ? new XAttribute("ErrorMessage", "The batch was not posted.") : null,
                    invoices.Any() ? new XElement("InvoiceList", invoices) : null)));
        }

        private static XElement Error(string code, string message) =>
            new XElement("Error", new XAttribute("Code", code), new XAttribute("Message", message));
    }
}
