using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Linq;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// Common base for every mirrored record: a per-organisation key, timestamps and the XML status
    /// and error logs.
    /// </summary>
    public abstract class Sage100ContractorBase : IServiceDatabaseObject
    {
        /// <summary>
        /// Second column of a unique clustered index led by OrganizationId, so the same ServiceDbId
        /// may only appear once per organisation.
        /// </summary>
        [Key]
        [Index("AK_OrganizationId_PrimaryKey", 2, IsClustered = true, IsUnique = true)]
        public int ServiceDbId { get; set; }
        [Index("AK_OrganizationId_PrimaryKey", 1, IsClustered = true, IsUnique = true)]
        [UniqueIdentifier]
        public int OrganizationId { get; set; }
        public DateTime CreatedUtc { get; set; }
        public DateTime ModifiedUtc { get; set; }
        public int? OriginalConformedObjectId { get; set; }
        [UniqueIdentifier]
        [MaxLength(128)]
        public string Id { get; set; }
        public bool Download { get; set; }
        /// <summary>
        /// Holds an XML document rooted at SdbStatus with a Messages list; written through
        /// AddSdbStatus so history is kept.
        /// </summary>
        public string SdbStatus { get; set; }
        /// <summary>
        /// Same layout as SdbStatus but rooted at SdbError; SetErrorStatus replaces the whole log
        /// rather than appending.
        /// </summary>
        public string SdbError { get; set; }
        /// <summary>
        ///     Adds the message to the sdb status.
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        public void AddSdbStatus(string newStatus)
        {
            // A null message is ignored and the existing log is left untouched.
            if (newStatus == null)
            {
                return;
            }
            SdbStatus = AddMessage("SdbStatus", SdbStatus, newStatus);
        }

        /// <summary>
        ///     Adds the message to the sdb status.
        /// </summary>
        /// <param name="newMessage">The new message.</param>
        public void AddSdbStatus(XElement newMessage)
        {
            if (newMessage == null)
            {
                return;
            }
            SdbStatus = AddMessage("SdbStatus", SdbStatus, newMessage);
        }

        /// <summary>
        ///     Adds the message to error status.
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        public void AddErrorStatus(string newStatus)
        {
            if (newStatus == null)
            {
                return;
            }
            SdbError = AddMessage("SdbError", SdbError, newStatus);
        }

        /// <summary>
        ///     Adds the message to error status.
        /// </summary>
        /// <param name="newMessage">The new message.</param>
        public void AddErrorStatus(XElement newMessage)
        {
            if (newMessage == null)
            {
                return;
            }
            SdbError = AddMessage("SdbError", SdbError, newMessage);
        }

        /// <summary>
        ///     Sets the error status, overwriting all of the messages
        /// </summary>
        /// <param name="newStatus">The new status.</param>
        public void SetErrorStatus(string newStatus)
        {
            // Null still clears the log, leaving a single timestamped message with empty text
            // rather than no log at all.
            if (newStatus == null)
            {
                SdbError = SetMessage("SdbError", SdbError, "");
                return;
            }
            SdbError = SetMessage("SdbError", SdbError, newStatus);
        }

        /// <summary>
        ///     Sets the error status, overwriting all of the messages
        /// </summary>
        /// <param name="newMessage">The new message.</param>
        public void SetErrorStatus(XElement newMessage)
        {
            if (newMessage == null)
            {
                // Routed through the string overload so a null element also resets the log to one
                // empty message.
                SetErrorStatus("");
                return;
            }
            SdbError = SetMessage("SdbError", SdbError, newMessage);
        }

        /// <summary>
        ///     Adds the message to the current status/error, with a timestamp.
        ///     <para />
        ///     Generates an xml message from scratch.
        /// </summary>
        /// <param name="rootName">Name of the root.</param>
        /// <param name="currentStatusXml">The current status XML.</param>
        /// <param name="newMessageText">The new message text.</param>
        /// <returns></returns>
        public static string AddMessage(string rootName, string currentStatusXml, string newMessageText)
        {
            XElement statusXElement;
            XElement messagesXElement;
            // Empty or null input starts a fresh document with the given root; otherwise the
            // stored XML is parsed and keeps its own root name even if rootName differs.
            if (string.IsNullOrEmpty(currentStatusXml))
            {
                statusXElement = new XElement(rootName);
                messagesXElement = new XElement("Messages");
                statusXElement.Add(messagesXElement);
            }
            else
            {
                // Parse throws on text that is not well-formed XML, so a field holding plain text
                // cannot be appended to.
                statusXElement = XElement.Parse(currentStatusXml);
                messagesXElement = statusXElement.Element("Messages");
                // A stored document lacking a Messages element gets one added rather than failing.
                if (messagesXElement == null)
                {
                    messagesXElement = new XElement("Messages");
                    statusXElement.Add(messagesXElement);
                }
            }
            var messageXElement = new XElement("Message");
            // The "s" format gives a sortable UTC time without offset, e.g. 2020-01-31T14:05:09.
            messageXElement.SetAttributeValue("Timestamp", DateTime.UtcNow.ToString("s"));
            // SetValue stores the text as content, so markup characters are escaped rather than
            // parsed as XML.
            messageXElement.SetValue(newMessageText);
            messagesXElement.Add(messageXElement);

            // The whole document is returned as a string; the caller must assign it back for the
            // change to persist.
            return statusXElement.ToString();
        }

        /// <summary>
        ///     Adds the message to the current status/error, with a timestamp.
        /// </summary>
        /// <param name="rootName">Name of the root.</param>
        /// <param name="currentStatusXml">The current status XML.</param>
        /// <param name="newMessageContents">The new message contents.</param>
        /// <returns></returns>
        public static string AddMessage(string rootName, string currentStatusXml, XElement newMessageContents)
        {
            XElement statusXElement;
            XElement messagesXElement;
            if (string.IsNullOrEmpty(currentStatusXml))
            {
                statusXElement = new XElement(rootName);
                messagesXElement = new XElement("Messages");
                statusXElement.Add(messagesXElement);
            }
            else
            {
                statusXElement = XElement.Parse(currentStatusXml);
                messagesXElement = statusXElement.Element("Messages");
                if (messagesXElement == null)
                {
                    messagesXElement = new XElement("Messages");
                    statusXElement.Add(messagesXElement);
                }
            }
            // The given element is nested inside a new Message element rather than used as the
            // message itself.
            var messageXElement = new XElement("Message", newMessageContents);
            messageXElement.SetAttributeValue("Timestamp", DateTime.UtcNow.ToString("s"));
            messagesXElement.Add(messageXElement);

            return statusXElement.ToString();
        }

        /// <summary>
        ///     Sets the given message as the whole current status/error, with a timestamp.
        ///     <para />
        ///     Erases any other messages from this field
        /// </summary>
        /// <param name="rootName">Name of the root.</param>
        /// <param name="currentStatusXml">The current status XML.</param>
        /// <param name="newMessageText">The new message text.</param>
        /// <returns></returns>
        public static string SetMessage(string rootName, string currentStatusXml, string newMessageText)
        {
            // The current XML is never read, so every earlier message is dropped and only this one
            // remains.
            var statusXElement = new XElement(rootName);
            var messagesXElement = new XElement("Messages");
            statusXElement.Add(messagesXElement);
            XElement messageXElement;
            messageXElement = new XElement("Message");
            messageXElement.SetAttributeValue("Timestamp", DateTime.UtcNow.ToString("s"));
            messageXElement.SetValue(newMessageText);
            messagesXElement.Add(messageXElement);

            return statusXElement.ToString();
        }

        /// <summary>
        ///     Sets the given message as the whole current status/error, with a timestamp.
        ///     <para />
        ///     Erases any other messages from this field. Note: the new messageContents get wrapped in a Message Tag
        /// </summary>
        /// <param name="rootName">Name of the root.</param>
        /// <param name="currentStatusXml">The current status XML.</param>
        /// <param name="newMessageContents">The new message contents.</param>
        /// <returns></returns>
        public static string SetMessage(string rootName, string currentStatusXml, XElement newMessageContents)
        {
            var statusXElement = new XElement(rootName);
            var messagesXElement = new XElement("Messages");
            statusXElement.Add(messagesXElement);
            XElement messageXElement;
            // Wrapping means the caller's element ends up as the only child of the Message
            // element.
            messageXElement = new XElement("Message", newMessageContents);
            messageXElement.SetAttributeValue("Timestamp", DateTime.UtcNow.ToString("s"));
            messagesXElement.Add(messageXElement);

            return statusXElement.ToString();
        }

    }

    /// <summary>
    /// Base for records copied between service database tables, naming the key field and the source
    /// column that holds its value.
    /// </summary>
    public abstract class Sage100SdbToSdbBase : Sage100ContractorBase
    {
        /// <summary>
        ///     Gets or sets the key column name.
        ///     This is the name of the field used as the key.
        /// </summary>
        public string SdbToSdbKey { get; set; }

        /// <summary>
        ///     Gets or sets the name of the source column. This is the name of the field in the source table that contains the key
        ///     value.
        /// </summary>
        public string SourceColumnName { get; set; }
    }

}
