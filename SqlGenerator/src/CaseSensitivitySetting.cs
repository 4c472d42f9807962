/*
 * Option enums for case-sensitive comparison and for treating null values as equal.
 */
namespace SqlGenerator
{
    public enum CaseSensitivitySetting
    {
        Normal,
        IsCaseSensitive
    }

    public enum EqualitySetting
    {
        Normal,
        NullValuesAreConsideredEqual
    }
}
