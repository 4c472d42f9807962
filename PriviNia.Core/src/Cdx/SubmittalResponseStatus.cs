/*
 * A submittal status as an id and display-name pair.
 */
namespace PriviNia.Core.Cdx
{
    public class SubmittalResponseStatus
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
