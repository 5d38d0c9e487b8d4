/*
 * Turns a sequence of carousel view models into a grid column collection, one column per item, for
 * one-way binding only, since ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace obsaTec.CustomLayouts
{
    public class SpacingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = value as IEnumerable<ICarouselViewModel>;

            var columnCollection = new ColumnDefinitionCollection();
            // A null value or any type other than an ICarouselViewModel sequence yields an empty
            // collection, so the grid gets no columns.
            if (list != null)
            {
                foreach (var item in list)
                {
                    // Each column is one star, so three items give each a third of the width.
                    columnCollection.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                }
            }

            return columnCollection;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
