using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Screen = System.Windows.Forms.Screen;
using Win32Window = System.Windows.Window;

namespace Dorleren.Omt.Express.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Win32Window
    {
        private const string ResourceDictionarySource = "pack://application:,,,/UI/Styles/";
        private const int WM_DEVICECHANGE = 0x0219;
        private readonly ResourceDictionary m_standardDictionary;
        private readonly ResourceDictionary m_contrastDictionary;
        private readonly ResourceDictionary m_animationDictionary;
        private readonly INotificationManager m_notificationManager;
        private readonly IMessenger m_messenger;

        private readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MainWindow(INotificationManager notificationManager, IMessenger messenger, MainWindowViewModel mainWindowViewModel)
        {
            if (notificationManager == null)
            {
                throw new ArgumentNullException("notificationManager");
            }

            if (messenger == null)
            {
                throw new ArgumentNullException("messenger");
            }

            m_notificationManager = notificationManager;
            m_messenger = messenger;

            // Looking for the resource dictionary for standard style colors.
            var standardDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source?.ToString().EndsWith("/Colors.xaml") ?? false);
            if (standardDictionary == null)
            {
                // Initialize the standard color scheme
                standardDictionary = new ResourceDictionary();
                standardDictionary.Source = new Uri(Path.Combine(ResourceDictionarySource, "Colors.xaml"));
            }
            this.m_standardDictionary = standardDictionary;

            // Looking for the resource dictionary for high-contrast style colors.
            var contrastDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source?.ToString().EndsWith("/ContrastColors.xaml") ?? false);
            if (contrastDictionary == null)
            {
                // Initialize the high contrast color scheme
                contrastDictionary = new ResourceDictionary();
                contrastDictionary.Source = new Uri(Path.Combine(ResourceDictionarySource, "ContrastColors.xaml"));
            }
            this.m_contrastDictionary = contrastDictionary;

            var animationDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(x => x.Source?.ToString().EndsWith("/AnimationDictionaries.xaml") ?? false);
            if (animationDictionary == null)
            {
                animationDictionary = new ResourceDictionary();
                animationDictionary.Source = new Uri(Path.Combine(ResourceDictionarySource, "AnimationDictionaries.xaml"));
            }
            this.m_animationDictionary = animationDictionary;
            UpdateColorScheme(SystemParameters.HighContrast);

            if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft ||
                 CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }

            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, GetMessage);
            DataContext = mainWindowViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// The window handle exists only once the window is loaded, so the device-change hook is
        /// attached here rather than in the constructor.
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            var source = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            source.AddHook(WndProc);

            //if the window location was saved see if it still is on a monitor that is active
            Top = Properties.Settings.Default.Top;
            Left = Properties.Settings.Default.Left;

            //if off the screen move to the center of the primary monitor
            var noTop = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight <= Top;
            var overTop = Top <= (SystemParameters.VirtualScreenTop - 1); // to handle negative values for top
            var noLeft = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth <= Left;
            var overLeft = Left <= (SystemParameters.VirtualScreenLeft - 1); // to handle negative values for left
            // A position of 0,0 is read as "never saved" and also gets centered.
            if ((Top == 0 && Left == 0) || noTop || overTop || overLeft || noLeft)
            {
                // NOTE: we are using CenterWindow() instead of WindowStartupLocation because the native WindowStartupLocation option for WPF windows
                //       is not respecting the auto-scaling of a window for high DPI UI. There is still an open Microsoft defect for this feature.
                CenterWindow();
            }

            BringWindowToFront();
            // The close request from the view model is routed here so the position can be saved
            // first. MainWindow_OnClosed removes this handler again.
            if (DataContext is ICloseable closeable)
            {
                closeable.RequestClose += OnRequestClose;
            }
        }

        private void MainWindow_OnActivated(object sender, EventArgs e)
        {
            // Activating the window releases notification updates that were held back while the
            // manager was paused.
            this.m_notificationManager.IsPaused = false;
        }
        
        /// <summary>
        /// String messages arrive through the default messenger, not the injected one. Any string
        /// other than "BringWindowToFront" is ignored.
        /// </summary>
        private void GetMessage(string message)
        {
            if (message == "BringWindowToFront")
            {
                BringWindowToFront();
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Only a single click starts DragMove, so a double click on the title area does not
            // begin a drag.
            if (e.ClickCount == 1)
            {
                this.DragMove();
            }
        }

        // Sets the colors in the application style based on the settings for high-contrast mode.
        private void UpdateColorScheme(bool isHighContrast)
        {
            var mergedDictionaries = Application.Current.Resources.MergedDictionaries;
            // The color dictionaries are swapped only when the wanted one is missing, so repeated
            // calls with the same value leave the merged list unchanged.
            if (isHighContrast && !mergedDictionaries.Contains(m_contrastDictionary))
            {
                mergedDictionaries.Remove(m_standardDictionary);
                mergedDictionaries.Add(m_contrastDictionary);
                // The animation dictionary is removed and added again so it stays after the color
                // dictionary. Later merged dictionaries take precedence in WPF lookups.
                mergedDictionaries.Remove(m_animationDictionary);
                mergedDictionaries.Add(m_animationDictionary);
            }
            else if (!isHighContrast && !mergedDictionaries.Contains(m_standardDictionary))
            {
                mergedDictionaries.Remove(m_contrastDictionary);
                mergedDictionaries.Add(m_standardDictionary);
                mergedDictionaries.Remove(m_animationDictionary);
                mergedDictionaries.Add(m_animationDictionary);
            }

            // The window is redrawn even when no dictionary changed.
            InvalidateVisual();
        }

        /// <summary>
        /// This is used to pick up changes to the Tag property so that we can force a reset of our resource dictionary colors.
        /// It is possible that we can handle these changes when setting the Tag property.  However we can't do it in our view-model
        /// because we don't have a reference to 'Application'.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The Tag is read as a bool high-contrast flag. Any other Tag value leaves the colors
            // as they are.
            if (e.Property == TagProperty)
            {
                if (this.Tag is bool isHighContrast)
                {
                    UpdateColorScheme(isHighContrast);
                }
            }

            base.OnPropertyChanged(e);
        }


        private void BringWindowToFront()
        {
            // Invoking through the application dispatcher lets messenger callbacks from other
            // threads touch the window.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                this.Activate();

                // Activate alone does not restore a minimized window, so the state is set back to
                // Normal as well.
                if (this.WindowState == WindowState.Minimized)
                {
                    this.WindowState = WindowState.Normal;
                }
            }));
        }

        private void CenterWindow()
        {
            var source = PresentationSource.FromVisual(this);
            // The working area is in device pixels, and WPF positions are in device-independent
            // units. Without a presentation source the scale falls back to 1.
            var dpiScaleX = source?.CompositionTarget.TransformToDevice.M11 ?? 1;
            var dpiScaleY = source?.CompositionTarget.TransformToDevice.M22 ?? 1;

            // NOTE: It's easiest to just use the first screen, which is always the monitor where the taskbar is
            //       located (i.e., the Windows "primary" monitor).
            var screen = Screen.AllScreens.First(x => x.Primary);
            // A 1920-pixel-wide work area at a scale of 1.5 becomes 1280 units. A window 800 units
            // wide then gets Left (1280 - 800) / 2 = 240.
            var screenTop = screen.WorkingArea.Top / dpiScaleY;
            var screenBottom = screen.WorkingArea.Bottom / dpiScaleY;
            var screenLeft = screen.WorkingArea.Left / dpiScaleX;
            var screenRight = screen.WorkingArea.Right / dpiScaleX;

            var top = (screenBottom - screenTop - Height) / 2;
            var left = (screenRight - screenLeft - Width) / 2;

            // if the window is higher then the working area, set top to 0, otherwise center window vertically
            Top = (top < 0) ? 0 : top;

            // if the window is wider then the working area, set left to 0, otherwise center window horizontally
            Left = (left < 0) ? 0 : left;
        }

        /// <summary>
        /// The position is saved only on a close requested through the view model. Closing the
        /// window any other way does not store it.
        /// </summary>
        private void OnRequestClose(object? sender, RequestCloseEventArgs requestCloseEventArgs)
        {
            // save the location of the window for the next time the window is opened
            Properties.Settings.Default.Top = Top;
            Properties.Settings.Default.Left = Left;
            Properties.Settings.Default.Save();

            Close();
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // WM_DEVICECHANGE is forwarded as an int message. The hook returns zero and leaves
            // handled false, so WPF still processes every message.
            if (msg == WM_DEVICECHANGE)
            {
                m_messenger.Send(WM_DEVICECHANGE);
            }
            return IntPtr.Zero;
        }

        private void MainWindow_OnClosed(object? sender, EventArgs e)
        {
            if (DataContext is ICloseable closeable)
            {
                closeable.RequestClose -= OnRequestClose;
            }
        }
    }
}
