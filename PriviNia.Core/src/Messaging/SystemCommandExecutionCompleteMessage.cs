/*
 * Reports a finished system command: the command result paired with the request id it answers,
 * both fixed at construction.
 */
using PriviNia.Core.Commands;

namespace PriviNia.Core.Messaging
{
    public class SystemCommandExecutionCompleteMessage : IMessage
    {
        public SystemCommandResult Result { get; }

        public string RequestId { get; }

        public SystemCommandExecutionCompleteMessage(SystemCommandResult result, string requestId)
        {
            Result = result;
            RequestId = requestId;
        }
    }
}
