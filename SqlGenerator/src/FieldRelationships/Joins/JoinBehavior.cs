/*
 * Abstract base that holds a join's JoinSetting and EqualitySetting, which are set by the
 * constructor and only changeable by subclasses, and leaves each subclass to produce the generated
 * value pairs for a source and destination table.
 */
namespace SqlGenerator.FieldRelationships.Joins
{
    public abstract class JoinBehavior
    {
        public abstract string GetGeneratedValuePairs(ITable sourceTableInfo, ITable destinationTableInfo);
        public JoinSetting JoinSetting { get; protected set; }
        public EqualitySetting JoinEqualitySetting { get; protected set; }

        protected JoinBehavior(JoinSetting joinSetting, EqualitySetting joinEqualitySetting)
        {
            JoinSetting = joinSetting;
            JoinEqualitySetting = joinEqualitySetting;
        }
    }
}
