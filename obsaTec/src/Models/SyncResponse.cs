/*
 * SyncResponse wraps a SyncronizeResponse, which reports the added and updated device counts, the
 * resulting devices, and errors as string-to-string pairs.
 */
using System.Collections.Generic;

namespace obsaTec.Models
{
    public class SyncResponse
    {
        public SyncronizeResponse Data { get; set; }
    }

    public class SyncronizeResponse : Core.BaseApiResponse
    {
        public int AddedDevices { get; set; }
        
        public int UpdatedDevices { get; set; }

        public List<Device> Devices { get; set; }
        
        public Dictionary<string, string> Errors { get; set; }
    }
}
