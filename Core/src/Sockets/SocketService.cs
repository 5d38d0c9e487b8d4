/*
 * Declares an empty socket service class with only a parameterless constructor.
 */
namespace Core.Sockets
{
    public class SocketService
    {
        public SocketService()
        {
        }


    }
}
