/*
 * Drives the screen for a single output. It shows the output's state and switches it on, off or on
 * for a time, either over the socket connection or by SMS, and it saves the output's names and
 * main-screen flag. SetDataForExit must run first, since every property reads State. Replies
 * arrive later. The socket path attaches a handler after sending, and the handler detaches on the
 * matching reply or any error. The SMS path listens for ReceiveSms on Android, while on other
 * platforms it sets Flag, which OnAppearing turns into a prompt. UpdateStateOn then refreshes the
 * bound properties and stores the state and a journal event.
 */
using Core;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Enums;
using obsaTec.Models;
using obsaTec.Models.Enums;
using obsaTec.Models.SocketModels;
using obsaTec.Services;
using obsaTec.Styles;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
	public class ExitViewModel : CoreViewModel
	{
		public OutputState State { get; set; }

		private Color statusColor;
		private string imageSource;
		/// <summary>
		/// Marks an SMS action still pending on platforms other than Android. OnAppearing consumes
		/// it once.
		/// </summary>
		private SmsCommand Flag;

		public ICommand ExitOnCommand => GetCommand(() => ExitOn());

		public ICommand ExitOffCommand => GetCommand(() => ExitOff());

		public ICommand ExitOnTimeCommand => GetCommand(() => ExitOnTime());

		/// <summary>
		/// Zero means no time limit. In ExitOn, any nonzero value sets IsOnTime.
		/// </summary>
		public TimeSpan ExitTime { get; set; }

		public ExitViewModel()
		{
		}

		/// <summary>
		/// Uses the output's own on and off names. Any state other than On, Alarm or Off gives the
		/// "CheckState" text.
		/// </summary>
		public string CurrentStatus
		{
			get
			{
				if (State.IsOn == SensorIsOn.On)
					return State.OnStateName;
				if (State.IsOn == SensorIsOn.Alarm)
					return TranslateCommon.GetString("Alarm");
				if (State.IsOn == SensorIsOn.Off)
					return State.OffStateName;
				return TranslateCommon.GetString("CheckState");
			}
		}

		public Color StatusColor
		{
			get => statusColor;
			set { statusColor = value; raisePropertyChanged("StatusColor"); }
		}

		internal void OnAppearing()
		{
			// Only ExitAction does anything. Flag is reset right away so the message shows once,
			// and the alert is not awaited.
			switch (Flag)
			{
				case SmsCommand.Default:
					break;
				case SmsCommand.ExitAction:
					DisplayAlert(TranslateCommon.GetString("SmsValue"), TranslateCommon.GetString("ExitActionMessage"), TranslateCommon.GetString("AlertOK"), false);
					Flag = SmsCommand.Default;
					break;
				default:
					break;
			}
		}

		public bool DevicePlatform { get => App.PlatformIsAndroid; }

		public string ImageSource
		{
			get => imageSource;
			set { imageSource = value; raisePropertyChanged("ImageSource"); }
		}

		private async void ExitOn()
		{
			if (!App.Instance.UseOnlySMS)
			{
				// IsOnTime follows ExitTime: 1 minute 30 sends Time 00:01:30 with IsOnTime true,
				// while zero sends false.
				App.Instance.SocketHelper.Send(new OutputOn() { DeviceId = App._deviceId, Number = State.Number, IsOnTime = this.ExitTime != default(TimeSpan), Time = ExitTime, IsOn = 1 }, SocketMessageType.OutputOn);
				SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
			}
			else
			{
				if (!SmsHelper.CheckSim())
				{
					await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"), false);
					return;
				}
				// The SMS path passes 0 as the duration. Timed SMS switching is done by
				// ExitOnTime.
				if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.ExitAction(State.Number, true, 0)))
				{
					await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"), false);
					return;
				}
				// Android reads the reply SMS in the app. Elsewhere the user is prompted the next
				// time the screen appears.
				if (App.PlatformIsAndroid)
					SmsHelper.ReceiveSms += ExitOnReceive;
				else
					Flag = SmsCommand.ExitAction;
			}
		}

		private async void ExitOff()
		{
			if (!App.Instance.UseOnlySMS)
			{
				// Off always sends IsOnTime false with zero time, whatever ExitTime holds.
				App.Instance.SocketHelper.Send(new OutputOn() { DeviceId = App._deviceId, Number = State.Number, IsOn = 0, IsOnTime = false, Time = new TimeSpan() }, SocketMessageType.OutputOn);
				SocketHelper.MessagesReceived += SocketHelper_MessagesReceived;
			}
			else
			{
				if (!SmsHelper.CheckSim())
				{
					await DisplayAlert("", "Отсутствует SIM-карта. Отправка смс невозможна", TranslateCommon.GetString("AlertOK"), false);
					return;
				}
				if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.ExitAction(State.Number, false, 0)))
				{
					await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"), false);
					return;
				}
				if (App.PlatformIsAndroid)
					SmsHelper.ReceiveSms += ExitOnReceive;
				else
					Flag = SmsCommand.ExitAction;
			}
		}

		private void SocketHelper_MessagesReceived(object message)
		{
			// A reply for another output, switched from another screen, is left to that screen.
			if (message is SensorOnRes && (message as SensorOnRes).Number == State.Number)
			{
				State.IsOn = (message as SensorOnRes).IsOn;
				SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
				UpdateStateOn();
			}
			else if (message is ResultWithError)
			{
				SocketHelper.MessagesReceived -= SocketHelper_MessagesReceived;
				DependencyToastHelper.MakeAToast((message as ResultWithError).ErrorText);
			}
		}

		/// <summary>
		/// The handler detaches only after a reply parses. A message that fails to parse is ignored
		/// and the handler stays attached, so a later SMS can still complete the action.
		/// </summary>
		private void ExitOnReceive(string message)
		{
			try
			{
				var state = SMSTextService.Instance.Incoming.ExitActionResult(message);
				SmsHelper.ReceiveSms -= ExitOnReceive;
				State.IsOn = state.IsOn;
				UpdateStateOn();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the event text from the new state, sets the backing fields directly and raises
		/// their names by hand. It then saves the output state and the event under State.DeviceId.
		/// </summary>
		private void UpdateStateOn()
		{
			var newEvent = new LogEvents()
			{
				EventText = MakeEventMessage(State),
				DeviceId = State.DeviceId
			};
			DependencyToastHelper.MakeAToast(newEvent.EventText);
			// On gives "Oval" and Alarm gives "AlertState"; every other state, unknown included,
			// gives "OvalOff".
			imageSource = State.IsOn == SensorIsOn.On ? "Oval" : State.IsOn == SensorIsOn.Alarm ? "AlertState" : "OvalOff";
			statusColor = State.IsOn == SensorIsOn.Alarm ? Color.Red : Colors.TileLabelTextColor;
			raisePropertyChanged("ImageSource");
			raisePropertyChanged("CurrentStatus");
			raisePropertyChanged("turnOn");
			raisePropertyChanged("StatusColor");
			DataHelper.Instance.SaveOutputStates(State.DeviceId, new List<OutputState>() { State });
			DataHelper.Instance.SaveNewEvent(State.DeviceId, newEvent);
		}

		/// <summary>
		/// Unlike ExitOn and ExitOff, this does not branch on UseOnlySMS and does not check the
		/// SIM. The duration is sent in whole seconds, so 1 minute 30 sends 90.
		/// </summary>
		private async void ExitOnTime()
		{
			if (!SmsHelper.SendSms(SMSTextService.Instance.Outcoming.ExitAction(State.Number, true, (int)ExitTime.TotalSeconds)))
			{
				await DisplayAlert("", TranslateCommon.GetString("NoSMS"), TranslateCommon.GetString("AlertOK"), false);
				return;
			}
			if (App.PlatformIsAndroid)
				SmsHelper.ReceiveSms += ExitOnReceive;
			else
				Flag = SmsCommand.ExitAction;
		}

		public string Name
		{
			get => State.Name;
			set { State.Name = value; raisePropertyChanged("Name"); }
		}

		public string ExitNumber
		{
			get
			{
				// Outputs 1–6 are exits; higher numbers are relays counted from 1, so 7 shows as
				// relay 1 and 8 as relay 2.
				if (State.Number <= 6)
				{
					return $"{TranslateCommon.GetString("Exit")} № {State.Number}";
				}
				else
				{
					return $"{TranslateCommon.GetString("Rele")} № {State.Number - 6}";
				}
			}
		}

		public string OnStateName
		{
			get => State.OnStateName;
			// An empty value falls back to the localized default name instead of being stored
			// empty.
			set { State.OnStateName = string.IsNullOrEmpty(value) ? TranslateCommon.GetString("IsOn") : value; }
		}

		public string OffStateName
		{
			get => State.OffStateName;
			set { State.OffStateName = string.IsNullOrEmpty(value) ? TranslateCommon.GetString("IsOff") : value; }
		}

		public void SetDataForExit(OutputState output)
		{
			State = output;
			// Unlike UpdateStateOn, an unknown state puts the localized "CheckState" text into
			// imageSource.
			imageSource = State.IsOn == SensorIsOn.On ? "Oval" : State.IsOn == SensorIsOn.Alarm ? "AlertState" : State.IsOn == SensorIsOn.Off ? "OvalOff" : TranslateCommon.GetString("CheckState");
			statusColor = State.IsOn == SensorIsOn.Alarm ? Color.Red : Colors.TileLabelTextColor;
			raisePropertyChanged("StatusColor");
		}

		/// <summary>
		/// Fills any empty names with defaults before saving, so the stored output always has
		/// names. It uses the same exit/relay numbering as ExitNumber.
		/// </summary>
		private void SaveToDb()
		{
			if (string.IsNullOrEmpty(State.Name))
			{
				State.Name = State.Number > 6
							 ? $"{TranslateCommon.GetString("Rele")} № {State.Number - 6}"
							 : $"{TranslateCommon.GetString("Exit")} № {State.Number}";
			}
			if (string.IsNullOrEmpty(State.OnStateName))
			{
				State.OnStateName = TranslateCommon.GetString("IsOn");
			}
			if (string.IsNullOrEmpty(State.OffStateName))
			{
				State.OffStateName = TranslateCommon.GetString("IsOff");
			}
			DataHelper.Instance.SaveOutputStates(State.DeviceId, new List<OutputState>() { State });
		}

		private string MakeEventMessage(OutputState state)
		{
			// With a custom name the text is the "Exit" string plus that name; otherwise it is
			// ExitNumber. Any state other than On or Alarm reads as off, so a named output "Pump"
			// that is On becomes the Exit text, " Pump: ", then the IsOn text.
			var message = (!String.IsNullOrEmpty(state.Name)
						  ? TranslateCommon.GetString("Exit") + $" {state.Name}"
						  : ExitNumber) +
						  (state.IsOn == SensorIsOn.On
						  ? ": " + TranslateCommon.GetString("IsOn")
						  : state.IsOn == SensorIsOn.Alarm
						  ? ": " + TranslateCommon.GetString("Alarm")
						  : ": " + TranslateCommon.GetString("IsOff"));                    
			return message;
		}

		public override bool HandleBackPressed(Page page)
		{
			// Saves before leaving so edits to the names or flag are kept.
			SaveToDb();
			return base.HandleBackPressed(page);
		}

		public void OnDisappearing()
		{
			SaveToDb();
		}

		public bool IsShownOnMain
		{
			get => State.IsMain;
			set
			{
				State.IsMain = value;
				raisePropertyChanged("IsShownOnMain");
			}
		}
	}
}
