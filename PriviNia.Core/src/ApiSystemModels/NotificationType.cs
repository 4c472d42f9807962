/*
 * Lookup entity giving a notification type an Id, name and description.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public class NotificationType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
