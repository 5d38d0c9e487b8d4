/*
 * Holds one Item for a detail page and uses its name as the title, leaving the title null without
 * an item.
 */
using Core;
using obsaTec.Models;

namespace obsaTec.ViewModels
{
    public class ItemDetailViewModel : CoreViewModel
    {
        public Item Item { get; set; }
        public ItemDetailViewModel(Item item = null)
        {
            Title = item?.Name;
            Item = item;
        }
    }
}
