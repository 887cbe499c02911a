/*
 * Holds the cached account, purchase, device and session state as one object with value equality,
 * so a fresh copy can be compared with the stored one. ClearLoginData drops the login-bound parts
 * and keeps the device data, ActivationKeyPurchase, FirebaseToken and the timestamps. Equality
 * defers to the Equals overrides of the nested types and to SubscriptionDataComparer for the
 * subscription array.
 */
using System;

namespace QuareFen.BrivoVia.Data
{
    public class BrivoViaCachedData2
    {
        public DateTime LastPing { get; set; } = DateTime.MinValue;

        public DateTime LastCheckForFeatures { get; set; } = DateTime.MinValue;

        public DateTime LastRefreshToken { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Starts at -1, and ClearLoginData writes -1 back.
        /// </summary>
        public int MaxAccounts { get; set;} = -1;

        public UserInfoData2 UserData { get; set; } = new UserInfoData2();

        public PurchaseInfo2 Purchase { get; set; } = new PurchaseInfo2();

        public SubscriptionData[] Subscriptions { get; set; } = Array.Empty<SubscriptionData>();

        public ChannelProductData ChannelProduct { get; set; } = new ChannelProductData();

        public PurchaseInfo2 ActivationKeyPurchase { get; set; } = new PurchaseInfo2();

        /// <summary>
        /// Starts as the single static DeviceInfo2.Empty instance, so setting its properties in
        /// place before replacing it changes that shared object for every holder.
        /// </summary>
        public DeviceInfo2 DeviceInfo { get; set; } = DeviceInfo2.Empty;

        public string FirebaseToken { get; set; } = string.Empty;

        public ActiveEventPayload2 LastActiveEvent { get; set; } = new ActiveEventPayload2();

        /// <summary>
        /// Resets UserData in place, keeping UserName, Email, LoginType and aliases, and replaces
        /// purchase, channel product and subscriptions with empty values; afterwards
        /// UserData.IsLogged returns false because Token is null.
        /// </summary>
        public void ClearLoginData()
        {
            UserData.Token = null;
            UserData.TokenExpires = DateTime.MinValue;
            UserData.AccountId = null;
            UserData.ProfilePictureUrl = null;
            UserData.IsSingleSign = false;
            UserData.AssociationHappendOnCurrentLogin = false;

            Purchase = new PurchaseInfo2();
            ChannelProduct = new ChannelProductData();
            MaxAccounts = -1;
            Subscriptions = Array.Empty<SubscriptionData>();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BrivoViaCachedData2);
        }

        public bool Equals(BrivoViaCachedData2 other)
        {
            // Subscriptions are matched position by position, so the same subscriptions in another
            // order compare unequal.
            return other != null &&
                   Equals(LastPing, other.LastPing) &&
                   Equals(LastCheckForFeatures, other.LastCheckForFeatures) &&
                   Equals(LastRefreshToken, other.LastRefreshToken) &&
                   Equals(UserData, other.UserData) &&
                   Equals(Purchase, other.Purchase) &&
                   Equals(ActivationKeyPurchase, other.ActivationKeyPurchase) &&
                   Equals(DeviceInfo, other.DeviceInfo) &&
                   Equals(LastActiveEvent, other.LastActiveEvent) &&
                   Equals(ChannelProduct, other.ChannelProduct) &&
                   Equals(FirebaseToken, other.FirebaseToken) && 
                   Equals(MaxAccounts, other.MaxAccounts) &&
                   Subscriptions.SequenceEqual(other.Subscriptions, new SubscriptionDataComparer());
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
