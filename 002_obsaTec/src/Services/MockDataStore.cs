using obsaTec.Models;

namespace obsaTec.Services
{
    public partial class MockDataStore : IDataStore<Item>
    {
    }
}
