/*
 * Holds no state or behaviour beyond what CoreViewModel provides.
 */
using Core;

namespace obsaTec.ViewModels
{
 public   class WorkBySheduleViewModel : CoreViewModel
    {
        public WorkBySheduleViewModel ()
        {

        }
    }
}
