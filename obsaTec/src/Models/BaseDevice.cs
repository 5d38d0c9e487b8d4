/*
 * Fields shared by Device and CreateDeviceModel: number, name, main and additional SIM, balance
 * code and an int device type.
 */
namespace obsaTec.Models
{
    public class BaseDevice
    {
        public string Number { get; set; }
        
        public string Name { get; set; }
        
        public string MainSim { get; set; }

        public string AdditionalSim{ get; set; }

        public string MainBalanceCode { get; set; }

        public int DeviceType { get; set; }
    }
}
