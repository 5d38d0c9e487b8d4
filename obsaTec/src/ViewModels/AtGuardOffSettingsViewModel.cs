/*
 * Adds no members to CoreViewModel; its constructor is empty.
 */
using Core;

namespace obsaTec.ViewModels
{
    public class AtGuardOffSettingsViewModel : CoreViewModel
    {
        public AtGuardOffSettingsViewModel()
        {
        }
    }
}
