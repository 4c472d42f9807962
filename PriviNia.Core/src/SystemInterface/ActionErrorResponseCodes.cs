namespace PriviNia.Core.SystemInterface
{
	/// <summary>
	/// The values are human-readable strings compared exactly; UserDefined has no space, unlike the
	/// others.
	/// </summary>
	public static class ActionErrorResponseCodes
	{
		public const string BadRequest = "Bad Request";
		public const string Unauthorized = "Unauthorized";
		public const string NotFound = "Not Found";
		public const string UserDefined = "UserDefined";

		/// <summary>
		/// Use this code when exceptions are said and done because we can't detect what went wrong prior to calling the operation.
		/// If we can detect that something went wrong prior to calling the operation, we should use one of our other possible
		/// response codes if its semantics are close enough to what we want to indicate.
		/// </summary>
		public const string UnexpectedError = "Unexpected Error";
	}
}
