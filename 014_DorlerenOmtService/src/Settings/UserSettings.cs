/*
 * Per-user settings marked for storage under local application data. LaunchExpressWithWindows has
 * no backing field; it reads and writes a value under the current user's Run registry key. Get,
 * Set and Delete each try the 64-bit registry view and then the 32-bit one, logging and swallowing
 * any exception so registry errors never reach the caller. Building defaults through the private
 * constructor writes that registry value as a side effect.
 */
using System;
using System.Diagnostics;
using Dorleren.Omt.Service.Util;
using Microsoft.Win32;
using NLog;

namespace Dorleren.Omt.Service.Settings {
    [SpecialFolderSerializable(Environment.SpecialFolder.LocalApplicationData)]
    public class UserSettings {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool LaunchExpressWithWindows {
            // True whenever a non-blank value exists under the entry name; the stored path itself
            // is not compared with the running executable.
            get => !string.IsNullOrWhiteSpace( Get( RegKey.LaunchExpressWithWindows )?.ToString() );

            set {
                if ( value ) {
                    // Stores the running executable's path in quotes, followed by the /minimized
                    // argument; the quotes keep a path with spaces as a single argument.
                    Set( RegKey.LaunchExpressWithWindows, $"\"{Process.GetCurrentProcess().MainModule.FileName}\" /minimized" );
                }
                else
                    Delete( RegKey.LaunchExpressWithWindows );
            }
        }

        /// <summary>
        /// Plain properties such as this one are not tied to the registry.
        /// </summary>
        public bool LaunchExpressOnDeviceConnection { get; set; }

        public MusicSource? MusicSource { get; set; }

        public bool RunExpressInBackground { get; set; }

        private static void Delete( RegKey regKey ) {
            try {
                // Stops at the first view whose key holds the value, so each call removes the
                // entry from at most one view.
                foreach ( var view in new[] {
                                                RegistryView.Registry64, RegistryView.Registry32
                                            } ) {
                    using var baseKey = RegistryKey.OpenBaseKey( regKey.Hive, view );
                    using var key     = baseKey.OpenSubKey( regKey.Key, true );

                    // Skips a view when the subkey or the value is missing; when it is missing in
                    // both views, the call does nothing.
                    if ( key?.GetValue( regKey.Name ) == null ) continue;
                    key.DeleteValue( regKey.Name );
                    break;
                }
            }
            
            catch ( Exception e ) {
                Logger.Error(e, "Unable to delete registry key.");
            }
        }

        /// <summary>
        /// Reached only through reflection, such as SettingsManager's default path. Setting
        /// LaunchExpressWithWindows here writes the Run entry at once, so creating defaults enables
        /// launch with Windows before anything is saved.
        /// </summary>
        private UserSettings()
        {
            LaunchExpressWithWindows = true;
            LaunchExpressOnDeviceConnection = true;
            RunExpressInBackground = true;
        }

        private static object Get( RegKey regKey ) {
            try {
                foreach ( var view in new[] {
                                                RegistryView.Registry64, RegistryView.Registry32
                                            } ) {
                    using var baseKey = RegistryKey.OpenBaseKey( regKey.Hive, view );
                    using var key     = baseKey.OpenSubKey( regKey.Key );

                    // Returns from the first view in which the subkey opens, even if the value is
                    // absent there, so the 32-bit view is read only when the 64-bit subkey cannot
                    // be opened.
                    if ( key != null ) return key.GetValue( regKey.Name );
                }
            }
            catch ( Exception e ) {
                Logger.Error(e, $"Unable to retrieve registry key.");
            }

            // Null both when nothing is found and after an exception, and the getter reads either
            // case as false.
            return null;
        }

        private static void Set( RegKey regKey, object value ) {
            try {
                foreach ( var view in new[] {
                                                RegistryView.Registry64, RegistryView.Registry32
                                            } ) {
                    using var baseKey = RegistryKey.OpenBaseKey( regKey.Hive, view );
                    // Opened for writing but never created, so Set does nothing when the Run
                    // subkey is absent in both views.
                    using var key     = baseKey.OpenSubKey( regKey.Key, true );
                    
                    if ( key != null ) {
                        key.SetValue( regKey.Name, value );
                        break;
                    }
                }
            }
            
            catch ( Exception e ) {
                Logger.Error(e, "Unable to set registry key.");
            }
        }

        /// <summary>
        /// Fixed descriptor of a hive, a subkey path and a value name; the private constructor
        /// limits instances to the static fields declared here.
        /// </summary>
        private class RegKey {
            private RegKey( RegistryHive hive, string key, string name ) {
                Hive = hive;
                Key = key;
                Name = name;
            }

            /// <summary>
            /// Value named DorlerenExpress under the current user's Run key, which Windows reads to
            /// start programs at sign-in.
            /// </summary>
            public static readonly RegKey LaunchExpressWithWindows = new RegKey
                (
                 RegistryHive.CurrentUser, "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", "DorlerenExpress"
                );

            public RegistryHive Hive { get; }
            public string Key  { get; }
            public string Name { get; }
        }
    }
}
