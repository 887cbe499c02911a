/*
 * Builds a new DeviceInfoPayload from a DeviceInfo2 by copying each of its nineteen properties one
 * to one.
 */
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.Data.Extensions
{
    public static class DeviceInfoExtensions
    {
        /// <summary>
        /// MachineName is the one property that changes name, landing in ComputerName; called on a
        /// null reference it throws NullReferenceException at the first property read, since an
        /// extension method adds no null check.
        /// </summary>
        public static DeviceInfoPayload ToPayload(this DeviceInfo2 deviceInfo)
        {
            return new DeviceInfoPayload
            {
                AppVersion = deviceInfo.AppVersion,
                BuildNumber = deviceInfo.BuildNumber,
                Dpi = deviceInfo.Dpi,
                Form = deviceInfo.Form,
                Is64BitOS = deviceInfo.Is64BitOS,
                Manufacturer = deviceInfo.Manufacturer,
                Model = deviceInfo.Model,
                OS = deviceInfo.OS,
                ScreenHeight = deviceInfo.ScreenHeight,
                ScreenWidth = deviceInfo.ScreenWidth,
                Timezone = deviceInfo.Timezone,
                UserName = deviceInfo.UserName,
                WindowsName = deviceInfo.WindowsName,
                WindowsVersion = deviceInfo.WindowsVersion,
                ComputerName = deviceInfo.MachineName,
                InstallationId = deviceInfo.InstallationId,
                InstallationSource = deviceInfo.InstallationSource,
                AnalyticsProperty = deviceInfo.AnalyticsProperty,
                ClientId = deviceInfo.ClientId
            };
        }
    }
}
