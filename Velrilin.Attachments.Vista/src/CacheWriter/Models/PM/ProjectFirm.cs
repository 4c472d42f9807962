/*
 * Defines the JSON shape of a record that pairs PMCo, Project and Seq with VendorGroup, FirmNumber
 * and ContactCode, the same three int fields FirmContact carries. Only Description, Notes and
 * UniqueAttchID are dropped from output when null. The one-character flags are written even when
 * unset.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PM
{
    public class ProjectFirm
    {
        [JsonProperty("PMCo")]
        public int PMCo { get; set; }

        [JsonProperty("Project")]
        [MaxLength(10)]
        public string Project { get; set; }

        [JsonProperty("Seq")]
        public int Seq { get; set; }

        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        [JsonProperty("FirmNumber")]
        public int FirmNumber { get; set; }

        [JsonProperty("ContactCode")]
        public int ContactCode { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        [JsonProperty("PortalSiteAccess")]
        [MaxLength(1)]
        public string PortalSiteAccess { get; set; }

        /// <summary>
        /// KeyID is an int, so values above 2147483647 fail to deserialize. EmailOption and
        /// InviteTo4PRequested, like PortalSiteAccess, hold a single character.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }

        [JsonProperty("EmailOption")]
        [MaxLength(1)]
        public string EmailOption { get; set; }

        [JsonProperty("InviteTo4PRequested")]
        [MaxLength(1)]
        public string InviteTo4PRequested { get; set; }
    }
}
