/*
 * Three alias states whose implicit values 0 to 2 are cast from elsewhere.
 */
namespace QuareFen.BrivoVia.Data
{
    public enum AliasStatusType
    {
        yes,
        no,
        noButCanLogin
    }
}
