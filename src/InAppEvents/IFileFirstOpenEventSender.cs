/*
 * Async contract that takes a file-type string and returns a Task to await.
 */
using System.Threading.Tasks;

namespace QuareFen.BrivoVia.InAppEvents
{
    public interface IFileFirstOpenEventSender
    {
        Task ReportIfFirstAsync(string fileType);
    }
}
