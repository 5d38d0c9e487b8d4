/*
 * Resource tied to a sponsor page by SponsorPageId, with order, URL, numeric type and creation
 * time. DeletedOn is nullable, unlike CreatedOn.
 */
using System;

namespace obsaTec.Models
{
	public class PageResource
	{
		public long ResourceId { get; set; }
		public long ResourceOrder { get; set; }
		public DateTime CreatedOn { get; set; }
		public DateTime? DeletedOn { get; set; }
		public long SponsorPageId { get; set; }
		public string Url { get; set; }
		public long ResourceType { get; set; }
		public string Name { get; set; }
	}
}
