/*
 * Sends messages and subscribes callbacks by message type. SubscribeTo returns an IDisposable for
 * each subscription, and the manager is itself IDisposable.
 */
using System;
using System.Threading.Tasks;

namespace PriviNia.Core.Messaging
{
	[Obsolete("There are much better abstractions for message queue pub/sub management. This one has run its course.")]
	public interface IMessageManager : IDisposable
	{
		void SendMessage<T>(T obj) where T : class;

		IDisposable SubscribeTo<T>(Func<T, Task> callback) where T : class;
	}
}
