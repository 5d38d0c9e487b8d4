/*
 * Builds every list row from one empty ViewCell whose content is chosen per item: when a cell
 * receives its item, the assigned template selector picks a DataTemplate, and the row takes the
 * View out of the cell that template creates.
 */
using System;

using Xamarin.Forms;
using Core.Helpers;

namespace Core.Views
{
    public class ListViewWithTemplateSelector : ExtendedListView
    {
        public ListViewWithTemplateSelector()
        {
            ItemTemplate = new DataTemplate(GetHoockedCell);
        }

        private Cell GetHoockedCell()
        {
            var cell = new ViewCell();
            cell.BindingContextChanged += ContextBindingContextChanged;
            return cell;
        }

        //объявление свойства для выбора шаблона
        public static readonly BindableProperty TemplateSelectorProperty =
            BindableProperty.Create("TemplateSelector", typeof(IDataTemplateSelector), typeof(ListViewWithTemplateSelector), null, BindingMode.OneWay);
        public IDataTemplateSelector TemplateSelector
        {
            get { return (IDataTemplateSelector)GetValue(TemplateSelectorProperty); }
            set { SetValue(TemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Runs again each time a cell is rebound, so a reused cell gets a freshly built view. The
        /// chosen template's content must be a ViewCell or the cast throws, and with no selector
        /// set the cell keeps no view.
        /// </summary>
        void ContextBindingContextChanged(object sender, EventArgs e)
        {
            var cell = (ViewCell)sender;
            if (TemplateSelector != null)
            {
                var template = TemplateSelector.SelectTemplate(cell, cell.BindingContext);
                cell.View = ((ViewCell)template.CreateContent()).View;
            }
        }
    }
}
