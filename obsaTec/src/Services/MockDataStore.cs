/*
 * Keeps Item objects in one in-memory list that every method of the store reads or changes; each
 * call finishes at once and hands back a completed task, and look-ups by string id compare it with
 * ItemId.ToString().
 */
using obsaTec.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace obsaTec.Services
{
    public partial class MockDataStore : IDataStore<Item>
    {
        readonly List<Item> items = new List<Item>();

        public Task<bool> AddItemAsync(Item item)
        {
            items.Add(item);
            return Task.FromResult(true);
        }

        public Task<bool> UpdateItemAsync(Item item)
        {
            var index = items.FindIndex(i => i.ItemId == item.ItemId);
            // An item whose ItemId matches nothing is not added; the call just reports false.
            if (index < 0)
                return Task.FromResult(false);
            items[index] = item;
            return Task.FromResult(true);
        }

        public Task<bool> DeleteItemAsync(string id)
        {
            // Every item with a matching id is removed, so duplicates all go; true means at least
            // one was removed.
            return Task.FromResult(items.RemoveAll(i => i.ItemId.ToString() == id) > 0);
        }

        public Task<Item> GetItemAsync(string id)
        {
            return Task.FromResult(items.FirstOrDefault(i => i.ItemId.ToString() == id));
        }

        public Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false)
        {
            return Task.FromResult<IEnumerable<Item>>(items);
        }
    }
}
