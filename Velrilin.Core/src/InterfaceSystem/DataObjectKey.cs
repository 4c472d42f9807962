/*
 * Entity in InterfaceApi.DataObjectKeys that names one key of a data object. It has a URL segment
 * of at most 50 characters and a flag marking the primary key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json.Linq;

namespace Velrilin.Core.InterfaceSystem
{
    [Table("DataObjectKeys", Schema = "InterfaceApi")]
    public class DataObjectKey
    {
        public int Id { get; set; }

        [MaxLength(50)]
        public string UrlPart { get; set; }

        /// <summary>
        /// Held as a single string rather than a list.
        /// </summary>
        public string Keys { get; set; }

        public DataObject DataObject { get; set; }

        public int DataObjectId { get; set; }

        public bool IsPrimary { get; set; }
    }
}
