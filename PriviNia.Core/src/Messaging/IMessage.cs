namespace PriviNia.Core.Messaging
{
    /// <summary>
    /// Marks a class as a message sent over the message queue.
    /// </summary>
    public interface IMessage
    {
    }
}
