/*
 * Validator metadata attribute that passes its name to the base and always reports
 * ValidatorType.User.
 */
namespace PriviNia.Core.Rules
{
    public class UserValidatorAttribute : ValidatorMetadataAttribute
    {
        public UserValidatorAttribute(string validatorName) : base(validatorName)
        {
        }

        public override ValidatorType ValidatorType => ValidatorType.User;
    }
}
