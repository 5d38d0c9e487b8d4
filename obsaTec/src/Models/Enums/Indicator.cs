/*
 * Indicator kinds numbered from 1; ExtIndicator takes value 2.
 */
namespace obsaTec.Models.Enums
{
    public enum Indicator
    {
        Led = 1,
        ExtIndicator
    }
}
