/*
 * Holds one user's login state as an immutable snapshot: the constructor sets every value once and
 * the properties are read-only afterwards. A shared Empty instance stands for no user, and the
 * IsSame overloads match a given account, and optionally a token, against this instance.
 */
using QuareFen.BrivoVia.Data;
using System;

namespace QuareFen.BrivoVia.Login
{
    public class User
    {
        /// <summary>
        /// Built once in the static constructor with every string null, every flag false,
        /// HasPassword false and LoginType email.
        /// </summary>
        public static User Empty;

        static User()
        {
            Empty = new User(null, null,
                false, false, false,
                null, null,
                null, null,
                LoginType.email,
                false,
                false, false,
                false);
        }

        public User(String account, string token,
            bool isLogged, bool isSingleSign, bool associationHappendOnCurrentLogin,
            string name, string email,
            string currentAlias, string profileImageUrl,
            LoginType loginType,
            bool isCurrentAliasVerified,
            bool customProfile, bool isGDPRComplient, bool? hasPassword)
        {
            this.Account = account;
            this.Token = token;
            this.IsLogged = isLogged;
            this.IsSingleSign = isSingleSign;
            this.AssociationHappendOnCurrentLogin = associationHappendOnCurrentLogin;
            this.Name = name;
            this.Email = email;
            this.CurrentAlias = currentAlias;
            this.ProfileImageUrl = profileImageUrl;
            this.LoginType = loginType;
            this.IsCurrentAliasVerified = isCurrentAliasVerified;
            this.CustomProfile = customProfile;
            this.IsGDPRCompliant = isGDPRComplient;
            this.HasPassword = hasPassword;
        }

        public string Account { get; }
        public string Token { get; }
        public bool IsLogged { get; }
        public bool IsSingleSign { get; }
        public bool AssociationHappendOnCurrentLogin { get; }
        public string Name { get; }

        public string CurrentAlias { get; }

        public string ProfileImageUrl { get; }

        public LoginType LoginType { get; }

        public bool IsCurrentAliasVerified { get; }

        public string Email { get; }

        public bool CustomProfile { get; }

        public bool IsGDPRCompliant { get; }

        /// <summary>
        /// Nullable, so a caller can leave it unknown; Empty sets it to false rather than null.
        /// </summary>
        public bool? HasPassword { get; }

        public bool IsSame(string account)
        {
            // The static String.Equals compares ordinally and accepts nulls, so Empty.IsSame(null)
            // is true, while "Ann" against "ann" is false.
            return String.Equals(account, this.Account);
        }

        public bool IsSame(string account, string token)
        {
            // Both values must match, so a matching account with a different token returns false.
            return String.Equals(account, this.Account) &&
                String.Equals(token, this.Token);
        }
    }
}
