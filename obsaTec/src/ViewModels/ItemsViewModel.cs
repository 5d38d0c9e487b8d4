/*
 * Lists one device's inputs, outputs and temperature sensors as NotifiedItem rows and lets the
 * user toggle which of them appear on the main screen. Init loads the DeviceState for the given id
 * and builds the rows. The three list properties read that loaded state, so they need Init first.
 * Toggles write straight into the loaded state, and OnDisappearing saves it back.
 */
using Core;
using obsaTec.Database;
using obsaTec.Database.Models;
using obsaTec.Helpers;
using obsaTec.Models;
using obsaTec.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace obsaTec.ViewModels
{
    public class ItemsViewModel : CoreViewModel
    {
		private int deviceId;

		public List<NotifiedItem> Items { get; set; }

		public List<InputState> Inputs => mainDeviceState.InputsStates;

        public List<OutputState> Outputs => mainDeviceState.OutputsStates;

        public List<SensorState> Sensors => mainDeviceState.SensorStates;

		private DeviceState mainDeviceState { get; set; }

		public ICommand LoadItemsCommand => GetCommand(() => ReloadItems());

        public ItemsViewModel()
        {
            Title = "Browse";
        }

		/// <summary>
		/// Rows come in the order inputs, outputs, sensors. Input rows keep the default Type, and
		/// SetShownOnMain treats any type other than Exit or TermoSensor as an input.
		/// </summary>
		public List<NotifiedItem> LoadItems()
		{
			var output = new List<NotifiedItem>();
			foreach (var input in Inputs)
			{
				output.Add(new NotifiedItem()
				{
					Name = input.Name,
					Variant = input.InputType ? TranslateCommon.GetString("WiredInput") + $" №{input.Number}" :
                                                TranslateCommon.GetString("UnwiredInput") + $" №{input.Number}",
					IsPresentOnMain = input.IsMain,
					ItemId = input.Id
				});
			}
			foreach (var output_ in Outputs)
			{
				output.Add(new NotifiedItem()
				{
					Name = output_.Name,
					Variant = GetOutputType(output_),
					IsPresentOnMain = output_.IsMain,
					Type = ItemType.Exit,
					ItemId = output_.Id
				});
			}
			foreach (var sensor in Sensors)
			{
				output.Add(new NotifiedItem()
				{
					Name = sensor.Name,
					Variant = TranslateCommon.GetString("TermoSensor") + $" №{sensor.Number}",
					IsPresentOnMain = sensor.IsMain,
					Type = ItemType.TermoSensor,
					ItemId = sensor.Id
				});
			}
			// Only the final row gets IsLast true. An empty list skips the loop.
			foreach (var item in output)
			{
				if (item != output.Last())
				{
					item.IsLast = false;
				}
				else
				{
					item.IsLast = true;
				}
			}
			return output;
		}

		private void ReloadItems()
		{
			if (IsBusy)
				return;

			IsBusy = true;

			Items = LoadItems();

			IsBusy = false;
		}

		public void SetShownOnMain(NotifiedItem item)
		{
			// Flips the row first, then copies the new value to the state entry with the same Id.
			// First throws if no entry has that id.
			item.IsPresentOnMain = !item.IsPresentOnMain;
			if (item.Type == ItemType.Exit)
			{
				mainDeviceState.OutputsStates.First((OutputState o) => o.Id == item.ItemId).IsMain = item.IsPresentOnMain;
			}
			else if (item.Type == ItemType.TermoSensor)
			{
				mainDeviceState.SensorStates.First((SensorState s) => s.Id == item.ItemId).IsMain = item.IsPresentOnMain;
			}
			else
			{
				mainDeviceState.InputsStates.First((InputState inputState) => inputState.Id == item.ItemId).IsMain = item.IsPresentOnMain;
			}
		}

		private string GetOutputType(OutputState output)
		{
			// Numbers 7 and 8 are shown as relays 1 and 2; every other number, including any above
			// 8, is shown as an exit.
			switch (output.Number)
			{
				case 7:
					return TranslateCommon.GetString("Rele") + " №1";
				case 8:
					return TranslateCommon.GetString("Rele") + " №2";
				default:
                    return TranslateCommon.GetString("Exit") + $" №{output.Number}";
			}
		}

		public void Init(int id)
		{
			deviceId = id;
			mainDeviceState = DataHelper.Instance.GetDeviceState(deviceId);
			Items = LoadItems();
		}

		public void OnDisappearing()
		{
			// The whole device state, with any changed IsMain flags, is written back here.
			DataHelper.Instance.SaveDeviceState(mainDeviceState, 0);
		}
	}
}
