/*
 * Fetches images for display. URIs that are not HTTP are wrapped as they are, while HTTP and HTTPS
 * URIs are downloaded with RestSharp and the bytes are wrapped, with 8-bit-per-pixel images
 * re-encoded as PNG. Any exception in GetImage yields null instead of propagating.
 */
using RestSharp;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dorleren.Omt.Express.UI.Util
{
    public class ImageManager
    {
        public async Task<Image> GetImage(Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            try
            {
                // File and pack URIs skip the download and are left for ImageSourceConverter to
                // resolve later.
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                {
                    return new Image(uri);
                }

                var client = new RestClient();
                var request = new RestRequest(uri);
                var response = await client.ExecuteAsync(request);
                return new Image(this.TranslateResponse(response.RawBytes));
            }
            catch
            {
                return null;
            }
        }
        private byte[] TranslateResponse(byte[] response)
        {
            try
            {
                byte[] convertedBytes;
                using (var ms = new MemoryStream(response))
                {
                    BitmapFrame frame = BitmapFrame.Create(ms);
                    PixelFormat pixelFormat = frame.Format;
                    // Only 8-bit formats, such as Indexed8 or Gray8, go through the PNG encoder;
                    // every other format returns the downloaded bytes unchanged.
                    if (pixelFormat.BitsPerPixel != 8)
                    {
                        return response;
                    }
                    else
                    {
                        using (var convertedMs = new MemoryStream())
                        {
                            var encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(frame);
                            encoder.Save(convertedMs);
                            convertedMs.Position = 0;
                            convertedBytes = convertedMs.ToArray();
                        }

                        return convertedBytes;
                    }
                }
            }
            catch
            {
                // Bytes that cannot be decoded as an image return null here instead of throwing.
                return null;
            }
        }
    }
}
