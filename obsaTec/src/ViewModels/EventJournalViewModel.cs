/*
 * Shows the event journal: it loads every stored event into JournalEvent rows, then filters them
 * by a date range and by a sender picked from a list. LoadEvents is the only method that fills the
 * cached `events` list, and it runs from Init, LoadEventsCommand and Clear. ShowEvents filters
 * that cached list without querying again, so Init must run before ShowEvents. Each row also
 * carries HasVideoOrPhoto, which needs a device lookup for every event.
 */
using Core;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Models;
using obsaTec.Models.Enums;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace obsaTec.ViewModels
{
	public class EventJournalViewModel : CoreViewModel
	{
		/// <summary>
		/// Raw events from the last LoadEvents. ShowEvents filters this list rather than the
		/// current EventsList, so narrowing the filter twice still starts from all events.
		/// </summary>
		private List<LogEvents> events { get; set; }

		public List<JournalEvent> EventsList { get; set; }

		public ICommand LoadEventsCommand => GetCommand(() => LoadItems());

		public ICommand ClearCommand => GetCommand(() => Clear());

		public ICommand ShowEventsCommand => GetCommand(() => ShowEvents());

		private DateTime startDate = DateTime.Now;
		public DateTime StartDate
		{
			get => startDate;
			set { startDate = value; raisePropertyChanged("StartDate"); }
		}

		private DateTime endDate = DateTime.Now;
		public DateTime EndDate
		{
			get => endDate;
			set { endDate = value; raisePropertyChanged("EndDate"); }
		}

		/// <summary>
		/// Each read runs GetEventTypes again, which queries the database each time. Index 0 is
		/// always the "show all" entry, and ShowEvents takes it to mean no sender filter.
		/// </summary>
		public List<string> SendersList => GetEventTypes();

		private int selectedIndex;
		public int SelectedIndex
		{
			get => selectedIndex;
			set { selectedIndex = value; raisePropertyChanged("SelectedIndex"); }
		}

		/// <summary>
		/// The picker index maps into this order: the "show all" entry, all device names, then the
		/// inputs, outputs and sensors of the device App._deviceId only.
		/// </summary>
		private List<string> GetEventTypes()
		{
			List<string> output = new List<string>();
			output.Add("Показать все");
			var devices = DataHelper.Instance.GetDevices();
			var device = DataHelper.Instance.GetDeviceState(App._deviceId);
			foreach (var dev in devices)
			{
				output.Add(dev.Name);
			}
			foreach (var input in device.InputsStates)
			{
				output.Add(input.Name);
			}
			foreach (var output_ in device.OutputsStates)
			{
				output.Add(output_.Name);
			}
			foreach (var sensor in device.SensorStates)
			{
				output.Add(sensor.Name);
			}
			return output;
		}

		private int backPressedTimes;
		/// <summary>
		/// ToggleMenu runs on every press. When the menu ends up hidden, the first counted press
		/// shows a toast and starts a one-shot 3-second timer. The timer returns false so it fires
		/// once, and it resets the count unless it reached 2. A second press inside that window
		/// hands off to the base handler.
		/// </summary>
		public override bool HandleBackPressed(Page page)
		{
			App.Instance.ToggleMenu();
			backPressedTimes++;
			if (!App.Instance.IsMenuShown)
			{
				if (backPressedTimes == 1)
				{
					Services.DependencyToastHelper.MakeAShortToast(TranslateCommon.GetString("MenuToast"), TranslateCommon.GetString("BackToast"));
					Device.StartTimer(new TimeSpan(0, 0, 3), () =>
					{
						if (backPressedTimes != 2)
						{
							backPressedTimes = 0;
						}
						return false;
					});
				}
				else
				{
					return base.HandleBackPressed(page);
				}
			}
			else
			{
				// A press while the menu is shown starts no window, so it is not counted.
				backPressedTimes = 0;
			}
			return true;
		}

		public void Init()
		{
			EventsList = LoadEvents();
			raisePropertyChanged("SelectedDate");
			raisePropertyChanged("EventsList");
		}

		/// <summary>
		/// Sets IsBusy itself. Each event costs one GetDeviceById call through GetDeviceModelInf.
		/// </summary>
		private List<JournalEvent> LoadEvents()
		{
			IsBusy = true;

			events = DataHelper.Instance.GetAllEvents();

			List<JournalEvent> elements = new List<JournalEvent>();
			foreach (var item in events)
			{
				elements.Add(new JournalEvent
				{
					CreatedOn = item.CreatedOn,
					Id = item.Id,
					EventText = item.EventText,
					DeviceId = item.DeviceId,
					HasVideoOrPhoto = GetDeviceModelInf(item.DeviceId)
				});
			}
			IsBusy = false;
			return elements;
		}

		/// <summary>
		/// The two date checks reject the same case, a start day after the end day. Because the
		/// first returns, the "LesserDate" branch is never reached.
		/// </summary>
		private async void ShowEvents()
		{
			List<JournalEvent> elements = new List<JournalEvent>();

			if (startDate.Date > endDate.Date)
			{
				await DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("LargerDate"), "OK", false);
				startDate = DateTime.Now;
				raisePropertyChanged("StartDate");
				return;
			}

			if (endDate.Date < startDate.Date)
			{
				await DisplayAlert(TranslateCommon.GetString("AlertError"), TranslateCommon.GetString("LesserDate"), "OK", false);
				endDate = DateTime.Now;
				raisePropertyChanged("EndDate");
				return;
			}

			foreach (var item in events)
			{
				// Index 0 applies only the date range. Dates are compared by calendar day, so both
				// ends are inclusive: with start and end both 5 March, an event at 23:59 on 5
				// March is kept.
				if(selectedIndex == 0)
				{
					if (item.CreatedOn.Date >= startDate.Date)
					{
						if (item.CreatedOn.Date <= endDate.Date)
						{
							elements.Add(new JournalEvent
							{
								CreatedOn = item.CreatedOn,
								Id = item.Id,
								EventText = item.EventText,
								DeviceId = item.DeviceId,
								HasVideoOrPhoto = GetDeviceModelInf(item.DeviceId)
							});
						}
					}
				}
				else
				{
					if (item.CreatedOn.Date >= startDate.Date)
					{
						if (item.CreatedOn.Date <= endDate.Date)
						{
							// A sender matches by substring of EventText, either as listed or
							// lower-cased. For example, the name "Exit 2" matches text containing
							// "Exit 2" or "exit 2".
							if (item.EventText.Contains(SendersList[selectedIndex]) || item.EventText.Contains(SendersList[selectedIndex].ToLower()))
							{
								elements.Add(new JournalEvent
								{
									CreatedOn = item.CreatedOn,
									Id = item.Id,
									EventText = item.EventText,
									DeviceId = item.DeviceId,
									HasVideoOrPhoto = GetDeviceModelInf(item.DeviceId)
								});
							}
						}
					}
				}		
			}
			EventsList = elements;
			raisePropertyChanged("EventsList");
		}

		/// <summary>
		/// Returns false only for device type 1 and true for every other type.
		/// </summary>
		private bool GetDeviceModelInf(int deviceId)
		{
			var device = DataHelper.Instance.GetDeviceById(deviceId);
			if (device.DeviceType == 1)
				return false;
			else
				return true;
		}

		private void LoadItems()
		{
			// Skips a reload while one is already running.
			if (IsBusy)
				return;

			IsBusy = true;

			EventsList = LoadEvents();
			raisePropertyChanged("EventsList");

			IsBusy = false;
		}

		public async void Clear()
		{
			// Nothing is deleted unless the user confirms.
			var answer = await DisplayAlertPrompt(TranslateCommon.GetString("Attention!"), TranslateCommon.GetString("ActionConfirm"),
				TranslateCommon.GetString("AlertOK"), TranslateCommon.GetString("AlertCancel"));

			if (answer)
			{
				// The old bound list is emptied in place, then all stored events are deleted. The
				// reload brings both the cached events and EventsList into line with the emptied
				// store.
				EventsList.Clear();
				DataHelper.Instance.DeleteAllEvents();
				EventsList = LoadEvents();
				raisePropertyChanged("EventsList");
			}
		}

		public async void EventSelected(JournalEvent selectedEvent)
		{
			// The event's timestamp is the alert title and its text is the body.
			await DisplayAlert(selectedEvent.CreatedOn.ToString(), selectedEvent.EventText, "OK", false);
		}
	}
}
