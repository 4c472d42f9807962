using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.JsonUtilities
{
    /// <summary>
    /// Describes a child collection to join to parent objects and how its items are matched to a parent.
    /// </summary>
    public class ChildForJoin
    {
        /// <summary>
        /// Name of the property to create on the parent that will hold the matched children.
        /// </summary>
        public string ParentPropertyNameToCreate { get; set; }

        /// <summary>
        /// Determines whether a child (second argument) belongs to a parent (first argument).
        /// </summary>
        public Func<JObject, JObject, bool> Match { get; set; }

        /// <summary>
        /// Sets the name of the property to create on the parent.
        /// </summary>
        /// <param name="parentPropertyNameToCreate">Name of the property to create.</param>
        /// <returns>This instance.</returns>
        public ChildForJoin ParentProperty(string parentPropertyNameToCreate)
        {
            // Returns this so the setters can be chained after ChildForJoin().
            ParentPropertyNameToCreate = parentPropertyNameToCreate;
            return this;
        }

        /// <summary>
        /// Matches children to parents on properties having the same name on both.
        /// </summary>
        /// <param name="propertiesToMatch">Property names to compare.</param>
        /// <returns>This instance.</returns>
        public ChildForJoin MatchingProperties(params string[] propertiesToMatch)
        {
            // Each name is paired with itself, so a name such as "Id" compares parent "Id" with
            // child "Id" and is later removed from the child.
            return MatchingProperties(propertiesToMatch.Select(p => (p, p)).ToArray());
        }

        /// <summary>
        /// Matches children to parents on pairs of parent and child property names.
        /// </summary>
        /// <param name="propertiesToMatch">Pairs of parent and child property names to compare.</param>
        /// <returns>This instance.</returns>
        /// <remarks>The matched child properties are removed from the child when it is attached.</remarks>
        public ChildForJoin MatchingProperties(params (string parentProperty, string childProperty)[] propertiesToMatch)
        {
            // Every pair must be deeply equal for a match; a property missing on both sides
            // compares two nulls and counts as equal. An empty list matches every child.
            Match = (parent, child) => propertiesToMatch.All(property => JToken.DeepEquals(parent[property.parentProperty], child[property.childProperty]));
            // Stored lazily over the same array, so it reflects the pairs given here; calling
            // MatchingProperties again replaces both the rule and the removal list.
            ChildPropertiesToRemove = propertiesToMatch.Select(property => property.childProperty);
            return this;
        }

        /// <summary>
        /// The child objects to be joined.
        /// </summary>
        public IEnumerable<JObject> Child { get; set; } = Enumerable.Empty<JObject>();

        /// <summary>
        /// Properties removed from a child when it is attached to its parent.
        /// </summary>
        public IEnumerable<string> ChildPropertiesToRemove { get; set; } = Enumerable.Empty<string>();
    }
}
