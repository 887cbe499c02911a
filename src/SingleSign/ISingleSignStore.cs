/*
 * Single-sign storage writes: save, update the token, mark a server-error sign-out, or clear. Save
 * and UpdateToken take token and accountId in opposite order.
 */
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.SingleSign
{
    public interface ISingleSignStore
    {
        void Save(string accountId, string token, LoginKind loginType);

        void UpdateToken(string token, string accountId, LoginKind loginType);

        void MarkSignedOutDueToServerError();

        void Clear();
    }
}
