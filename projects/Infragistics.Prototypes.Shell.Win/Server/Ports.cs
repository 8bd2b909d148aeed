/*
 * Picks a server port by starting from the one remembered under a current-user registry value and
 * letting the caller's openPort delegate try it. It saves the port that worked back to the
 * registry when that port differs. openPort must return the port it actually bound, and it may
 * receive 0, meaning it should choose one itself.
 */
using System;
using System.Threading;
using Infragistics.UX.Logging;
using Microsoft.Win32;

namespace Infragistics.Prototypes.Shell.Win.Server {
     public static class Ports {
          public static int SelectOpenPort(string registryKey, string registryVariable, Func<int, int> openPort) {
               int port = RetrieveLastUsedPort(registryKey, registryVariable);

               int portUsage = FindUnusedPort(port, openPort);

               if (port != portUsage) {
                    StoreServerPort(registryKey, registryVariable, portUsage);
               }

               return portUsage;
          }

          private static int RetrieveLastUsedPort(string registryKey, string registryVariable) {
               int lastUsedPort = 0;
               using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey)) {
                    if (key != null) {
                         // A missing key or an unparsable value leaves 0.
                         int.TryParse(key.GetValue(registryVariable, 0).ToString(), out lastUsedPort);
                    }
               }
               return lastUsedPort;
          }

          /// <summary>
          /// Failed attempts 1 to 4 retry the same port after a one-second pause. Attempts 5 to 10
          /// pass 0 with no pause, and an 11th failure rethrows, so openPort runs at most 11 times.
          /// </summary>
          private static int FindUnusedPort(int port, Func<int, int> openPort) {
               int tryCount = 0;
               while (true) {
                    try {
                         tryCount++;
                         return openPort(port);
                    } catch (Exception) {
                         if (tryCount < 5) {
                              _Log.Debug("Retrying to use port {0}", port);
                              Thread.Sleep(1000);
                         } else {
                              port = 0;
                         }

                         if (tryCount > 10) {
                              throw;
                         }
                    }
               }
          }

          private static void StoreServerPort(string registryKey, string registryVariable, int port) {
               using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey)) {
                    if (key != null) {
                         key.SetValue(registryVariable, port, RegistryValueKind.DWord);
                    }
               }
          }

          private static readonly ILog _Log = LogFactory.GetLogger(typeof(Ports));
     }
}
