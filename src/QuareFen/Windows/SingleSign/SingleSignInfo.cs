/*
 * Serializable single sign-on record holding an account id, a token and the login kind.
 */
using System;
using System.Text.Json.Serialization;
using OfficeSuite.MSConnect.Data;

namespace QuareFen.Windows.SingleSign
{
    [Serializable]
    public class SingleSignInfo
    {
        /// <summary>
        /// Keys come from nameof, so renaming a property also renames its JSON key.
        /// </summary>
        [JsonPropertyName(nameof(AccountId))]
        public string AccountId { get; set; }

        [JsonPropertyName(nameof(Token))]
        public string Token { get; set; }

        [JsonPropertyName(nameof(LoginType))]
        public LoginKind LoginType { get; set; }
    }
}
