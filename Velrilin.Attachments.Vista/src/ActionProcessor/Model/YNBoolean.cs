namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    // Required to be uppercase letters matching file-record editor check option: N/Y
    public enum YNBoolean
    {
        /// <summary>
        /// Renaming or reordering these members changes the letter written out.
        /// </summary>
        Y,
        N
    }
}
