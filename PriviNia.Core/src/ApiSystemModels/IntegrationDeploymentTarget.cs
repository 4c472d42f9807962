/*
 * Two deployment targets for an integration, valued 1 and 2.
 */
namespace PriviNia.Core.ApiSystemModels
{
    public enum IntegrationDeploymentTarget
    {
        IntegrationAccount = 1,
        CustomerAccount = 2
    }
}
