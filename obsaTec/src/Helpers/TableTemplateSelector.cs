/*
 * Picks a row template for a table. Items flagged IsLast get LastTemplate and all other items get
 * NotLastTemplate.
 */
using Core.Helpers;
using Xamarin.Forms;

namespace obsaTec.Helpers
{
	public class TableTemplateSelector : IDataTemplateSelector
	{
		public DataTemplate NotLastTemplate { get; set; }
		public DataTemplate LastTemplate { get; set; }

		public DataTemplate SelectTemplate(object view, object dataItem)
		{
			NotifiedItem block = dataItem as NotifiedItem;
			// Any item that is not a NotifiedItem, including null, gets no template.
			if (block == null)
				return null;

			if (!block.IsLast)
				return NotLastTemplate;
			else
				return LastTemplate;
		}
	}
}
