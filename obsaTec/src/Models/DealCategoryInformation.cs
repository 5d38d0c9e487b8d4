/*
 * Deal category record with nullable fields, sortable by Name.
 */
using System;

namespace obsaTec.Models
{
	public class DealCategoryInformation : IComparable<DealCategoryInformation>
	{
		public int? Type { get; set; }
		public long? Id { get; set; }
		public int? DealsCount { get; set; }
		public string Name { get; set; }

		public int CompareTo(DealCategoryInformation other)
		{
			// Ordinal comparison, so "Zoo" sorts before "apple" because 'Z' is 90 and 'a' is 97.
			return string.Compare(Name, other.Name, StringComparison.Ordinal);
		}
	}
}
