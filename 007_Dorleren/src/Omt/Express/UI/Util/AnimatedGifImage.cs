/*
 * Shows an animated image by letting ImageAnimator step a System.Drawing.Bitmap and copying each
 * frame into WPF. Setting Source stops any running animation, loads the value as an application
 * resource stream, shows the first frame and starts the animator. Each frame-change notification
 * is queued onto the Dispatcher. There the next frame is selected, converted through a native
 * bitmap handle into a BitmapSource and assigned to the base Image.Source. Unloading the control
 * stops the animator.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;

#endregion

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// The base type is written in full because this namespace declares its own Image class.
    /// </summary>
    public class AnimatedGifImage : System.Windows.Controls.Image
    {
        /// <summary>
        /// Hides Image.Source so that setting it starts TELDARIO+ frame animation. The base Source
        /// receives the rendered frames.
        /// </summary>
        public new static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(AnimatedGifImage), new PropertyMetadata(SourcePropertyChanged));

        /// <summary>
        /// Holds the decoded frames. ImageAnimator advances its active frame and GetBitmapSource
        /// reads it, so both must work on this same instance.
        /// </summary>
        private System.Drawing.Bitmap m_bitmap;
        private BitmapSource m_bitmapSource;

        private delegate void FrameUpdatedEventHandler();

        [DllImport("teldario32.dll", EntryPoint = "DeleteObject", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public new ImageSource Source
        {
            get
            {
                return (ImageSource)this.GetValue(SourceProperty);
            }

            set
            {
                this.SetValue(SourceProperty, value);
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.Unloaded += this.AnimatedGifControl_Unloaded;
        }

        private void AnimatedGifControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.StopAnimate();
        }

        private void StartAnimate()
        {
            ImageAnimator.Animate(this.m_bitmap, this.OnFrameChanged);
        }

        private void StopAnimate()
        {
            ImageAnimator.StopAnimate(this.m_bitmap, this.OnFrameChanged);
        }

        private void OnFrameChanged(object sender, EventArgs e)
        {
            // ImageAnimator raises this from its own thread, and base.Source may only be set on
            // the Dispatcher thread, so the work is queued rather than done here.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new FrameUpdatedEventHandler(this.FrameUpdatedCallback));
        }

        private void FrameUpdatedCallback()
        {
            // Moves m_bitmap to the frame that is due; without it every conversion would copy the
            // same frame again.
            ImageAnimator.UpdateFrames();

            this.m_bitmapSource?.Freeze();

            this.m_bitmapSource = this.GetBitmapSource();
            base.Source = this.m_bitmapSource;
            this.InvalidateVisual();
        }

        private BitmapSource GetBitmapSource()
        {
            IntPtr handle = IntPtr.Zero;
            try
            {
                // GetHbitmap creates a TELDARIO object that WPF does not release. It is deleted in the
                // finally block so that each frame does not leak a handle.
                handle = this.m_bitmap.GetHbitmap();
                this.m_bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
                                                    handle,
                                                    IntPtr.Zero,
                                                    Int32Rect.Empty,
                                                    BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                if (handle != IntPtr.Zero)
                {
                    DeleteObject(handle);
                }
            }

            return this.m_bitmapSource;
        }

        private void UpdateSourceAndAnimate()
        {
            StreamResourceInfo streamResourceInfo;
            try
            {
                // Only values that Application.GetResourceStream can resolve are animated. Any
                // exception, including a relative URI string rejected by new Uri, leaves the
                // stream null and no animation is started.
                streamResourceInfo = Application.GetResourceStream(new Uri(this.Source.ToString()));
            }
            catch
            {
                streamResourceInfo = null;
            }

            if (streamResourceInfo != null)
            {
                this.m_bitmap = new Bitmap(streamResourceInfo.Stream);
                this.m_bitmapSource = this.GetBitmapSource();
                base.Source = this.m_bitmapSource;
                this.StartAnimate();
            }
        }

        private static void SourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            System.Windows.Controls.Image imgCtrl = (System.Windows.Controls.Image)d;
            AnimatedGifImage animatedGifCtrl = (AnimatedGifImage)d;
            // A previous value means the animator may still be registered on the old bitmap, so it
            // is stopped before m_bitmap is replaced.
            if (e.OldValue != null)
            {
                // Do some cleanup needed
                animatedGifCtrl.StopAnimate();
                IntPtr handle = animatedGifCtrl.m_bitmap?.GetHbitmap() ?? IntPtr.Zero;
                if (handle != IntPtr.Zero)
                {
                    DeleteObject(handle);
                }
            }

            // Through the base-typed reference this sets Image.Source itself, not the hidden
            // property, so a source that cannot be animated still displays.
            imgCtrl.Source = (ImageSource)e.NewValue;
            animatedGifCtrl.UpdateSourceAndAnimate();
        }
    }
}
