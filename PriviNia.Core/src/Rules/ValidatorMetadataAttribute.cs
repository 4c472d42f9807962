/*
 * Abstract class attribute that names a validator and holds an optional default queue name.
 * Derived attributes fix the validator type, and the internal constructor keeps derivation inside
 * the assembly.
 */
using System;

namespace PriviNia.Core.Rules
{
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class ValidatorMetadataAttribute : Attribute
    {
        internal ValidatorMetadataAttribute(string validatorName)
        {
            ValidatorName = validatorName;
        }

        public string ValidatorName { get; }

        public abstract ValidatorType ValidatorType { get; }

        public string DefaultQueueName { get; set; }
    }
}
