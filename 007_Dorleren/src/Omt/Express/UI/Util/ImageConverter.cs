/*
 * Lets the Util Image wrapper convert to an ImageSource by handing its Uri or byte array to the
 * base ImageSourceConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

namespace Dorleren.Omt.Express.UI.Util
{
    public class ImageConverter : ImageSourceConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(ImageSource) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null value returns null before the base converter is consulted.
            if (value == null)
            {
                return null;
            }

            if (value is Image asImage)
            {
                // The wrapped Uri or bytes go to ConvertFrom, which builds the ImageSource.
                return base.ConvertFrom(asImage.Value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
