/*
 * Describes the device and app installation as plain string and number properties, compares two
 * descriptions member by member, and offers one shared empty instance as a default.
 * DeviceInfoExtensions.ToPayload turns an instance into a DeviceInfoPayload, and
 * BrivoViaCachedData2 stores one and includes it in its own equality check.
 */
namespace QuareFen.BrivoVia.Data
{
    public class DeviceInfo2
    {
        /// <summary>
        /// Every string property starts as an empty string, so a new instance holds no null text
        /// until a caller assigns one.
        /// </summary>
        public string OS { get; set; } = string.Empty;

        public string Form { get; set; } = string.Empty;

        public string AppVersion { get; set; } = string.Empty;

        public string WindowsVersion { get; set; } = string.Empty;

        public string WindowsName { get; set; } = string.Empty;

        public string Manufacturer { get; set; } = string.Empty;

        public string Model { get; set; } = string.Empty;

        public string UserName { get; set; } = string.Empty;
        public string BuildNumber { get; set; } = string.Empty;

        public string MachineName { get; set; } = string.Empty;
        public string ClientId { get; set; } = string.Empty;
        public string AnalyticsProperty { get; set; } = string.Empty;

        public string InstallationId { get; set; } = string.Empty;
        public string InstallationSource { get; set; } = string.Empty;

        /// <summary>
        /// The int members start at 0 and are compared and copied as they are, with no range check.
        /// </summary>
        public int Timezone { get; set; }

        public int Dpi { get; set; }

        public int ScreenWidth { get; set; }

        public int ScreenHeight { get; set; }

        public bool Is64BitOS { get; set; }

        /// <summary>
        /// Created once and returned on every read; BrivoViaCachedData2 uses it as its default, so
        /// changes made through its setters are seen by every holder.
        /// </summary>
        public static DeviceInfo2 Empty { get; } = new DeviceInfo2();

        public override bool Equals(object obj)
        {
            return Equals(obj as DeviceInfo2);
        }

        public bool Equals(DeviceInfo2 other)
        {
            // Checks all nineteen properties through the static object.Equals, which gives ordinal
            // string comparison and boxed value comparison for the ints and the bool; two new
            // instances compare equal.
            return other != null &&
                   Equals(AppVersion, other.AppVersion) &&
                   Equals(BuildNumber, other.BuildNumber) &&
                   Equals(WindowsVersion, other.WindowsVersion) &&
                   Equals(WindowsName, other.WindowsName) &&
                   Equals(Timezone, other.Timezone) &&
                   Equals(Dpi, other.Dpi) &&
                   Equals(ScreenWidth, other.ScreenWidth) &&
                   Equals(ScreenHeight, other.ScreenHeight) &&
                   Equals(Is64BitOS, other.Is64BitOS) &&
                   Equals(Manufacturer, other.Manufacturer) &&
                   Equals(Model, other.Model) &&
                   Equals(UserName, other.UserName) &&
                   Equals(OS, other.OS) &&
                   Equals(Form, other.Form) &&
                   Equals(MachineName, other.MachineName) &&
                   Equals(ClientId, other.ClientId) &&
                   Equals(AnalyticsProperty, other.AnalyticsProperty) &&
                   Equals(InstallationId, other.InstallationId) &&
                   Equals(InstallationSource, other.InstallationSource);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
