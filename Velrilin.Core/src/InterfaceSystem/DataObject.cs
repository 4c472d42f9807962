using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    /// Entity Framework maps this to the DataObjects table in the InterfaceApi schema.
    /// SystemInterfaceId is the required foreign key that ties each data object to one interface.
    /// </summary>
    [Table("DataObjects", Schema = "InterfaceApi")]
    public class DataObject
    {
        // This is the primary key (Id)
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string SchemaJson { get; set; }

        // This is the property that navigates to the Interface.
        public SystemInterface SystemInterface { get; set; }

        // this is the FK property that points to the SystemInterface instance.
        public int SystemInterfaceId { get; set; }

        /// <summary>
        /// The limit of 50 characters is enforced by validation and by the column length that
        /// Entity Framework generates.
        /// </summary>
        [MaxLength(50)]
        public string UrlPart { get; set; }

        /// <summary>
        /// This is marked obsolete, so any code that reads or writes it gets a compiler warning.
        /// Keys carries the key definitions.
        /// </summary>
        [Obsolete]
        public string Key { get; set; }

        public bool Cached { get; set; }

        /// <summary>
        /// The things that can happen to this resource.
        /// </summary>
        public List<DataObjectAction> Actions { get; set; }

        public List<DataObjectKey> Keys { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        public string FilterParametersSchema { get; set; }

        /// <summary>
        /// This is nullable, so a data object can exist without a cache writer service.
        /// </summary>
        public int? CacheWriterServiceId { get; set; }
    }
}
