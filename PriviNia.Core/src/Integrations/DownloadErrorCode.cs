namespace PriviNia.Core.Integrations
{
	/// <summary>
	/// These are used to distinguish download errors from regular action errors.
	/// 
	/// Instead of crafting our own version of HTTP response codes or whatever, we should just have our own
	/// custom error codes in a numeric range that does not overlap with what HTTP uses.
	/// </summary>
	public enum DownloadErrorCode
	{
		/// <summary>
		/// DuplicateCode is 50, well outside the HTTP status range as the documentation asks; keep
		/// new codes outside it too.
		/// </summary>
		None = 0,
		DuplicateCode = 50
	}
}
