/*
 * Declares asynchronous login on a remote device from scanned data, and a user alert delivered
 * through a two-string message callback.
 */
using System;
using System.Threading.Tasks;

namespace Core.Services
{
    public interface IRealtimeService
    {
        Task LoginOnRemoteDeviceAsync(string scannedData, string uid = "", string dealershipId = "");

        Task AlertUserAsync(Action<string, string> messageAction);

    }
}
