/*
 * Shows toast messages at the top of the screen through UserDialogs. The two methods differ only
 * in how long the toast stays visible.
 */
using Acr.UserDialogs;
using Core;

namespace obsaTec.Helpers
{
	public static class ToastHelper
	{
		public static void MakeAToast(string msg)
		{
			var toastConfig = new ToastConfig(msg);
			// 5000 ms keeps this toast up for five seconds. The short variant below uses 3000 ms.
			toastConfig.SetDuration(5000);
			toastConfig.SetPosition(ToastPosition.Top);
			UserDialogs.Instance.Toast(toastConfig);
		}

		public static void MakeAShortToast(string msg)
		{
			var toastConfig = new ToastConfig(msg);
			toastConfig.SetDuration(3000);
			toastConfig.SetPosition(ToastPosition.Top);
			UserDialogs.Instance.Toast(toastConfig);
		}
	}
}
