using System;
using System.Data.SqlClient;
using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Partners.Selrotix.Extensions
{
    /// <summary>
    /// Represents errors that occur while getting Viewpoint objects from conformed objects
    /// </summary>
    public abstract class ConformedRecordException : Exception
    {
        /// <summary>
        /// Abstract so callers can catch every lookup failure through this one base type.
        /// </summary>
        protected ConformedRecordException(string message) : base(message) { }
    }

    /// <summary>
    /// Thrown when a conformed object is passed to a method, but it is sourced from a different system
    /// </summary>
    public class WrongConformedRecordSourceException : ConformedRecordException
    {
        public WrongConformedRecordSourceException(string message) : base(message) { }
    }

    /// <summary>
    /// Thrown when we attempt to find a Viewpoint object for a given conformed object,
    /// but it cannot be found when looking in Viewpoint
    /// </summary>
    public class ConformedRecordNotFoundException : ConformedRecordException
    {
        public ConformedRecordNotFoundException(string message) : base(message) { }
    }

    /// <summary>
    /// Thrown when a Tracking entry does not have a valid Viewpoint ID in the ImportedRecordId field
    /// </summary>
    public class TrackingHasInvalidRecordIdException : ConformedRecordException
    {
        /// <summary>
        /// Used when ImportedRecordId cannot be read as a Viewpoint ID.
        /// </summary>
        public TrackingHasInvalidRecordIdException(string message) : base(message) { }
    }

    /// <summary>
    /// Thrown when a Tracking entry is not found
    /// </summary>
    public class TrackingNotFoundException : ConformedRecordException
    {
        /// <summary>
        /// Used when the expected Tracking entry is absent.
        /// </summary>
        public TrackingNotFoundException(string message) : base(message) { }
    }
}
