/*
 * Marks a property as holding encrypted data; the attribute carries no settings.
 */
using System;

namespace PriviNia.Core.ServiceDatabase
{
    [AttributeUsage(AttributeTargets.Property)]
    public class Encrypted : Attribute
    {
        public Encrypted()
        {

        }
    }
}
