/*
 * Contract for carousel items that each supply a Xamarin.Forms ContentView.
 */
using Xamarin.Forms;

namespace obsaTec.CustomLayouts
{
    public interface ICarouselViewModel
    {
        ContentView View { get; }
    }
}
