/*
 * Asks the user for runtime permissions chosen by flags and reports which ones are in effect. Each
 * requested area is first checked with Permissions.CheckStatusAsync and only requested when it is
 * not granted yet. The matching flag is added to the result when either the check or the request
 * reports Granted.
 */
using System;

using Microsoft.Maui.Storage;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using System.Threading.Tasks;
using Microsoft.Maui.Devices;


namespace XUtils.XPlatform
{
    /// <summary>
    /// Internal/external permissions.
    /// </summary>
    class PermissionUtils
    {
        /// <summary>
        /// Requested permissions.
        /// </summary>
        [Flags]
        public enum EnPermissions
        {
            /// <summary>
            /// These are flag values, so several areas can be asked for in one call by combining
            /// them with |; None asks for nothing and returns None.
            /// </summary>
            None = 0,
            ExtStorage = 1,
            BlueToothWhenInUse = 2,
        }

        /// <summary>
        /// Request permissions.
        /// </summary>
        /// <param name="permissions">Permissions</param>
        /// <returns>Approved permissions</returns>
        public static async Task<EnPermissions> RequestPermissions(EnPermissions permissions)
        {
            // RequestAsync must run on the main thread. The result holds the permissions granted
            // already at check time and those granted by a request in this call.
            EnPermissions prmsYesOut = EnPermissions.None;
            if (permissions.HasFlag(EnPermissions.ExtStorage))
            {
                #region Ext Storage Permission

                // The write check and the read check set the same ExtStorage bit, so the flag is
                // returned when either of the two storage permissions is granted, even if the
                // other one is refused.
                PermissionStatus permissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (PermissionStatus.Granted != permissionStatus)
                {
                    if (await Permissions.RequestAsync<Permissions.StorageWrite>() == PermissionStatus.Granted)
                    {
                        prmsYesOut |= EnPermissions.ExtStorage;
                    }
                }
                else prmsYesOut |= EnPermissions.ExtStorage;
                permissionStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (PermissionStatus.Granted != permissionStatus)
                {
                    if (await Permissions.RequestAsync<Permissions.StorageRead>() == PermissionStatus.Granted)
                    {
                        prmsYesOut |= EnPermissions.ExtStorage;
                    }
                }
                else prmsYesOut |= EnPermissions.ExtStorage;

                #endregion
            }
            if (permissions.HasFlag(EnPermissions.BlueToothWhenInUse))
            {
                #region BlueToothWhenInUse

                // The Bluetooth flag is backed by the location-when-in-use permission; no
                // Bluetooth permission is checked here.
                PermissionStatus permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (PermissionStatus.Granted != permissionStatus)
                {
                    if (await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted)
                    {
                        prmsYesOut |= EnPermissions.BlueToothWhenInUse;
                    }
                }
                else prmsYesOut |= EnPermissions.BlueToothWhenInUse;

                #endregion
            }
            // The result only contains flags that were asked for, so callers can compare it with
            // their request to see what was refused.
            return prmsYesOut;
        }
    }
}
