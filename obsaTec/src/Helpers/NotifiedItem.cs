/*
 * Extends Item so that bindings see changes to IsPresentOnMain, and adds an image source and a
 * last-row flag that the table template selector reads.
 */
using obsaTec.Models;
using System.ComponentModel;

namespace obsaTec.Helpers
{
	public class NotifiedItem : Item, INotifyPropertyChanged
	{
		/// <summary>
		/// Only this property raises PropertyChanged. Later changes to ImageSource or IsLast are
		/// not reported to views that are already bound.
		/// </summary>
		public override bool IsPresentOnMain
		{
			get
			{
				return base.IsPresentOnMain;
			}
			set
			{
				base.IsPresentOnMain = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPresentOnMain)));
			}
		}
		public string ImageSource { get; set; }
		public bool IsLast { get; set; }
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
