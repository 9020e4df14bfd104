/*
 * A Grid that lays its children out in one row with equal stretching space between them. After
 * every layout pass it adds columns in an Auto, Star, Auto pattern until each child has its own
 * Auto column, then places child i in column 2i. Columns are never removed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Controls
{
    public class UniformSpaceGrid : Grid
    {
        public UniformSpaceGrid()
        {
            LayoutUpdated += OnLayoutUpdated;
            Unloaded += OnUnloaded;
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            LayoutUpdated -= OnLayoutUpdated;
            // Removing before adding keeps a single subscription, because the constructor has
            // already attached these handlers and Loaded can fire again after an unload.
            LayoutUpdated += OnLayoutUpdated;
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            LayoutUpdated -= OnLayoutUpdated;
            Unloaded -= OnUnloaded;
        }

        private void OnLayoutUpdated(object sender, EventArgs e)
        {
            var definedColumns = ColumnDefinitions.Count;
            // Columns come in Auto, Star, Auto... so n children need 2n-1 columns; 5 columns count
            // as 3 children.
            if (ColumnDefinitions.Count > 1)
            {
                definedColumns++;
                definedColumns /= 2;
            }

            // Example: three children and no columns give 0 defined columns. The first pass adds
            // Auto, then Star and Auto twice, five columns in all. The next pass counts (5+1)/2 =
            // 3 and adds nothing.
            for (int i = 0, missingColumns = Children.Count - definedColumns; i < missingColumns; i++)
            {
                if (ColumnDefinitions.Count == 0)
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                }
                else
                {
                    ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                }
            }

            // Layout all elements into the grid.
            for (var i = 0; i < Children.Count; i++)
            {
                SetColumn(Children[i], i * 2);
            }
        }
    }
}
