/*
 * Event-name constants; FileFirstOpen is the only one.
 */
namespace QuareFen.BrivoVia.InAppEvents
{
    public static class InAppEventNames
    {
        public const string FileFirstOpen = "FileFirstOpen";
    }
}
