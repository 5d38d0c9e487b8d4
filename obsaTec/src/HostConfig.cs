/*
 * Supplies the host names, without a scheme, that Config turns into base URLs; HostConfig
 * overrides each property but returns the DefaultHostConfig value unchanged.
 */
namespace obsaTec
{
    public class HostConfig : DefaultHostConfig
    {
        public override string ProductionHost => base.ProductionHost;
        public override string TestHost => base.TestHost;
        public override string DebugHost => base.DebugHost;
        public override string QuaritroHost => base.QuaritroHost;
    }

    public class DefaultHostConfig
    {
        public virtual string ProductionHost => @"api.example";
        public virtual string TestHost => @"api.example";
        public virtual string DebugHost => @"api.example";
        /// <summary>
        /// This is the only host that carries a port.
        /// </summary>
        public virtual string QuaritroHost => @"api3.example:8000";
    }
}
