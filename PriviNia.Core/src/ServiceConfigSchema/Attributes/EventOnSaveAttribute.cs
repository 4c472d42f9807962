/*
 * Carries one boolean, fixed at construction and read through RaiseEvent; it may be applied once
 * per class and is not inherited.
 */
using System;

namespace PriviNia.Core.ServiceConfigSchema.Attributes;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class EventOnSaveAttribute : Attribute
{
    private readonly bool eventOnSave;

    public EventOnSaveAttribute(bool positionalString)
    {
        eventOnSave = positionalString;
    }

    public bool RaiseEvent
    {
        get { return eventOnSave; }
    }
}
