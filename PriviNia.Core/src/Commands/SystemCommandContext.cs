using PriviNia.Core.ApiSystemModels;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Core.Commands
{
	/// <summary>
	/// Request and SystemConfig may be unset, since the documentation says each is present only "if
	/// any".
	/// </summary>
	public interface ISystemCommandContext<TRequest, TSystemConfig>
	{
		/// <summary>
		/// Gets the SystemConfiguration object stored in core.SystemConfigurations
		/// </summary>
		SystemConfiguration SystemConfiguration { get; }

		/// <summary>
		/// Gets the IOrganizationContext record representing the CDX Subscriber making the request.
		/// </summary>
		IOrganizationContext SubscriberContext { get; }

		/// <summary>
		/// Gets the request that was made (if any).
		/// </summary>
		TRequest Request { get; }

		/// <summary>
		/// Gets the SystemConfig that was issued as part of the CDX configuration process (if any).
		/// </summary>
		TSystemConfig SystemConfig { get; }
	}

	/// <summary>
	/// Contains information about the expected location of SystemCommand parameter object
	/// data.
	/// </summary>
	public enum SourceType
	{
		/// <summary>
		/// The parameters typically would come from the SystemConfig object (if the ISystemCommand supports this).
		/// </summary>
		SystemConfig = 1,

		/// <summary>
		/// The parameters typically would come from the Request object (if the ISystemCommand supports this).
		/// </summary>
		Request = 2,

		/// <summary>
		/// The parameters are not provided via the request (such as comes from the UI). Instead, they should come
		/// from the target server as the result of invoking different service endpoints.
		/// </summary>
		TargetSystem = 3,

		/// <summary>
		/// The error lies in the data given to the command (its system config or request).
		/// </summary>
		InputData = 4,

		/// <summary>
		/// The error was found by the command's own checks or code.
		/// </summary>
		Internal = 5,

		/// <summary>
		/// The error came back from the partner system's API.
		/// </summary>
		PartnerApi = 6
	}

	/// <summary>
	/// Values start at 1, so 0 matches no error description.
	/// </summary>
	public enum ErrorDescriptionType
	{
		/// <summary>
		/// Indicates the value This error response occurs when we fail to interpret what
		/// was submitted -- typically missing or unexpected data elements in the JSON.
		/// </summary>
		Invalid = 1,

		/// <summary>
		/// Indicates a poorly formatted or missing required field.
		/// </summary>
		Required = 2,

		/// <summary>
		/// A value did not pass the command's validation.
		/// </summary>
		ValidationException = 3,

		/// <summary>
		/// The application (the command or the partner system it called) reported an error.
		/// </summary>
		AppError = 4,
	}

	/// <summary>
	/// Values are explicit and not in declaration order: error states fall in 15–20 and success is
	/// 30. Keep existing numbers stable when adding members.
	/// </summary>
	public enum SystemCommandRequestResultType
	{
		#region Success States

		/// <summary>
		/// The request was processed and the success ran to work.
		/// </summary>
		Succeeded = 30,

		#endregion

		#region Error States

		/// <summary>
		/// An implementing teams should be thrown if an implementation team
		/// has not registered a handler to process a particular request
		/// (i.e. there is no code anywhere that is looking for this request type).
		/// </summary>
		HandlerNotFound = 15,

		/// <summary>
		/// Any number of possible exceptions can occur before the command itself
		/// executes. This outcome ideally will not occur often other than in development,
		/// but allows us to have a generic error category for this.
		/// </summary>
		FatalErrorBeforeCommandExecution = 16,

		/// <summary>
		/// An exception was thrown while the ISystemCommand was running.
		/// This result type should not be returned if the command/if the command itself simply
		/// retured an unsuccessful/unsuccessful response. Instead, it is only for actual exceptions
		/// that occur during the command execution that are handled by the SystemCommandRequestQueueExecutor.
		/// </summary>
		FatalErrorDuringCommandExecution = 20,

		/// <summary>
		/// The command's request object or system config object did not pass system validation.
		/// </summary>
		ValidationFailed = 18,

		/// <summary>
		/// The command took longer than the maximum allotted time to execute.
		/// </summary>
		TimedOut = 17,

		/// <summary>
		/// The partner system's API refused or failed the request that the command sent it.
		/// </summary>
		BadRequestToPartnerApi = 19,

		#endregion
	}
}
