/*
 * Named, described query text belonging to one integration through the required IntegrationId key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class IntegrationQuery
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Stored as plain text; nothing here runs or checks it.
        /// </summary>
        public string Query { get; set; }

        public int IntegrationId { get; set; }

        [ForeignKey("IntegrationId")]
        public virtual Integration Integration { get; set; }
    }
}
