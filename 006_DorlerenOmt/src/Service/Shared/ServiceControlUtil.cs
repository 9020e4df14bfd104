/*
 * Starts the Windows service named by SharedConstants.WindowsServiceName, first through
 * ServiceController and then, if it is still not running, by launching sc.exe with the "runas"
 * verb so Windows can show an elevation prompt. Both StartService overloads are marked
 * Conditional("RELEASE"), so the compiler drops calls to them from code built without that symbol.
 * StartService waits out a pending stop, then delays while the logon is recent, then tries a
 * direct start, then falls back to sc.exe, then checks the status one last time and throws if the
 * service is not running. Every step logs through the static Logger, which the other overload can
 * replace.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using NLog;

namespace Dorleren.Omt.Service.Shared
{
    internal static class ServiceControlUtil
    {
        private static Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Win32 codes that sc.exe returns as its exit code: 1056 counts as success and 1058
        /// becomes the WindowsServiceDisabled exception.
        /// </summary>
        private const int SERVICE_ALREADY_RUNNING = 1056;
        private const int SERVICE_DISABLED = 1058;
        /// <summary>
        /// Seconds given to each WaitForStatus after a start attempt.
        /// </summary>
        private const int ServiceWaitTimeout = 5;

        /// <summary>
        /// Replaces the shared Logger that every later call in this class writes to, StartService()
        /// included.
        /// </summary>
        [Conditional("RELEASE")]
        public static void StartService( Logger logger )
        {
            Logger = logger;
            Logger.Trace("Assigned new logger");
        }

        [Conditional("RELEASE")]
        public static void StartService()
        {
            using ( var serviceController = new ServiceController(SharedConstants.WindowsServiceName) )
            {
                // Check to see if service is already running
                if ( serviceController.Status == ServiceControllerStatus.Running )
                {
                    Logger.Info("Service is already running.");
                    return;
                }
                
				// If the service is still stopping, give it a bit of time for the stop process to complete
				if ( serviceController.Status == ServiceControllerStatus.StopPending )
				{
					try
					{
						// A stop that is still pending after 10 seconds throws; the exception is
						// logged and rethrown, so no start is attempted.
						serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
					}
					catch (Exception ex)
					{
						Logger.ErrorException("Service still pending on stop", ex);
						throw;
					}
				}
				
				// Delaying service start if recently logged in
                try
                {
                    // A null LastLogon skips the delay, and any failure in the lookup is only
                    // logged, so the start goes ahead without waiting.
                    DateTime? logon = UserPrincipal.Current.LastLogon;
                    if ( logon != null )
                    {
                        TimeSpan logonAge = DateTime.Now.ToUniversalTime() - logon.Value.ToUniversalTime();
                        // Example: a logon 30 seconds old gives a 60-second sleep, which blocks
                        // the calling thread.
                        if ( logonAge.TotalSeconds < 90 )
                            {
                                // 90 seconds minus current value, no negatives, max 90
                                int sleepTime = Math.Min( 90, Math.Abs( 90 - (int) logonAge.TotalSeconds ) );
                                Logger.Info("User has only been logged in for {0} seconds. Waiting {1} seconds.", logonAge.TotalSeconds, sleepTime);
                                Thread.Sleep( TimeSpan.FromSeconds( sleepTime ) );
								Logger.Info("Continuing");
							}
                     }
                }
                catch ( Exception e )
                {
                    Logger.Warn( "Failed to get last log on.", e );
                }

                // Attempt to start the service by using service controller (will result in failure unless current user is a local admin)
                try
                {
                    Logger.Info("Starting service from controller.");
                    // Any exception here, including a timeout from the 5-second wait, is only
                    // logged, so control always reaches the sc.exe fallback below.
                    serviceController.Start();
					// Status holds a cached value until Refresh is called, so without it this
					// check would see the state from before Start.
					serviceController.Refresh();
					if (serviceController.Status == ServiceControllerStatus.StartPending)
					{
						serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(ServiceWaitTimeout));
					}
                }
                catch ( Exception ex )
                {
                    Logger.ErrorException("Failed to start from controller.", ex);
                    if ( ex.InnerException != null )
                    {
                        Logger.Error(ex.InnerException.Message + $" HResult: 0x{ex.InnerException.HResult:X8}");
                    }
                }

                // UAC will not be prompted from a child process, so we need to start the service from a different process
                // Note 1056 = The requested service has already been started.
                var rc = 0;
				// rc stays 0 when the service is already running, so the final check can only
				// throw the message without an RC.
				serviceController.Refresh();
                if ( serviceController.Status != ServiceControllerStatus.Running )
                {
                    // The arguments become: start "Dorleren Device Interaction Service", quoted
                    // because the name contains spaces.
                    rc = RunServiceControllerProcess($"start \"{SharedConstants.WindowsServiceName}\"");

                    // A nonzero rc skips the wait and falls through to the final check, which
                    // throws with that code.
                    if ( rc == 0 )
                    {
                        try
                        {
                            serviceController.Refresh();
                            if (serviceController.Status == ServiceControllerStatus.StartPending)
                            {
                                serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(ServiceWaitTimeout));
                            }
                        }
                        catch ( System.ServiceProcess.TimeoutException e )
                        {
                            Logger.ErrorException("System.ServiceProcess timeout on WaitForStatus", e);
							throw new Exception(SharedConstants.WindowsServiceTimeout );
                        }
                        catch ( System.TimeoutException e )
                        {
                            Logger.ErrorException("System timeout on WaitForStatus", e);
							throw new Exception(SharedConstants.WindowsServiceTimeout);
                        }
                    }
                }

				serviceController.Refresh();
				if (serviceController.Status != ServiceControllerStatus.Running)
				{
					if ( rc != 0 )
					{
						throw new Exception($"Service failed to start for an unknown reason. RC: {rc}");
					}

					throw new Exception("Service failed to start for an unknown reason.");
				}
            }
        }

        #region private methods
        /// <summary>
        /// Maps the sc.exe exit code: 0 and 1056 return 0, 1058 throws WindowsServiceDisabled, and
        /// any other code is logged and returned. UseShellExecute must be true for the "runas" verb
        /// to take effect.
        /// </summary>
        private static int RunServiceControllerProcess( string arguments )
        {
            // Avoid calling 'net start' because it does not indicate an error if an error occurs starting the service
            using ( var process = new Process() )
            {
                Logger.Info("Running \"sc.exe {0}\"", arguments);
                process.StartInfo.FileName = "sc";
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process.StartInfo.Arguments = arguments;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.Verb = "runas"; // Elevates privileges

                try
                {
                    process.Start();
                    process.WaitForExit();

                    var rc = process.ExitCode;

                    switch ( rc )
                    {
                        case SERVICE_DISABLED:
							// This is not a Win32Exception, so the catch below skips it and it
							// reaches the caller; only the finally block runs.
							throw new Exception(SharedConstants.WindowsServiceDisabled);
                        case 0:
                        case SERVICE_ALREADY_RUNNING:
                            return 0;
                    }

                    Logger.Warn($"The command \"sc.exe {arguments}\" returned error code {rc}");
                    return rc;
                }
                catch ( Win32Exception ex )
                {
                    // Exception will be thrown if user rejects request for admin privilege
                    Logger.ErrorException("Failed to start from Process", ex);
                    if ( ex.InnerException != null )
                    {
                        Logger.Error(ex.InnerException.Message + $" HResult: 0x{ex.InnerException.HResult:X8}");
                    }

                    // The caller gets only the SharedConstants message; the Win32Exception details
                    // go to the log.
                    throw new Exception(SharedConstants.WindowsServiceUacDenied);
                }
                finally
                {
                    process.Close();
                }
            }
        }
        #endregion
    }
}
