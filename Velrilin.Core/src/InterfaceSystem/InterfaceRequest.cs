/*
 * Entity in InterfaceApi.Requests that records one request: its URI, verb, content type, creation
 * time and optional links to a subscriber, partner system, interface, data object and action. The
 * body in Content is marked NotMapped, so it gets no column. Its parsed JSON is cached on the
 * instance.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    [Table("Requests", Schema = "InterfaceApi")]
    public class InterfaceRequest
    {
        public int Id { get; set; }

        public string Uri { get; set; }

        public string HttpVerb { get; set; }

        public string ContentType { get; set; }

        [NotMapped]
        public string Content { get; set; }

        [NotMapped]
        private JToken _contentAsJToken;

        /// <summary>
        /// Parses Content on the first call and returns the cached token after that. A later change
        /// to Content is not reflected, and content that is not valid JSON makes JToken.Parse
        /// throw.
        /// </summary>
        public JToken GetContentAsJToken()
        {
            if (_contentAsJToken == null)
            {
                _contentAsJToken = JToken.Parse(Content);
            }

            return _contentAsJToken;
        }

        public DateTimeOffset CreatedOn { get; set; }


        /// <summary>
        /// The FK to Organization.Id of the subscriber
        /// </summary>
        public Organization Subscriber { get; set; }
        /// <summary>
        /// All five foreign keys on this entity are nullable, so a request row can exist without
        /// any of these links.
        /// </summary>
        public int? SubscriberId { get; set; }

        /// <summary>
        /// The FK to Organization.Id of the partner system
        /// </summary>
        public Organization PartnerSystem { get; set; }
        public int? SystemId { get; set; }

        public SystemInterface SystemInterface { get; set; }
        public int? SystemInterfaceId { get; set; }

        public DataObject DataObject { get; set; }
        public int? DataObjectId { get; set; }

        public DataObjectAction DataObjectAction { get; set; }
        public int? DataObjectActionId { get; set; }
    }
}
