/*
 * Describes a navigation menu as a tree of items sorted by Order, each with a link or inline
 * content and linked to a set of roles.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ApiSystemModels
{
    public class MenuItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string TemplateUrl { get; set; }
        public string HtmlContent { get; set; }
        public string Params { get; set; }
        public int Order { get; set; }

        public int? ParentItemId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent link keeps serialization of SubItems from walking back up into
        /// a reference loop.
        /// </summary>
        [ForeignKey(nameof(ParentItemId))][JsonIgnore]
        public MenuItem ParentItem { get; set; }

        public virtual ICollection<MenuItem> SubItems { get; set; }

        [JsonIgnore]
        public ICollection<ApplicationRole> Roles { get; set; }

    }
}
