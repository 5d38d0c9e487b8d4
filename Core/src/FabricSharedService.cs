/*
 * Exposes one lazily created shared instance that forwards every call, unchanged, to the
 * IFabricService implementation resolved from DependencyService. That implementation is looked up
 * only once, when Instance is first read, so the platform must register it before then. Callers
 * use this wrapper in shared code instead of resolving the service themselves.
 */
using System;
using Core.Services;
using Xamarin.Forms;

namespace Core
{
    public class FabricSharedService : IFabricService
    {
        static FabricSharedService instance = null;
        IFabricService fabricService;

        /// <summary>
        /// Creates the instance on the first read and returns that same object on every later read.
        /// </summary>
        public static FabricSharedService Instance
        {
            get
            {
                instance = instance ?? new FabricSharedService();

                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to obtain this class.
        /// </summary>
        private FabricSharedService()
        {
            fabricService = DependencyService.Get<IFabricService>();
        }

        public void Init(object context)
        {
            fabricService.Init(context);
        }

        public void SetBool(string p0, bool p1)
        {
            fabricService.SetBool(p0, p1);
        }

        public void SetInt(string p0, int p1)
        {
            fabricService.SetInt(p0, p1);
        }

        public void SetFloat(string p0, float p1)
        {
            fabricService.SetFloat(p0, p1);
        }

        public void SetDouble(string p0, double p1)
        {
            fabricService.SetDouble(p0, p1);
        }

        public void SetLong(string p0, long p1)
        {
            fabricService.SetLong(p0, p1);
        }

        public void SetString(string p0, string p1)
        {
            fabricService.SetString(p0, p1);
        }

        public void SetUserName(string p0)
        {
            fabricService.SetUserName(p0);
        }

        public void SetUserEmail(string p0)
        {
            fabricService.SetUserEmail(p0);
        }

        public void SetUserIdentifier(string p0)
        {
            fabricService.SetUserIdentifier(p0);
        }

        public void Log(string mes)
        {
            fabricService.Log(mes);
        }

        public void LogException(Exception ex)
        {
            fabricService.LogException(ex);
        }
    }
}
