/*
 * Empty type; deserializing into it discards every JSON field.
 */
namespace obsaTec.Models.SocketModels
{
    internal class SaveChangeResult
    {
    }
}
