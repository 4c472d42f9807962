/*
 * Class marker flagging job types that cannot run ad hoc.
 */
using System;

namespace PriviNia.Core.Scheduler
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CannotRunAdHocAttribute : Attribute
    {
    }
}
