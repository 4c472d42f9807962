using System.Collections.Generic;

namespace PriviNia.Core.ConnectorService
{

    /// <summary>
    /// A (very) simple thread lock around a list.
    /// </summary>
    public class SimpleLockedList<T>
    {
        #region

        /// <summary>
        /// The lock object
        /// </summary>
        public object _lockObject = new object();

        /// <summary>
        /// The List property hands out this list without locking, so callers enumerating it must
        /// hold _lockObject themselves.
        /// </summary>
        private List<T> _list = new List<T>();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <value>The list</value>
        public IReadOnlyCollection<T> List => _list;

        /// <summary>
        /// Gets a value indicating whether this instance has items.
        /// </summary>
        /// <value><c>true</c> if this instance has items; otherwise, <c>false</c>.</value>
        public bool HasItems
        {
            get
            {
                lock (_lockObject)
                {
                    // The count is read under the lock but may be stale as soon as the lock is
                    // released.
                    return _list.Count > 0;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the item to the list.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            lock (_lockObject)
            {
                _list.Add(item);
            }
        }

        public void Remove(T item)
        {
            lock (_lockObject)
            {
                // Removes only the first equal item; does nothing if the item is absent.
                _list.Remove(item);
            }
        }

        #endregion
    }

}
