/*
 * Holds one shared static object that callers lock on to coordinate data access.
 */
namespace Core.Data
{
    public static class DataLock
    {
        static readonly object lockObj = new object();
		public static object LockObj { get { return lockObj; } }
    }
}
