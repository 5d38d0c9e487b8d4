/*
 * Exception type carrying the resource keys for a no-network error's title and message.
 */
using System;
namespace Core.Exceptions
{
    public class NoNetworkException : Exception
    {
       public  const string TitleKey = "Error";
		public const string MessageTextKey = "NoNetworkConnection";
    }
}
