/*
 * Lists where a job runs: in process, or handed to another runner or host. The three weighted
 * Kubernetes members use values far outside 0 to 5, so stored numbers must stay as they are.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum RunnerType
	{
		InProc = 0,
		DelegateToOutsideServiceRunner = 1,
		DelegateToServiceRunnerHost = 2,
		DelegateToServiceRunnerHostCoordinator = 3,
		DelegateToKubernetesJob = 4,
		OnPremAgent = 5,
		DelegateToKubernetesJob25Weight = 425,
		DelegateToKubernetesJob50Weight = 450,
		DelegateToKubernetesJob75Weight = 475
	}
}
