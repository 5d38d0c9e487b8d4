/*
 * Declares SMS sending with and without a result callback, an event carrying a message string, and
 * a query for SIM information.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Core.Models;

namespace Core
{
    public delegate void SMSEventHandler(string message);

    public interface ISmsService
    {
        bool Send(string phoneNumber, string msg);
        bool SendWithCB(string phoneNumber, string msg, Action<bool> callback);
        event SMSEventHandler ReceiveSms;
        List<SimInfo> GetSimInfo();

    }
}
