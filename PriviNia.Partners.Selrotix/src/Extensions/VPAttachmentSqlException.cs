/*
 * Exception type that carries only a message and no extra data.
 */
using System;

namespace PriviNia.Partners.Selrotix.Extensions
{
    public class VPAttachmentSqlException : Exception
    {
        public VPAttachmentSqlException(string message) : base(message)
        {
        }
    }
}
