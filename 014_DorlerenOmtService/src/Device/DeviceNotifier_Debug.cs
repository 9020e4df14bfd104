/*
 * Runs a hidden window with its own message loop on a background STA thread. When that window gets
 * message 0x0219, it tells the device manager that devices changed, once right away and again five
 * seconds later. Start creates and starts the thread, the form exists only inside that thread's
 * Application.Run, and Stop only logs.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Dorleren.Omt.Device.Detection;
using NLog;

namespace Dorleren.Omt.Service.Device
{
   internal class DeviceNotifier_Debug : IDeviceNotifier
   {
      #region Non-public Classes

      private class DeviceNotifierForm : Form
      {
         private readonly IDeviceManager m_deviceManager;
         private bool m_handleCreated;

         public DeviceNotifierForm(IDeviceManager deviceManager)
         {
            m_deviceManager = deviceManager;
         }

         /// <summary>
         /// Application.Run makes the form visible. On the first call this override creates the
         /// window handle so the form can receive messages, then always passes false so the window
         /// never shows.
         /// </summary>
         protected override void SetVisibleCore(bool value)
         {
            if(!m_handleCreated)
            {
               this.CreateHandle();
               m_handleCreated = true;
            }
            base.SetVisibleCore(false);
         }

         protected override void WndProc(ref Message m)
         {
            if(m.Msg == 0x0219)
            {
               m_deviceManager.NotifyDevicesChanged();
               // The sleep holds this thread's message loop for five seconds, so any later
               // messages wait until the second notification is done.
               Thread.Sleep(5000);
               m_deviceManager.NotifyDevicesChanged();
            }
            base.WndProc(ref m);
         }
      }

      #endregion

      #region Constructors

      public DeviceNotifier_Debug(IDeviceManager deviceManager)
      {
         m_deviceManager = deviceManager ?? throw new ArgumentNullException("deviceManager");
      }

      #endregion

      #region Interface Methods

      public void Start(ServiceBase service)
      {
         Logger.Info("Starting device debug notifier.");
         // event pump must live on STA thread so need to spawn a thread and do cumbersome message pump thing
         Thread messagePumpThread = new Thread(
            () =>
            {
               Application.Run(new DeviceNotifierForm(m_deviceManager));
            });

         // The apartment state has to be set before Start is called. IsBackground stops this
         // thread from keeping the process alive after the foreground threads end.
         messagePumpThread.SetApartmentState(ApartmentState.STA);
         messagePumpThread.IsBackground = true;
         messagePumpThread.Start();
      }

      public void Stop()
      {
         Logger.Info("Stopping device debug notifier.");
      }

      #endregion

      #region Non-public Variables

      private readonly IDeviceManager m_deviceManager;

      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      #endregion
   }
}
