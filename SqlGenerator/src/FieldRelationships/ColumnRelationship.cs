using System;
using SqlGenerator.Exceptions;
using SqlGenerator.Transforms;

namespace SqlGenerator.FieldRelationships
{
    /// <summary>
    /// Base for one destination-column mapping: its transform, business-key flags and
    /// change-compare flag.
    /// </summary>
    public abstract class ColumnRelationship
    {
        public abstract Type DestinationColumnType { get; }

        protected ColumnRelationship()
        {
            BusinessKeyEqualitySetting = EqualitySetting.Normal;
            BusinessKeyCaseSensitivitySetting = CaseSensitivitySetting.Normal;
        }

        /// <summary>
        /// Identifies whether or not this field is part of the unique id for this row in the database.
        /// </summary>
        public bool IsBusinessKey { get; set; }

        /// <summary>
        /// Determines whether the generated sql for this model should be equal to the object or not.
        /// </summary>
        public EqualitySetting BusinessKeyEqualitySetting { get; set; }

        public CaseSensitivitySetting BusinessKeyCaseSensitivitySetting { get; set; }
        /// <summary>
        /// Identifies whether or not the generated MERGE statement should include this field in the
        /// NOT MATCHED IN SOURCE clause. This should be used for any fields that actually represent data.
        /// Essentially, this will include fields that can/should be updated to keep the destination in sync
        /// with the source in the case that the object is deleted or is no longer part of the data stream.
        /// </summary>
        public bool IsChangeCompareField { get; set; }

        public ITransform Transform { get; protected set; }

        internal void EnsureNotMapped()
        {
            // A relationship takes exactly one transform; this guard is what enforces it.
            if (Transform != null)
                throw new AlreadyMappedException("This ModelMapper has already been mapped to a transformation of type " + Transform.GetType().Name);
        }
    }
}
