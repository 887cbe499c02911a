/*
 * Loads DeviceInfo2, in both awaitable and blocking forms.
 */
using System.Threading.Tasks;
using QuareFen.BrivoVia.Data;

namespace QuareFen.BrivoVia
{
    public interface IDeviceInfoLoader
    {
        Task<DeviceInfo2> LoadAsync();
        DeviceInfo2 Load();
    }
}
