/*
 * Outcome of linking a project: success flag, message and the new link's id; the message
 * constructor leaves Successful false.
 */
using System;

namespace PriviNia.Core.Cdx
{
    public class LinkProjectResult
    {
        public LinkProjectResult()
        {
        }

        public LinkProjectResult(string message)
        {
            Message = message;
        }

        public bool Successful { get; set; }
        public string Message { get; set; }
        public Guid ProjectLinkId { get; set; }
    }
}
