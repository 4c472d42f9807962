/*
 * Validator metadata attribute whose type is fixed to System. It only passes the validator name to
 * its base.
 */
namespace PriviNia.Core.Rules
{
    public class SystemValidatorAttribute : ValidatorMetadataAttribute
    {
        public SystemValidatorAttribute(string validatorName) : base(validatorName)
        {
        }

        public override ValidatorType ValidatorType => ValidatorType.System;
    }
}
