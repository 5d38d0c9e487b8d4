/*
 * Defines share channels, a completion delegate and a service that shares items or logs, reporting
 * the channel and a completion flag through an Action with the same shape as that delegate.
 */
using System;
namespace Core
{
    public enum ShareChannel { Email, Sms, Facebook, Twitter, Generic }
    public delegate void ShareServiceCompletedDelegate(ShareChannel shareType, bool completed);

    public interface IShareService
    {
        void Share(ShareItem item, Action<ShareChannel, bool> onComplete);

        bool IsSupported { get; }

        void ShareLogs(ShareItem item, Action<ShareChannel, bool> onComplete);
    }
}
