/*
 * Log entry that raises PropertyChanged on every set of HasVideoOrPhoto, even when the value is
 * unchanged. The LogEvents fields it inherits raise nothing here.
 */
using System.ComponentModel;
using obsaTec.Database.Models;

namespace obsaTec.Models
{
	public class JournalEvent : LogEvents, INotifyPropertyChanged
	{
		private bool hasVideoOrPhoto;
		public bool HasVideoOrPhoto
		{
			get => hasVideoOrPhoto;
			set
			{
				hasVideoOrPhoto = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasVideoOrPhoto)));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
