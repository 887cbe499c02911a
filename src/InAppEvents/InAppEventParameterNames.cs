/*
 * Parameter-key constants for in-app events; FileType maps to file_type.
 */
namespace QuareFen.BrivoVia.InAppEvents
{
    public static class InAppEventParameterNames
    {
        public const string FileType = "file_type";
    }
}
