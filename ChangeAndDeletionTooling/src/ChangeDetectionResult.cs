/*
 * Carries one change detection outcome: the object (null for deletions), its identifier, and
 * whether it was created, updated, unchanged or deleted.
 */
using System;
using System.ComponentModel;

namespace ChangeAndDeletionTooling
{
    public class ChangeDetectionResult
    {
        /// <summary>
        /// Requires a non-blank identifier and a defined result type; the object itself may be
        /// null.
        /// </summary>
        public ChangeDetectionResult(object obj, string uniqueValue, ChangeDetectionResultType type)
        {
	        if (string.IsNullOrWhiteSpace(uniqueValue))
	        {
		        throw new ArgumentException("Value cannot be null or whitespace.", nameof(uniqueValue));
	        }

	        if (!Enum.IsDefined(typeof(ChangeDetectionResultType), type))
	        {
		        throw new InvalidEnumArgumentException(nameof(type), (int)type, typeof(ChangeDetectionResultType));
	        }

            Object = obj;
            UniqueValue = uniqueValue;
            Type = type;
        }

        public object Object { get; }
        public string UniqueValue { get; }
        public ChangeDetectionResultType Type { get; }
    }
}
