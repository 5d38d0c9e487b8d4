/*
 * Declares how a DataTemplate is chosen from a view and a data item.
 */
using Xamarin.Forms;

namespace Core.Helpers
{
    public interface IDataTemplateSelector
    {
        DataTemplate SelectTemplate(object view, object dataItem);
    }

}
