/*
 * Converts an item container into its one-based position within the enclosing ListView, so rows
 * can show a running number.
 */
namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
   using GongSolutions.Wpf.DragDrop.Utilities;
   using System;
   using System.Globalization;
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Data;


   public class ListViewIndexConverter : IValueConverter
   {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         var item = value as UIElement;

         if(item == null)
         {
            // Non-element input shows as blank rather than as a number.
            return string.Empty;
         }

         var listView = item.GetVisualAncestor<ListView>();

         // IndexFromContainer returns -1 for an element that is not a container of this list, so
         // such an element shows 0.
         return listView.ItemContainerGenerator.IndexFromContainer(item) + 1;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
         throw new NotSupportedException();
      }
   }
}
