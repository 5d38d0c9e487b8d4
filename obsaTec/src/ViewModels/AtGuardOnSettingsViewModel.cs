/*
 * Exposes one save command, built with CoreViewModel's GetCommand, that calls the private Save
 * method.
 */
using System.Windows.Input;
using Core;
using Xamarin.Forms;

namespace obsaTec.ViewModels
{
    public class AtGuardOnSettingsViewModel : CoreViewModel
    {
        #region Commands 

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand( () => Save() );
            }
        }
        #endregion

        #region Methods
        void Save()
        {

        }
        #endregion
    }
}
