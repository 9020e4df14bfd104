/*
 * Shows an image loaded from SourceUri and exposes IsDownloading while it loads. It falls back to
 * FallbackUri when the source is null or fails, and to an empty BitmapImage when neither can be
 * used. All the wiring runs in OnPropertyChanged: setting SourceUri or FallbackUri assigns
 * SourceImage, which re-enters the override to subscribe to that image's download events. Both
 * event handlers unsubscribe themselves and act only if their image is still the current
 * SourceImage.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Dorleren.Omt.Express.UI.Controls
{
    public partial class WebImage
    {
        public static readonly DependencyProperty SourceUriProperty = DependencyProperty.Register("SourceUri", typeof(Uri), typeof(WebImage),
            new PropertyMetadata(default(Uri)));

        /// <summary>
        /// Kept as a dependency property, although its wrapper is private, so that assigning it
        /// re-enters OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty SourceImageProperty = DependencyProperty.Register("SourceImage", typeof(BitmapImage), typeof(WebImage),
            new PropertyMetadata(default(BitmapImage)));

        public static readonly DependencyProperty IsDownloadingProperty = DependencyProperty.Register("IsDownloading", typeof(bool), typeof(WebImage),
            new PropertyMetadata(false));

        public static readonly DependencyProperty FallbackUriProperty = DependencyProperty.Register("FallbackUri", typeof(Uri), typeof(WebImage),
            new PropertyMetadata(default(Uri)));

        public Uri SourceUri
        {
            get => (Uri) GetValue(SourceUriProperty);
            set => SetValue(SourceUriProperty, value);
        }

        private BitmapImage SourceImage
        {
            get => (BitmapImage) GetValue(SourceImageProperty);
            set => SetValue(SourceImageProperty, value);
        }

        public bool IsDownloading
        {
            get => (bool) GetValue(IsDownloadingProperty);
            set => SetValue(IsDownloadingProperty, value);
        }

        public Uri FallbackUri
        {
            get => (Uri) GetValue(FallbackUriProperty);
            set => SetValue(FallbackUriProperty, value);
        }

        public WebImage()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // SourceUri takes precedence, then FallbackUri, then an empty image, so SourceImage is
            // never set to null here.
            if (e.Property == SourceUriProperty)
            {
                SourceImage = SourceUri != null 
                    ? new BitmapImage(SourceUri) 
                    : FallbackUri != null
                        ? new BitmapImage(FallbackUri)
                        : new BitmapImage();
            }

            // This runs for every new image, including those assigned in the failure handler. An
            // image that has already finished loading sets IsDownloading to false and gets no
            // handlers.
            if (e.Property == SourceImageProperty && SourceImage != null)
            {
                IsDownloading = SourceImage.IsDownloading;
                
                if (IsDownloading)
                {
                    SourceImage.DownloadCompleted += OnImageDownloadCompleted;
                    SourceImage.DownloadFailed += OnImageDownloadFailed;
                }
            }

            if (e.Property == FallbackUriProperty)
            {
                // If our source image is not load yet or our source image is the fallback image, lets load with our new fallback image
                if (SourceImage == null || SourceImage.UriSource == null || !SourceImage.UriSource.Equals(SourceUri))
                {
                    SourceImage = FallbackUri != null
                        ? new BitmapImage(FallbackUri)
                        : new BitmapImage();
                }
            }

            base.OnPropertyChanged(e);
        }

        private void OnImageDownloadCompleted(object sender, EventArgs e)
        {
            if (!(sender is BitmapImage image))
            {
                return;
            }

            // Both handlers are detached so the finished image keeps no reference to this control.
            image.DownloadCompleted -= OnImageDownloadCompleted;
            image.DownloadFailed -= OnImageDownloadFailed;

            // A late event from an image that has since been replaced is ignored, leaving the
            // current download state as it is.
            if (SourceImage == image)
            {
                IsDownloading = false;
            }
        }

        private void OnImageDownloadFailed(object sender, ExceptionEventArgs e)
        {
            if (!(sender is BitmapImage image))
            {
                return;
            }

            image.DownloadFailed -= OnImageDownloadFailed;
            image.DownloadCompleted -= OnImageDownloadCompleted;

            if (SourceImage == image)
            {
                IsDownloading = false;
                // If there is no fallback, or the failed image was the fallback, an empty image is
                // used so the fallback is not retried endlessly. Otherwise the fallback is loaded,
                // and its own download events are then hooked.
                SourceImage = FallbackUri == null || image.UriSource == FallbackUri ? new BitmapImage() : new BitmapImage(FallbackUri);
            }
        }
    }
}
