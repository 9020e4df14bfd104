using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dorleren.Omt.Express.Wizard.Progress
{
    /// <summary>
    /// Returns true if the progress steps associated index is equal to the one stored in the state of the wizard.
    /// </summary>
    /// <seealso cref="System.Windows.Data.IMultiValueConverter" />
    public class IsCurrentProgressConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding" /> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue" /> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The first binding must be the item's container and the second the current step
            // index. Anything else, including UnsetValue, hides the indicator.
            if (!(values[0] is ContentPresenter) || !(values[1] is int))
                return Visibility.Collapsed;

            var presenter = values[0] as ContentPresenter;
            // A container whose item has been removed is still bound to DisconnectedSource and
            // must not be shown.
            if (presenter.Content == BindingOperations.DisconnectedSource)
                return Visibility.Collapsed;

            var index = (int)values[1];

            // The position is found from the container rather than from the item, so equal items
            // at different positions are still told apart. For example, the container at position
            // 2 is visible only while the current index is 2.
            var myIndex = ItemsControl.ItemsControlFromItemContainer(presenter).ItemContainerGenerator.IndexFromContainer(presenter);
            return myIndex == index ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Never returns.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way only.
            throw new NotSupportedException();
        }
    }
}
