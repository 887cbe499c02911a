/*
 * Holds the signed-in user's profile, token and aliases, with value equality over all sixteen
 * properties. IsLogged reads only the token, so BrivoViaCachedData2.ClearLoginData, which sets
 * Token to null, is enough to make it return false. Alias lists compare as sets through one shared
 * AliasInfoEqualityComparer, and IsCurrentAliasVerified looks up CurrentAlias in that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia.Data
{

    public class UserInfoData2
    {
        public string UserName { get; set; }

        public string Email { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// MinValue is both the starting value and the value ClearLoginData writes back.
        /// </summary>
        public DateTime TokenExpires { get; set; } = DateTime.MinValue;

        public LoginType LoginType { get; set; }

        public bool IsSingleSign { get; set; }

        public bool AssociationHappendOnCurrentLogin { get; set; }

        public string ProfilePictureUrl { get; set; }

        public string AccountId { get; set; }

        public bool CustomProfile { get; set; }

        [NonSerialized]
        private static AliasInfoEqualityComparer aliasInfoEqualityComparer = new AliasInfoEqualityComparer();

        public string CurrentAlias { get; set; }

        public string PhoneNumber { get; set; }

        public bool IsGDPRCompliant { get; set; }

        public bool Verified { get; set; }

        public List<AliasInfo> Aliases { get; set; }

        /// <summary>
        /// Nullable, so null, true and false are three separate states for Equals; null does not
        /// equal false.
        /// </summary>
        public bool? HasPassword { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserInfoData2);
        }

        public bool Equals(UserInfoData2 other)
        {
            return other != null &&
                   UserName == other.UserName &&
                   Email == other.Email &&
                   PhoneNumber == other.PhoneNumber &&
                   Token == other.Token &&
                   TokenExpires == other.TokenExpires &&
                   LoginType == other.LoginType &&
                   AccountId == other.AccountId &&
                   ProfilePictureUrl == other.ProfilePictureUrl &&
                   CurrentAlias == other.CurrentAlias &&
                   CustomProfile == other.CustomProfile &&
                   IsGDPRCompliant == other.IsGDPRCompliant &&
                   Verified == other.Verified &&
                   IsSingleSign == other.IsSingleSign &&
                   AssociationHappendOnCurrentLogin == other.AssociationHappendOnCurrentLogin &&
                   CompareAliases(Aliases, other.Aliases, aliasInfoEqualityComparer) &&
                   HasPassword == other.HasPassword;
        }

        public bool IsLogged()
        {
            // Only the token counts: null and empty both mean not logged, and TokenExpires is not
            // consulted.
            return !string.IsNullOrEmpty(Token);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool IsCurrentAliasVerified()
        {
            // Takes the first alias whose Alias equals CurrentAlias; a null Aliases list or no
            // match gives false, and only status yes counts as verified.
            AliasInfo currentAliasInfo = Aliases?.FirstOrDefault(a => a.Alias == CurrentAlias);

            if (currentAliasInfo == null)
                return false;

            return currentAliasInfo.Status == AliasStatusType.yes;
        }

        private bool CompareAliases(List<AliasInfo> aliases, List<AliasInfo> otherAliases, AliasInfoEqualityComparer aliasInfoEqualityComparer)
        {
            // Both null is equal and one null is not; otherwise order is ignored and Except works
            // on distinct items, so [a, a, b] against [a, b, b] has 3 items each, Except leaves
            // nothing, and the lists compare equal.
            if (aliases != null && otherAliases != null)
                return aliases.Count == otherAliases.Count
                    && !aliases.Except(otherAliases, aliasInfoEqualityComparer).Any();
            else
                return aliases == null && otherAliases == null;
        }
    }

}
