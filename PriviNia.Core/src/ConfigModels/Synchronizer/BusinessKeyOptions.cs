/*
 * Describes one business-key column for a synchronizer: which target column holds the key, whether
 * comparisons are case-sensitive, and how null values compare.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using SqlGenerator;

namespace PriviNia.Core.ConfigModels.Synchronizer
{
    public class BusinessKeyOptions
    {
        /// <summary>
        /// SyncOptions carries an array of these, one entry per key column.
        /// </summary>
        [Title("Target column name")]
        [Description("This marks the target column as being the business key for this synchronizer.")]
        public virtual string TargetColumnName { get; set; }
        /// <summary>
        /// Has no initializer, so it takes the enum's default member unless it is set.
        /// </summary>
        [Title("Case sensitivity option")]
        [Description("Determines whether or not the business key is case sensitive.")]
        public CaseSensitivitySetting CaseSensitivitySetting { get; set; }

        /// <summary>
        /// Defaults to NullValuesAreConsideredEqual, so two null keys still match. Normal follows plain SQL,
        /// where null never equals null.
        /// </summary>
        [Title("Equality option")]
        [Description("How the system determines if two business keys are equal. Defaults to treating null values as " +
                     "equal. For example: if Email from the source table and Email in the destination table are both null, " +
                     "then the records are considered equal, unless set to Normal (SQL does not normally treat two null " +
                     "columns as equal.)")]
        public EqualitySetting BusinessKeyEqualitySetting { get; set; } = EqualitySetting.NullValuesAreConsideredEqual;
    }
}
