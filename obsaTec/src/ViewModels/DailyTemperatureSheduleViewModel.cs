/*
 * An empty view model whose only member calls the base constructor.
 */
using obsaTec.Models;
using Core;
using Xam.Forms.Labs.Mvvm;

namespace obsaTec.ViewModels
{
    public class DailyTemperatureSheduleViewModel : CoreViewModel
    {
        public DailyTemperatureSheduleViewModel() : base()
        {

        }


    }
}
