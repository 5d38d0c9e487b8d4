/*
 * Item kinds with implicit values 0 to 3, WiredInput first.
 */
namespace obsaTec.Models
{
    public enum ItemType
    {
        WiredInput,
        UnwiredInput,
        Exit,
        TermoSensor
    }
}
