using System;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;
// ReSharper disable ReturnTypeCanBeEnumerable.Global
// ReSharper disable MemberCanBeInternal
// ReSharper disable UnusedMember.Global

namespace PriviNia.Partners.Selrotix
{
	/// <summary>
	/// Represents a parent object and any number of its children and the respective key IDs
	/// </summary>
	public class KeyIdContainer
	{
		/// <summary>
		/// Represents a parent object and an ID in viewpoint
		/// </summary>
		/// <param name="parentObject">The parent object to represent</param>
		/// <param name="keyId">The ID</param>
		public KeyIdContainer(ViewpointRecordBase parentObject, long keyId)
			: this(parentObject, keyId, Enumerable.Empty<ViewpointRecordBase>(), Enumerable.Empty<long>())
		{
		}

		/// <summary>
		/// Represents a parent object and any number of its children and the respective key IDs
		/// </summary>
		/// <param name="parentObject">The parent object to represent</param>
		/// <param name="keyId">The ID</param>
		/// <param name="childObjects">An enumerable containing the child objects</param>
		/// <param name="childKeyIds">An enumerable containing the child key IDs respective to the childObjects parameter</param>
		public KeyIdContainer(ViewpointRecordBase parentObject, long keyId, IEnumerable<ViewpointRecordBase> childObjects, IEnumerable<long> childKeyIds)
		{
			if (parentObject == null)
				throw new ArgumentNullException(nameof(parentObject));

			if (childObjects == null)
				throw new ArgumentNullException(nameof(childObjects));

			if (childKeyIds == null)
				throw new ArgumentNullException(nameof(childKeyIds));

			ParentObject = parentObject;
			KeyId = keyId;

			// Materialises each sequence once, so counting and indexing do not enumerate it again.
			var childObjectsList = childObjects as IList<ViewpointRecordBase> ?? childObjects.ToList();
			var childKeyIdsList = childKeyIds as IList<long> ?? childKeyIds.ToList();

			// Children and key IDs are paired by position, so the counts must match.
			if ((childKeyIdsList.Count()) != childObjectsList.Count())
				throw new ArgumentException("Must pass in the same number of child objects and child key IDs");

			// Child i maps to key ID i. A child object passed twice makes ToDictionary throw.
			_childKeyIds = childObjectsList.ToDictionary(c => c, c => childKeyIdsList[childObjectsList.IndexOf(c)]);
		}

		public void AddChildObject(ViewpointRecordBase childObject, long keyId)
		{
			if (childObject == null)
				throw new ArgumentNullException(nameof(childObject));

			if (ParentObject == null)
				throw new NullReferenceException("The parent is null so child additions are not allowed for your key set.");

			// Builds a new dictionary instead of mutating, so a ChildKeyIds reference taken
			// earlier keeps its old contents. Adding a child already present throws.
			var newChildKeyIds = _childKeyIds.ToDictionary(x => x.Key, y => y.Value);
			newChildKeyIds.Add(childObject, keyId);
			_childKeyIds = newChildKeyIds;
		}

		public ViewpointRecordBase ParentObject { get; }
		/// <summary>
		/// KeyId can be reassigned, while the parent stays fixed after construction.
		/// </summary>
		public long KeyId { get; set; }
		private IReadOnlyDictionary<ViewpointRecordBase, long> _childKeyIds { get; set; }
		public IReadOnlyDictionary<ViewpointRecordBase, long> ChildKeyIds => _childKeyIds;
	}
}
