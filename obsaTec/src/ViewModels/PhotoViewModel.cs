/*
 * Switches the photo page between a button view and an image view. A photo command hides the
 * buttons, and the back command or back button shows them again; only from the button view does
 * back reach the menu.
 */
using Core;
using Xamarin.Forms;
using System;
using System.Windows.Input;
using obsaTec.Models;

namespace obsaTec.ViewModels
{
	public class PhotoViewModel : CoreViewModel
	{
		bool isButtonsVisible;

		/// <summary>
		/// The setter also raises IsImageVisible, which is always its inverse.
		/// </summary>
		public bool IsButtonsVisible
		{
			get { return isButtonsVisible; }
			set
			{
				isButtonsVisible = value;
				raisePropertyChanged(nameof(IsButtonsVisible));
				raisePropertyChanged(nameof(IsImageVisible));
			}
		}

		public bool IsImageVisible
		{
			get { return !IsButtonsVisible; }
		}

		public PhotoViewModel()
		{
			IsButtonsVisible = true;
			GetPhotoCommand = new Command<string>(GetPhoto);
		}

		/// <summary>
		/// In image view, back only returns to the buttons. Otherwise it toggles the menu and
		/// counts as handled if the menu is now shown.
		/// </summary>
		public override bool HandleBackPressed(Page page)
		{
			if (IsImageVisible)
			{
				IsButtonsVisible = true;
				return true;
			}
			App.Instance.ToggleMenu();
			return App.Instance.IsMenuShown || base.HandleBackPressed(page);
		}

		public ICommand BackCommand
		{
			get
			{
				return new Command(() => { IsButtonsVisible = true; });
			}
		}

		public ICommand GetPhotoCommand { get; private set; }

		/// <summary>
		/// Convert.ToInt32 returns 0 for null and throws on non-numeric text.
		/// </summary>
		void GetPhoto(string value)
		{
			int correctValue = Convert.ToInt32(value);
			ShowPhoto(correctValue);
		}

		void ShowPhoto(int num)
		{
			IsButtonsVisible = false;
		}
	}
}
