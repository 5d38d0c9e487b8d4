/*
 * Holds a SIM's name, phone number and subscription id as settable properties.
 */
namespace Core.Models
{
    /// <summary>
    /// Sim info.
    /// </summary>
    public class SimInfo
    {
        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public int SubscriptionId { get; set; }

        public SimInfo()
        {
            
        }
    }
}
