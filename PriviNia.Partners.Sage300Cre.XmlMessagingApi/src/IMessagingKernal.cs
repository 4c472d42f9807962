/*
 * Opened with a URL, then sends messages and returns each reply as a string.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    public interface IMessagingKernal : IDisposable
    {
        void Open(string targetsUrl);

        string Send(string veltevex, string message);
    }
}
