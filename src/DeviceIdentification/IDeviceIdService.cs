/*
 * Contract that returns the device identifier as a string.
 */
namespace QuareFen.BrivoVia.DeviceIdentification
{
    public interface IDeviceIdService
    {
        string GetDeviceId();
    }
}
