/*
 * Simple item record. IsPresentOnMain is virtual, so subclasses can override it.
 */
namespace obsaTec.Models
{
	public class Item
	{
		public int ItemId { get; set; }
		public string Name { get; set; }
		public string Status { get; set; }
		public string Variant { get; set; }
		public ItemType Type { get; set; }

		public virtual bool IsPresentOnMain { get; set; }
	}
}
