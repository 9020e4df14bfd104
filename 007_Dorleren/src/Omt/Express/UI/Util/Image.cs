/*
 * Holds a Uri or a byte array in Value, which ImageConverter, named by the attribute, turns into
 * an ImageSource.
 */
using System;
using System.ComponentModel;

namespace Dorleren.Omt.Express.UI.Util
{
    [TypeConverter(typeof(ImageConverter))]
    public class Image
    {
        public object Value { get; }

        public Image(Uri uri)
        {
            this.Value = uri;
        }

        public Image(byte[] bytes)
        {
            this.Value = bytes;
        }
    }
}
