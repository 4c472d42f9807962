namespace Velrilin.Attachments.JsonUtilities
{
    /// <summary>
    /// A <see cref="ChildForJoin"/> whose matched child is merged into the parent's custom field object.
    /// </summary>
    public class CustomFieldChildForJoin : ChildForJoin
    {
        public CustomFieldChildForJoin()
        {
            // Default name for the merged object; callers may still override it with
            // ParentProperty.
            ParentPropertyNameToCreate = "__custom_fields";
        }
    }
}
