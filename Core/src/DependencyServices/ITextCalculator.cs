/*
 * Declares a service that computes the height of a text at a given width.
 */
using Core.DependencyServices;

namespace Core.DependencyServices
{
    public interface ITextCalculator
    {
        double GetHeight(double width, string text);
    }
}
