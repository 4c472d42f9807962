namespace PriviNia.Core.SqlGenerator {
	using System;

	/// <summary>
	/// This class extends Exception and provides a specific exception
	/// dealing with a mis-match between a joined system key and the
	/// organization id associated with the join.
	/// </summary>
	public class SystemKeyOrganizationIdJoinException : Exception {
		//
		// Public methods
		//

		/// <summary>
		/// This constructor sets the default message. 
		/// </summary>
		public SystemKeyOrganizationIdJoinException() {
		}

		/// <summary>
		/// This constructor takes a string containing the exception
		/// message.
		/// </summary>
		/// <param name="message">
		/// A string containing the exception message.
		/// </param>
		public SystemKeyOrganizationIdJoinException( string message ) : base( message ) {
		}

		/// <summary>
		/// This constructor takes a string containing the exception
		/// message and a reference to the inner exception object.
		/// </summary>
		/// <param name="message">
		/// A string containing the exception message.
		/// </param>
		/// <param name="inner">
		/// A reference to the inner exception object.
		/// </param>
		public SystemKeyOrganizationIdJoinException( string message, Exception inner ) : base( message, inner ) {
		}
	}
}
