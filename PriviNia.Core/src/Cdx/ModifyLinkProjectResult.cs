/*
 * Outcome of changing a project link; the message-only constructor leaves Successful at its
 * default of false.
 */
namespace PriviNia.Core.Cdx
{
    public class ModifyLinkProjectResult
    {
        public ModifyLinkProjectResult()
        {
            
        }

        public ModifyLinkProjectResult(string message)
        {
            Message = message;
        }

        public bool Successful { get; set; }
        public string Message { get; set; }
    }
}
