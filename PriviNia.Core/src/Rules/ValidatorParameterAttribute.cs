/*
 * Class attribute that declares one parameter: its name, its expected type and a Required flag
 * that defaults to false. A class may carry several of these.
 */
using System;

namespace PriviNia.Core.Rules
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ValidatorParameterAttribute : Attribute
    {
        public string ParameterName { get; }
        public Type Type { get; }
        public bool Required { get; set; }

        public ValidatorParameterAttribute(string parameterName, Type type)
        {
            ParameterName = parameterName;
            Type = type;
        }
    }
}
