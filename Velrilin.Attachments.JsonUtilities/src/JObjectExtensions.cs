using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.JsonUtilities
{
    /// <summary>
    /// Creates relationships between JSON objects and their children before serialization.
    /// </summary>
    public static class JObjectExtensions
    {
        /// <summary>
        /// Description of the <see cref="ChildForJoin"/> to create/check against for the given <see cref="JObject"/>.
        /// </summary>
        /// <param name="children">Child objects to be matched.</param>
        /// <returns>Description of the <see cref="ChildForJoin"/> to create/check against for the given <see cref="JObject"/>.</returns>
        public static ChildForJoin ChildForJoin(this IEnumerable<JObject> children)
        {
                return new ChildForJoin { Child = children };
        }

        /// <summary>
        /// Joins attachment collection on a one-to-many or one-to-one relationship determined by the given matching rules.
        /// </summary>
        /// <param name="parents">The parents to have children attached.</param>
        /// <param name="childrenForJoin">The child to join and which property on parent to assign the child to.</param>
        /// <returns>The collection of parent <see cref="JObject"/>s with children attached.</returns>
        /// <remarks>When the parent <see cref="JObject"/> has a true 'Has{ParentPropertyNameToCreate}' property, a matching child is expected and its absence raises an exception.</remarks>
        public static IEnumerable<JObject> JoinChildren(this IEnumerable<JObject> parents, params ChildForJoin[] childrenForJoin)
        {
            // Parents and every child collection are walked once, in step, so both must be sorted
            // the same way on the matching properties for children to land on the right parent.
            var parentEnumerator = parents.GetEnumerator();
            // Null entries are dropped here, so passing null for an optional child is allowed.
            var childrenEnumerators = childrenForJoin.Where(c => c != null).Select(c => (childForJoin: c, childEnumerator: c.Child.GetEnumerator())).ToList();

            try
            {
                // Both sides are advanced before the loop; on an empty parent sequence Current is
                // null and nothing is yielded.
                parentEnumerator.MoveNext();
                // Each child enumerator is positioned on its first item, and each helper leaves it
                // on the first item it did not consume, ready for the next parent.
                childrenEnumerators.ForEach(c => c.childEnumerator.MoveNext());
                // For each parent
                do            
                {                    
                    var currentParent = parentEnumerator.Current;                    
                    // If we have more parents
                    if (currentParent != null)
                    {
                        // Check each child type
                        childrenEnumerators.ForEach(c =>
                        {
                            // The subtype alone decides between merging one object and building an
                            // array.
                            if (c.childForJoin is CustomFieldChildForJoin)
                            {
                                AddRelatedChildItemsAsJObject(currentParent, c.childForJoin, c.childEnumerator);
                            }
                            else
                            {
                                AddRelatedChildItemsAsJArray(currentParent, c.childForJoin, c.childEnumerator);
                            }
                        });
                        // Return the parent with children attached
                        yield return currentParent;     
                    }
                }
                while (parentEnumerator.MoveNext());
            }
            finally
            {
                // Runs when enumeration ends or the caller stops early; the parent enumerator is
                // not disposed here.
                childrenEnumerators.ForEach(c => c.childEnumerator.Dispose());
            }
        }

        /// <summary>
        /// Adds child objects in to JArray under the parent property as listed in <see cref="ChildForJoin.ParentPropertyNameToCreate"/>.
        /// </summary>
        /// <param name="parentObject">Parent that children should be attached to.</param>
        /// <param name="childForJoin">Property relationship that children should be stored under and how to match them to the parent.</param>
        /// <param name="childEnumerator">Children that are to be evaluated as a match to the parent and attached if eligible.</param>
        /// <returns>True if any child objects was added to the parent. Otherwise, false.</returns>
        /// <remarks>Matched children objects will be matched their properties matched in <see cref="ChildForJoin.Match"/> removed.</remarks>
        private static bool AddRelatedChildItemsAsJArray(JObject parentObject, ChildForJoin childForJoin, IEnumerator<JObject> childEnumerator)
        {
            var childPropertyName = childForJoin.ParentPropertyNameToCreate;
            // Materialized once per parent so the lazy removal list is not re-enumerated for each
            // child.
            var propertiesToRemove = childForJoin.ChildPropertiesToRemove.ToList();
            var jArray = new JArray();

            // For each child on the enumerator
            do
            {
                var currentChild = childEnumerator.Current;
                if (currentChild != null)
                {
                    // Check if this child is in the current parent/child collection
                    if (childForJoin.Match(parentObject, currentChild))
                    {
                        // Removal mutates the input child objects, so after a join they no longer
                        // carry the match properties.
                        propertiesToRemove.ForEach(p => currentChild.Remove(p));      // Remove matching properties from child object
                        jArray.Add(currentChild);                                     // Attach to parent  
                    }
                    // If we ran into a child from another collection and we currently have children for this parent
                    // There is no need to continue checking for collection because we have already encountered 
                    // all children for this parent
                    else if (jArray.Any() || parentObject["Has" + childPropertyName] == null || !parentObject["Has" + childPropertyName].Value<bool>())
                    {
                        break;
                    }
                    else
                    {
                        // Thrown when "Has" + name is true but the first child seen does not
                        // match; "Has" + name must hold a boolean or Value<bool> will fail.
                        throw new Exception($"Result from data reader is missing expected child data (Has{childPropertyName}).");
                    }
                }
            }
            while (childEnumerator.MoveNext());

            // No property is added when nothing matched, so parents without children lack the
            // property rather than holding an empty array.
            if (jArray.HasValues)
            {
                // Adding after Last keeps the new property at the end of the parent; this fails if
                // the parent has no properties.
                parentObject.Last.AddAfterSelf(new JProperty(childPropertyName, jArray));
                return true;
            }

            return false;
        }

        // Merge child JObject as a child property of the parent. This is typically used for a custom field collection
        /// <summary>
        /// Adds child object as a child property of the parent property as listed in <see cref="ChildForJoin.ParentPropertyNameToCreate"/>.
        /// If the parent property existing, the child object will be merged with this existing object if it is an <see cref="JObject"/>.
        /// </summary>
        /// <param name="parentObject">Parent that children should be attached to.</param>
        /// <param name="childForJoin">Property relationship that children should be stored under and how to match them to the parent.</param>
        /// <param name="childEnumerator">Children that are to be evaluated as a match to the parent and attached if eligible.</param>
        /// <returns>True if any child objects was added to the parent. Otherwise, false.</returns>
        private static bool AddRelatedChildItemsAsJObject(JObject parentObject, ChildForJoin childForJoin, IEnumerator<JObject> childEnumerator)
        {
            var childPropertyName = childForJoin.ParentPropertyNameToCreate;
            var propertiesToRemove = childForJoin.ChildPropertiesToRemove.ToList();
            JObject jObject = null;

            // For each child on the enumerator
            do
            {
                var currentChild = childEnumerator.Current;
                if (currentChild != null)
                {
                    // Check if this child is in the current parent/child collection
                    if (childForJoin.Match(parentObject, currentChild))
                    {
                        propertiesToRemove.ForEach(p => currentChild.Remove(p));    // Remove matching properties from child object
                        // When several consecutive children match, only the last one is kept.
                        jObject = currentChild;                                     // Attach to parent  
                    }
                    // If we ran into a custom field from another property and we currently have custom fields for this parent
                    // There is no need to continue checking for custom fields because we have already encountered 
                    // all custom fields for this parent
                    else if (jObject != null || parentObject["Has" + childPropertyName] == null || !parentObject["Has" + childPropertyName].Value<bool>())
                    {
                        break;
                    }
                    else
                    {
                        throw new Exception($"Result from data reader is missing expected child data (Has{childPropertyName}).");
                    }
                }
            }
            while (childEnumerator.MoveNext());

            if (jObject != null)
            {
                // An existing object under this name is merged into, so several custom-field joins
                // can share one target; a non-object value there is left alone and a second
                // property of the same name is attempted.
                if (ParentHasPropName(parentObject, childPropertyName))
                    ((JObject)parentObject[childPropertyName]).Merge(jObject);
                else
                    parentObject.Last.AddAfterSelf(new JProperty(childPropertyName, jObject));
                return true;
            }

            return false;
        }


        /// <summary>
        /// Determines if the parentObject has any property with the name childPropertyName and that this is a <see cref="JObject"/>
        /// </summary>
        /// <param name="parent">parent to check</param>
        /// <param name="propName">property name to check for</param>
        /// <returns>True if parent has propName and it is a JObject</returns>
        private static bool ParentHasPropName(JObject parent, string propName) =>
            parent?[propName] != null && (parent[propName] is JObject);
    }
}
