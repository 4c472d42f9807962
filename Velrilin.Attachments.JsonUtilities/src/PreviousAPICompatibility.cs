using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.JsonUtilities
{
    /// <summary>
    /// Creates relationships between JSON objects and their children before serialization.
    /// </summary>
    public static class PreviousAPICompatibility
    {
        /// <summary>
        /// Joins attachment collection on a one-to-many or one-to-one relationship determined by the given matching rules.
        /// </summary>
        /// <param name="parent">The parents to have children attached.</param>
        /// <param name="childrenForJoin">The child to join and which property on parent to assign the child to.</param>
        /// <returns>The collection of parent <see cref="JObject"/>s with children attached.</returns>
        public static IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> parent, params ChildForJoin[] childrenForJoin)
        {
            // Static form kept for callers that do not use the extension syntax; it forwards
            // unchanged.
            return parent.JoinChildren(childrenForJoin);
        }
    }
}
