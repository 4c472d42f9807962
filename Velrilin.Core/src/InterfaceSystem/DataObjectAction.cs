/*
 * Entity that the Table attribute maps to InterfaceApi.Actions. It describes one operation on a
 * data object: a URL segment of at most 50 characters, JSON schemas for input, success and
 * failure, and where the data object's key is found.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Velrilin.Core.InterfaceSystem
{
    [Table("Actions", Schema = "InterfaceApi")]
    public class DataObjectAction
    {
        public int Id { get; set; }

        public string Name { get; set; }

        [MaxLength(50)]
        public string UrlPart { get; set; }

        public string Description { get; set; }

        public string InputJsonSchema { get; set; }

        public string SuccessfulJsonSchema { get; set; }

        public string FailedJsonSchema { get; set; }


        public DataObject DataObject { get; set; }

        /// <summary>
        /// Foreign key that goes with the DataObject navigation above.
        /// </summary>
        public int DataObjectId { get; set; }

        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Nullable, so an action need not name any key location.
        /// </summary>
        public DataObjectKeyLocationType? DataObjectKeyLocation { get; set; }

        public string DataObjectKeyPath { get; set; }
    }
}
