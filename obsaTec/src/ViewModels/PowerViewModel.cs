/*
 * Shows and edits the power source of a device state. CurrentPowerName and ImageSource both map
 * PowerStateOn: 1 to the main entry, 2 to the AKB entry and any other value to the off entry. The
 * name and IsShowOnMain properties write straight into DevState, which is saved to slot 0 when
 * back is pressed.
 */
using Core;
using obsaTec.Database;
using obsaTec.Models;
using System.Text;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
	public class PowerViewModel : CoreViewModel
	{
		string imageSource;

		/// <summary>
		/// Replaced by SetSensorToDisplay; every other property reads it, so it must not be null.
		/// </summary>
		public DeviceState DevState { get; set; }

		public string Title
		{
			get
			{
				return TranslateCommon.GetString("Power");
			}
		}

		public PowerViewModel()
		{
			SetSensorToDisplay();
		}

		public string CurrentPowerName
		{
			get
			{
				// For example, PowerStateOn 0 or 3 both fall to the default case and show
				// OffPowerName.
				switch (DevState.PowerStateOn)
				{
					case 1:
						return MainPowerName;
					case 2:
						return AkbPowerName;
					default:
						return OffPowerName;
				}
			}
		}

		public string ImageSource
		{
			get { return imageSource; }
			set
			{
				imageSource = value;
				raisePropertyChanged(nameof(ImageSource));
			}
		}

		public string MainPowerName { get { return DevState.PowerOnName; } set { DevState.PowerOnName = value; } }
		public string AkbPowerName { get { return DevState.PowerAkbName; } set { DevState.PowerAkbName = value; } }
		public string OffPowerName { get { return DevState.PowerOffName; } set { DevState.PowerOffName = value; } }

		public bool IsShowOnMain { get { return DevState.IsPowerMain; } set { DevState.IsPowerMain = value; } }

		/// <summary>
		/// A null argument creates a default state with PowerStateOn 1, shown on main. ImageSource
		/// is set through its field, so no change notice is raised.
		/// </summary>
		internal void SetSensorToDisplay(DeviceState devState = null)
		{
			if (devState == null)
				devState = new DeviceState { PowerOnName = "Основное", PowerAkbName = "АКБ", PowerOffName = "Тревога", PowerStateOn = 1, IsPowerMain = true };
			DevState = devState;
			imageSource = (DevState.PowerStateOn == 1) ? "Oval" : (DevState.PowerStateOn == 2) ? "OvalOff" : "AlertState";
		}

		private void SaveToDbPower()
		{
			DataHelper.Instance.SaveDeviceState(DevState, 0);
		}

		/// <summary>
		/// Saves before leaving, so name edits persist only when back is pressed.
		/// </summary>
		public override bool HandleBackPressed(Page page)
		{
			SaveToDbPower();
			return base.HandleBackPressed(page);
		}
	}
}
