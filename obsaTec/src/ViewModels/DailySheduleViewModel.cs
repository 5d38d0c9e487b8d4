/*
 * An empty view model that only calls the base constructor.
 */
using obsaTec.Models;
using Core;
using Xam.Forms.Labs.Mvvm;

namespace obsaTec.ViewModels
{
    public class DailySheduleViewModel : CoreViewModel
    {
        public DailySheduleViewModel() : base()
        {

        }
    }
}
