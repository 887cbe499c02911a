/*
 * Distinguishes File from Thumb streams; File is the default value 0.
 */
namespace QuareFen.BrivoVia.Data
{
    public enum StreamType
    {
        File,
        Thumb
    }
}
