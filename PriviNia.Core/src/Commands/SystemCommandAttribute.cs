/*
 * Tags a class with a command name given to the constructor.
 */
using System;

namespace PriviNia.Core.Commands
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SystemCommandAttribute : System.Attribute
    {
        public SystemCommandAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Get-only, so the name stays as constructed; a null name is stored unchecked.
        /// </summary>
        public string Name { get;  }
    }
}
