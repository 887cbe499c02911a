/*
 * Maps a ProfileAlias to AliasInfo, casting its status by numeric value into AliasStatusType. A C#
 * cast keeps unnamed values without throwing.
 */
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.Data.Extensions
{
    public static class ProfileAliasExtensions
    {
        public static AliasInfo ToAliasInfo(this ProfileAlias profileAlias)
        {
            return new AliasInfo
            {
                Alias = profileAlias.Alias,
                Status = (AliasStatusType)profileAlias.Status
            };
        }
    }
}
