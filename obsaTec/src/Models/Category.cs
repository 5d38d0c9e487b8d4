/*
 * Defines the shapes of category and sponsor data from the API. A response wraps a list of
 * categories that can look up a name by id. A wrapper pairs that list with the time it was last
 * updated, which lets callers judge whether it is stale. Categories and sponsor categories both
 * sort by name with an ordinal string comparison.
 */
using Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Environment = System.Environment;


namespace obsaTec.Models
{
	public class CategoryResponse : BaseApiResponse
	{
		public CategoriesInformation Data { get; set; }
	}

	public class CategoriesInformation : List<CategoryInformation>
	{
		/// <summary>
		/// Returns the name of the first category whose Id equals catId, or null when none matches.
		/// Categories whose Id is null never match.
		/// </summary>
		public string CategoryName(long catId)
		{
			return this.FirstOrDefault(x => x.Id == catId)?.Name;
		}
	}

	public class CategoriesInformationWrapper
	{
		public CategoriesInformation Info { get; set; }
		public DateTime LastUpdated { get; set; }
	}

	public class CategoryInformation : IComparable<CategoryInformation>
	{
		public bool? IsSubscribed { get; set; }

		public int? Type { get; set; }

		public long? Id { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Copies only these four properties. IsDisabled is left false on the copy, so the copy
		/// starts enabled.
		/// </summary>
		public CategoryInformation Clone()
		{
			return new CategoryInformation
			{
				IsSubscribed = IsSubscribed,
				Type = Type,
				Id = Id,
				Name = Name
			};
		}

		public int CompareTo(CategoryInformation other)
		{
			// Ordinal comparison sorts by character code. For example, "Zoo" sorts before "apple"
			// because upper-case letters come first. A null other throws here.
			return string.Compare(Name, other.Name, StringComparison.Ordinal);
		}

		public bool IsDisabled { get; set; }
		/// <summary>
		/// Computed from IsDisabled, so it cannot be set on its own.
		/// </summary>
		public bool IsEnabled { get { return !IsDisabled; } }
	}

	public class SponsorCategoryInformation : IComparable<SponsorCategoryInformation>
	{
		/// <summary>
		/// Starts with an empty placement list, so callers can add to it without a null check
		/// unless it is later replaced.
		/// </summary>
		public SponsorCategoryInformation()
		{
			SponsorPlacements = new List<SponsorInformation>();
		}

		public bool ShowSqootDeals { get; set; }

		public int? Type { get; set; }

		public long? Id { get; set; }

		public int? SponsorPagesCount { get; set; }

		public string Name { get; set; }

		public List<SponsorInformation> SponsorPlacements { get; set; }

		public int CompareTo(SponsorCategoryInformation other)
		{
			return string.Compare(Name, other.Name, StringComparison.Ordinal);
		}
	}

	public class SponsorInformation
	{
		public long PageId { get; set; }

		public long UserId { get; set; }

		public string BusinessName { get; set; }

		public string AvatarUrl { get; set; }

		public string Description { get; set; }

		public long CategoryId { get; set; }

		public DateTime? CreatedOn { get; set; }

		public bool? IsSubscribed { get; set; }

		public string Address { get; set; }

		public string Phone { get; set; }

		public string TimeTable { get; set; }

		public long? GroupId { get; set; }

		public string Email { get; set; }

		public string WebsiteUrl { get; set; }

		public List<PageResource> PageResources { get; set; }

		public List<SponsorPageReview> Reviews { get; set; }

	}
}
