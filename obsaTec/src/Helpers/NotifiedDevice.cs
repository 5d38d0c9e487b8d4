/*
 * Adds three on-screen state flags to the stored device model: whether it is selected, whether it
 * is in an error state, and whether it has an additional number. Each setter stores the value and
 * then raises PropertyChanged with the property's name, so bound views refresh. It does this on
 * every assignment, even when the value is unchanged.
 */
using obsaTec.Database.Models;
using System.ComponentModel;

namespace obsaTec.Helpers
{
	public class NotifiedDevice : Devices, INotifyPropertyChanged
	{
		bool isSelected;
		public bool IsSelected
		{
			get
			{
				return isSelected;
			}
			set
			{
				isSelected = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
			}
		}
		bool inErrorState;
		public bool InErrorState
		{
			get { return inErrorState; }
			set
			{
				inErrorState = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(InErrorState)));
			}
		}
		bool hasAdditionalNumber;
		public bool HasAdditionalNumber
		{
			get
			{
				return hasAdditionalNumber;
			}
			set
			{
				hasAdditionalNumber = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasAdditionalNumber)));
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
