using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.BusinessKeys;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{
    /// <exclude />
    [Obsolete("This table is the devil and will shortly be retired")]
    public class Address
    {



        /// <summary>
        /// Entity Framework reads Column Order 1 and 2 to build a composite primary key from
        /// Organization and Id. Id alone is not unique across organizations, and changing either
        /// order value reorders the key columns. Organization carries Key through Organization_Id,
        /// so Organization_Id must be set before saving; EF treats every key part as required, so a
        /// null Organization_Id cannot be stored even though the property is nullable.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [ForeignKey(nameof(Organization_Id))]
        public ApiSystemModels.Organization Organization { get; set; }

        /// <summary>
        /// The Id of the Organization that this Address belongs to. Organization.Id with the Id mapped to Organization.ExternalId
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [NotABusinessKey]
        public int Id { get; set; }


        /// <summary>
        /// The first line of the Address
        /// </summary>
        public string Address1 { get; set; }
        /// <summary>
        /// The second line of the Address
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// The third line of the Address
        /// </summary>
        public string Address3 { get; set; }

        /// <summary>
        /// The City
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// The state abbreviation
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// The zip code
        /// </summary>
        public string Zip { get; set; }

        /// <summary>
        /// The Country
        /// </summary>
        public string Country { get; set; }


        /// <exclude />
        /// <summary>
        /// The Address is associated with this Organization 
        /// </summary>
        [AlwaysABusinessKey]
        public int? Organization_Id { get; set; }


        /// <exclude />
        /// <summary>
        /// The Address is associated with this Contact. For use in systems like Cosential and others that don't have a per-address contact.
        /// </summary>
        public int? Contact_Id { get; set; }


        /// <summary>
        /// The type of Address. 
        /// Could be used to denote "Billing", "Service", "Primary"... 
        /// </summary>
        public string Type { get; set; }


        /// <summary>
        /// The Timezone of the Address, e.g. "US/Eastern"
        /// </summary>
        public string TimeZone { get; set; }

        /// <exclude />
        [ForeignKey(nameof(Contact_Id))]
        public Contact Contact { get; set; }


    }
}
