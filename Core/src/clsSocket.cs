/*
 * Declares only a delegate that carries a socket message as an object.
 */
using Core.Services;
using Core.Models;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace Core
{
    public delegate void SocketEventHandler(object message);
}
