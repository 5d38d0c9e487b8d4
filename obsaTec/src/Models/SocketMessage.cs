/*
 * Socket envelope: a user id, an optional numeric type and an untyped payload object.
 */
namespace obsaTec.Models
{
    public class SocketMessage
    {
        public long UserId { get; set; }
        public int? MessageType { get; set; }
        public object Message { get; set; }
    }
}
