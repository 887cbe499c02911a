/*
 * Verifies that the cached account data survives a JSON round trip through the source-generated
 * serializer context with every optional part filled. The object is serialized, read back and
 * compared by value, then serialized again to show the output text is stable, so a property
 * missing from the context or a converter that loses information makes one of the three assertions
 * fail.
 */
using System;
using System.Collections.Generic;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Serialization;
using QuareFen.Serialization;

namespace QuareFen.BrivoVia.Tests;

public class SerializationTests
{
    [Fact]
    public void CachedDataWithEveryPartRoundTrips()
    {
        // One dictionary is shared by the purchase, expiring, expired and subscription entries, so
        // each nested features map is checked with the same contents.
        var features = new Dictionary<string, string> { ["storage"] = "1tb" };
        // Values sit at edges where a serializer can go wrong: a null ValidTo, DateTime.MaxValue
        // as an expiry, enum members such as noButCanLogin, and nested arrays of single entries.
        var data = new BrivoViaCachedData2
        {
            LastPing = new DateTime(2026, 1, 2, 3, 4, 5),
            LastCheckForFeatures = new DateTime(2026, 2, 3),
            LastRefreshToken = new DateTime(2026, 3, 4),
            MaxAccounts = 5,
            FirebaseToken = "fb",
            UserData = new UserInfoData2
            {
                UserName = "Ann", Email = "ann@example.test", Token = "t1", TokenExpires = new DateTime(2027, 1, 1),
                LoginType = LoginType.google, IsSingleSign = true, AccountId = "a1", CurrentAlias = "ann@example.test",
                PhoneNumber = "+1", IsGDPRCompliant = true, Verified = true, HasPassword = false, CustomProfile = true,
                ProfilePictureUrl = "pic", AssociationHappendOnCurrentLogin = true,
                Aliases = new List<AliasInfo> { new AliasInfo { Alias = "ann@example.test", Status = AliasStatusType.noButCanLogin } },
            },
            Purchase = new PurchaseInfo2
            {
                Status = PurchaseInfoStatus.active, Expires = new DateTime(2027, 5, 6), PlanName = "plan", StorageSize = 10,
                StorageTier = 2, StorageTitle = "1 TB", BinPurgePeriod = 30, UploadFileSizeLimit = 99, DefaultValidity = 7,
                Features = features, Available = new Dictionary<string, string> { ["pdf"] = "yes" },
                ExpiringSubscriptions = new[] { new ExpiringSubscriptionData { ExpirationTime = 1, NumAccounts = 2, HasVariableAccounts = true, InTrialPeriod = true, Origin = "store", EnableAutoRenewEligible = true, UserBenefitsAfterExpiration = new BenefitsAfterExpirationData { Features = features } } },
                ExpiredSubscriptions = new[] { new ExpiredSubscriptionData { ExpirationTime = 3, NumAccounts = 4, WasInTrialPeriod = true, Origin = "web", ExpiredBenefits = new ExpiredBenefitsData { Features = features } } },
                SubscriptionsWithFullSlots = new[] { new FullSlotsSubscriptionData { Id = 8 } },
            },
            ActivationKeyPurchase = new PurchaseInfo2 { Status = PurchaseInfoStatus.ActiveForever, Expires = DateTime.MaxValue },
            Subscriptions = new[] { new SubscriptionData { MaxAccounts = 5, MasterId = "m", CurrentUserRole = "owner", ValidFrom = 1, ValidTo = null, Origin = "o", OriginId = "oi", OriginName = "on", Id = 9, InTrial = true, LastPaymentPayload = new LastPaymentData { CustomerEmail = "pay@example.test" }, Features = features } },
            ChannelProduct = new ChannelProductData { Channel = "store", RateProductUrl = "rate" },
            DeviceInfo = new DeviceInfo2 { OS = "linux", MachineName = "m1", Dpi = 96, ScreenWidth = 800, Is64BitOS = true, InstallationId = "i" },
            LastActiveEvent = new ActiveEventPayload2("a1", License.Premium),
        };

        string json = data.SerializeToJson(JsonSourceGenerationContext.Default.BrivoViaCachedData2);
        BrivoViaCachedData2 read = json.DeserializeFromJson(JsonSourceGenerationContext.Default.BrivoViaCachedData2);

        // Value equality of the two objects decides this; the next line reads one deeply nested
        // field directly so that value is confirmed whatever that equality covers.
        Assert.Equal(data, read);
        Assert.Equal("pay@example.test", read.Subscriptions[0].LastPaymentPayload.CustomerEmail);
        // Serializing the read copy must give identical text, so property order and formatting
        // cannot drift between passes.
        Assert.Equal(json, read.SerializeToJson(JsonSourceGenerationContext.Default.BrivoViaCachedData2));
    }
}
