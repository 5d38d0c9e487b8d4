// Stand-in for FFImageLoading.Transformations' CircleTransformation (not served): the renderer
// that would crop the image to a circle is not on this headless phone.
namespace FFImageLoading.Transformations
{
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
    }
}
