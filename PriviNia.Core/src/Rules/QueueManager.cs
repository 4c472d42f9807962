/*
 * Declares an empty class with no members and no behaviour.
 */
namespace PriviNia.Core.Rules
{
    public class QueueManager
    {
    }
}
