/*
 * Review of a sponsor page with text, an optional rating and author details. Unlike PageResource,
 * DeletedOn is not nullable here, so an unset value is DateTime.MinValue.
 */
using System;

namespace obsaTec.Models
{
	public class SponsorPageReview
	{
		public long PageId { get; set; }
		public string ReviewText { get; set; }
		public DateTime CreatedOn { get; set; }
		public DateTime DeletedOn { get; set; }
		public int? Rating { get; set; }
		public string OwnerName { get; set; }
		public string AvatarUrl { get; set; }

		public long ReviewId { get; set; }
		public long UserId { get; set; }
		public string UserName { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
	}
}
