/*
 * Keeps a locally cached copy of the signed-in user, purchase, subscription and device data in
 * shared settings and keeps it in step with the server. Every write goes through UpdateData, which
 * edits the stored record inside ReadWriteAtomic and then, through LoadCachedData, swaps the
 * cachedData and user fields and raises premium and sign-in notifications. LoadCachedAccount must
 * run before anything that reads cachedData; InitAsync runs it and then one server refresh (token,
 * features, device info, active event), after which an hourly-or-shorter timer repeats the token
 * and feature steps. User operations run through BrivoViaFunction, which first waits for the last
 * init or refresh task and then gives each call its own cancellation source.
 */
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.BrivoVia.Configuration;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Data.Events;
using QuareFen.BrivoVia.Data.Extensions;
using QuareFen.BrivoVia.EventArguments;
using QuareFen.BrivoVia.Exceptions;
using QuareFen.BrivoVia.Login;
using QuareFen.BrivoVia.Services;
using QuareFen.BrivoVia.SingleSign;
using QuareFen.Telemetry;
using OfficeSuite.MSConnect.Contracts;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Data.Login;
using OfficeSuite.MSConnect.Exceptions;
using OfficeSuite.Settings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace QuareFen.BrivoVia;

/// <summary>
///     Generic BrivoVia service.
/// </summary>
public sealed class BrivoViaService : IMSConnectService, IUserProvider
{
    /// <summary>
    /// Minimum age of the stored LastRefreshToken before the token is refreshed again; it also caps
    /// the timer interval.
    /// </summary>
    private readonly TimeSpan refreshTokenTimeSpan;
    private readonly IBrivoViaAPI api;
    private readonly IMSEventApi eventApi;
    private readonly IPremiumService premiumService;
    /// <summary>
    /// One-shot timer (AutoReset is false); it is restarted by hand after each pass, so two timer
    /// passes never overlap.
    /// </summary>
    private readonly System.Timers.Timer refreshDataTimer;
    private readonly IDispatcher mainDispatcher;
    private readonly IActivationKeyProvider activationKeyProvider;
    private readonly BrivoViaConfiguration brivoViaConfiguration;
    private readonly ISharedSettingsRepository officeSuiteSettingsRepository;
    private readonly Func<ISingleSignStore> singleSignStoreFactory;
    private readonly ILogger logger;
    private readonly ITelemetry telemetry;
    private readonly IEnumerable<string> productFeatures;
    private readonly IDeviceInfoLoader deviceInfoLoader;
    /// <summary>
    /// The record last handed to AssignCachedData, which is the same object held by the
    /// configuration; null until LoadCachedAccount has run, and IsUserLogged and several checks
    /// dereference it.
    /// </summary>
    private BrivoViaCachedData2 cachedData;
    /// <summary>
    /// Snapshot built from cachedData.UserData on every assignment; starts as User.Empty so the
    /// User property is never null.
    /// </summary>
    private User user;
    /// <summary>
    /// Last task returned by InitAsync or RefreshFromServerAsync; BrivoViaFunction awaits it before
    /// a user operation and then clears it.
    /// </summary>
    private Task lastAsyncTask;
    /// <summary>
    /// Replaced by each BrivoViaFunction call; background steps only create one when none exists
    /// yet, and AbortOperation cancels whichever is current.
    /// </summary>
    private CancellationTokenSource cancellationSource;
    private volatile bool isInitialized;
    private volatile bool isCacheLoaded;
    /// <summary>
    /// An int rather than a bool so Interlocked.Exchange can flip it from 0 to 1 exactly once.
    /// </summary>
    private int isCacheLoadRequested;
    /// <summary>
    /// The server refresh in flight, shared by concurrent callers; read and written only under
    /// refreshLock.
    /// </summary>
    private Task refreshFromServer;
    private readonly object refreshLock = new object();
    /// <summary>
    /// Completed the first time data is assigned, or when the first load fails; continuations run
    /// asynchronously so awaiters do not run inline on the thread that sets the result, which can
    /// be inside a settings callback.
    /// </summary>
    private readonly TaskCompletionSource cacheLoaded = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

    public event EventHandler<UserInfoArgs> UserInfoChanged;

    public event EventHandler<UserInfoArgs> SignedIn;

    public event EventHandler<UserInfoArgs> SignedOut;

    public event EventHandler<UserInfoArgs> SingleSignedIn;

    public event EventHandler<UserInfoArgs> SingleSignedOut;

    public event EventHandler InitFinished;

    public event EventHandler PurchaseRefreshed;

    public bool IsInitialized
    {
        get => isInitialized;
        private set => isInitialized = value;
    }

    public bool IsCacheLoaded => isCacheLoaded;

    public Task CacheLoaded => cacheLoaded.Task;

    public User User => user;

    /// <summary>
    /// Before the cache is loaded these read 0; after loading they come straight from the cached
    /// purchase record.
    /// </summary>
    public long BinPurgePeriod => cachedData?.Purchase.BinPurgePeriod ?? 0;

    public long UploadFileSizeLimit => cachedData?.Purchase.UploadFileSizeLimit ?? 0;

    public DateTime LastCheckForFeatures => cachedData?.LastCheckForFeatures ?? DateTime.MinValue;

    public IMSConnect Api => api;

    public IMSEvents EventApi => eventApi;

    /// <summary>
    /// A new empty ChannelProductData is returned on each read while no cache is loaded.
    /// </summary>
    public ChannelProductData ChannelProduct => cachedData?.ChannelProduct ?? new ChannelProductData();

    /// <summary>
    /// 0 while no cache is loaded; GetMaxAccounts stores -1 when the server sent no subscriptions.
    /// </summary>
    public int MaxAccounts => cachedData?.MaxAccounts ?? 0;

    public BrivoViaService(IBrivoViaAPI brivoViaAPI,
        IMSEventApi msEventApi,
        IPremiumService premiumService,
        IDispatcher dispatcher,
        IActivationKeyProvider activationKeyProvider,
        ISharedSettingsRepository sharedSettingsRepository,
        Func<ISingleSignStore> singleSignStoreFactory,
        IDeviceInfoLoader deviceInfoLoader,
        ILogger logger,
        MSConnectServiceConfig msConfig,
        ITelemetry telemetry)
    {
        user = User.Empty;
        api = brivoViaAPI ?? throw new NullReferenceException(nameof(brivoViaAPI));
        eventApi = msEventApi ?? throw new NullReferenceException(nameof(msEventApi));
        this.premiumService = premiumService ?? throw new NullReferenceException(nameof(premiumService));
        mainDispatcher = dispatcher ?? throw new NullReferenceException(nameof(dispatcher));
        this.activationKeyProvider = activationKeyProvider ?? throw new NullReferenceException(nameof(activationKeyProvider));
        officeSuiteSettingsRepository = sharedSettingsRepository ?? throw new NullReferenceException(nameof(sharedSettingsRepository));
        // Wraps the shared settings repository; the persisted cache record lives here and is read
        // and written through ReadWriteAtomic.
        brivoViaConfiguration = new BrivoViaConfiguration(officeSuiteSettingsRepository);
        this.singleSignStoreFactory = singleSignStoreFactory ?? throw new NullReferenceException(nameof(singleSignStoreFactory));
        this.deviceInfoLoader = deviceInfoLoader ?? throw new NullReferenceException(nameof(deviceInfoLoader));
        productFeatures = msConfig.ProductFeatures ?? throw new ArgumentNullException(nameof(productFeatures));
        refreshTokenTimeSpan = msConfig.RefreshTokenTimeSpan;
        this.telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
        this.logger = logger ?? throw new NullReferenceException(nameof(logger));
        // Interval is the smaller of one hour and refreshTokenTimeSpan: a 30-minute span gives a
        // 30-minute timer, a one-day span gives one hour. The timer is only started after the
        // first server refresh completes.
        refreshDataTimer = new System.Timers.Timer()
        {
            AutoReset = false,
            Interval = System.Math.Min(RefreshDataTimerInterval.TotalMilliseconds, refreshTokenTimeSpan.TotalMilliseconds),
        };
        refreshDataTimer.Elapsed += RefreshDataTimerElapsed;
    }

    /// <summary>
    ///     Start the init process for BrivoVia. It contains: loading the cached account, update token, check features,
    ///     update device info, log events.
    /// </summary>
    public Task InitAsync(string language)
    {
        // Stored in lastAsyncTask so any user operation started meanwhile waits for init to
        // finish.
        lastAsyncTask = InitCoreAsync(language);
        return lastAsyncTask;
    }

    public void LoadCachedAccount(string language)
    {
        // Runs at most once: a second call returns at once, even if the first is still running or
        // has failed.
        if (Interlocked.Exchange(ref isCacheLoadRequested, 1) != 0)
        {
            return;
        }

        BrivoViaCachedData2 data = null;

        // Both APIs get the language before any request can be made.
        api.Lang = language;
        eventApi.Lang = language;

        BrivoViaCachedData2 oldData;
        try
        {
            // Creates and stores an empty record when settings hold none, so UpdateData can later
            // rely on configuration.Data being non-null; returning true lets the new record be
            // saved.
            brivoViaConfiguration.ReadWriteAtomic(
                (BrivoViaConfigurationData configuration) =>
                {
                    BrivoViaCachedData2 cached = configuration.Data;
                    if (cached == null)
                    {
                        cached = new BrivoViaCachedData2();
                        configuration.Data = cached;
                    }
                    
                    data = cached;
                    return true;
                });

            // Load the data while initializing the service
            oldData = AssignCachedData(data);
        }
        catch
        {
            // Marks the cache as loaded even on failure so awaiters of CacheLoaded are released;
            // the exception still reaches the caller, and because the request flag stays 1, the
            // load is not retried.
            isCacheLoaded = true;
            cacheLoaded.TrySetResult();
            throw;
        }

        try
        {
            // Passes updateSettings false to the premium service, while writes made through
            // UpdateData pass true.
            RaiseCachedDataChanged(oldData, data, updateSettings: false);
        }
        catch (Exception e)
        {
            // The data is already assigned at this point, so a throwing listener is only logged.
            logger.LogError("A listener failed while the cached account was loaded; the account is loaded.", e);
        }

        // Subscribed only after the first load, so later changes written to settings by another
        // writer reload the cache.
        brivoViaConfiguration.DataChanged += BrivoViaConfiguration_DataChanged;
    }

    public Task RefreshFromServerAsync()
    {
        // Also stored in lastAsyncTask so user operations queue behind this refresh.
        lastAsyncTask = RefreshFromServerOnce();
        return lastAsyncTask;
    }

    private Task RefreshFromServerOnce()
    {
        // Calls made while a server refresh is running, including InitAsync, get the same task;
        // once it has finished or failed, the next call starts a new refresh.
        lock (refreshLock)
        {
            // IsCompleted is also true for a faulted or canceled task, so a failed refresh does
            // not block the next one.
            if (refreshFromServer == null || refreshFromServer.IsCompleted)
            {
                refreshFromServer = RefreshFromServerCoreAsync();
            }
            return refreshFromServer;
        }
    }

    private async Task InitCoreAsync(string language)
    {
        // Synchronous and first, so cachedData is set before RefreshTokenAsync calls IsUserLogged.
        LoadCachedAccount(language);
        await RefreshFromServerOnce();
    }

    private async Task RefreshFromServerCoreAsync()
    {
        // Token first so later requests use a fresh token; LogEvents last, so GetLicense sees any
        // purchase that CheckFeaturesIfNeeded just saved.
        await RefreshTokenAsync();
        await CheckFeaturesIfNeeded();
        await UpdateDeviceInfo();
        await LogEvents();

        // Start timers
        OnInitFinished();
        refreshDataTimer.Start();
    }

    private async Task LogEvents()
    {
        try
        {
            bool shouldLogEvent = false;
            // Captured before UpdateData so the same account and license pair is compared, stored
            // and sent.
            var currentActiveEvent = new ActiveEventPayload2(User.Account, GetLicense());

            await UpdateData(
                (data) =>
                {
                    // The event is due when the last ping is more than a day old or the account
                    // and license pair changed. Example: last ping 25 hours ago gives a gap
                    // greater than one day, so it is sent. Both stamps are saved before sending,
                    // so a failed send waits until the next condition is met; returning false
                    // skips the settings write.
                    DateTime now = DateTime.Now;
                    if (now - data.LastPing > TimeSpan.FromDays(1))
                    {
                        data.LastPing = now;
                        shouldLogEvent = true;
                    }

                    if (!currentActiveEvent.Equals(data.LastActiveEvent))
                    {
                        data.LastActiveEvent = currentActiveEvent;
                        shouldLogEvent = true;
                    }
                    return shouldLogEvent;
                });

            if (shouldLogEvent)
            {
                logger.LogInfo("LogEvents");
                // Reuses the current source if one exists so AbortOperation can still cancel this
                // request.
                cancellationSource ??= new CancellationTokenSource();
                var payloadBuilder = new PayloadBuilder();
                payloadBuilder.AppendAccountId(currentActiveEvent.AccountId);
                payloadBuilder.AppendLicenseLevel(currentActiveEvent.License);
                Dictionary<string, string> payload = payloadBuilder.Build();
                await EventApi.LogActiveEvent(payload, cancellationSource.Token);
            }
            else
            {
                logger.LogInfo("No need to Log Events now.");
            }
        }
        catch (System.Exception e)
        {
            // Failures are logged at info level and swallowed so the refresh continues to
            // OnInitFinished.
            logger.LogInfo("LogEvents failed " + e.ToString());
        }
    }

    private License GetLicense()
    {
        if (premiumService.IsPremium)
        {
            return License.Premium;
        }

        return License.Free;
    }

    public void AbortOperation()
    {
        // Does nothing before any source exists; otherwise cancels the source of the current
        // operation.
        cancellationSource?.Cancel();
    }

    /// <summary>
    /// Returns true when nobody is logged in. Returns false when the server logout failed or the
    /// operation threw; LogoutCore still clears local data unless the call was canceled.
    /// </summary>
    public async Task<bool> TryLogout()
    {
        var result = true;
        try
        {
            if (IsUserLogged())
            {
                // cancellationSource is read inside the lambda because BrivoViaFunction replaces
                // it just before running the function.
                result = await BrivoViaFunction(() => LogoutCore(cancellationSource.Token, isSingleSignOut: false));

                // Clear single sign LoginStore
                try
                {
                    // The single-sign store is cleared whatever LogoutCore returned.
                    singleSignStoreFactory().Clear();
                }
                catch (System.Exception e)
                {
                    logger.LogError("Single sign failed: ", e);
                }

                return result;
            }
        }
        catch (System.Exception e)
        {
            // Any exception, including MSConnectCanceled and a failure of the awaited last task,
            // becomes false.
            logger.LogError(e);
            result = false;
        }
        return result;
    }

    /// <summary>
    ///     Forget the account locally. This is called when the user did login in O365 and we want to forget it so that next
    ///     time the
    ///     user try a login the need to choose MS Office account.
    /// </summary>
    public async Task<bool> TrySingleSignOut()
    {
        var result = true;
        try
        {
            if (IsUserLogged())
            {
                // Same path as TryLogout, but LogoutCore marks the cleared user as single-sign,
                // and the single-sign store is left as it is.
                result = await BrivoViaFunction(() => LogoutCore(cancellationSource.Token, isSingleSignOut: true));
                return result;
            }
        }
        catch (System.Exception e)
        {
            logger.LogError(e);
            result = false;
        }
        return result;
    }

    public async Task SetPassword(string pass, CancellationToken ct)
    {
        // No-op when nobody is logged in; the password call uses the caller's token, while
        // RefreshLogin runs under its own cancellation source.
        if (IsUserLogged())
        {
            await Api.SetPassword(pass, User.Account, User.Token, ct);
            // get new token with set password
            await RefreshLogin();
        }
    }

    /// <summary>
    /// Applies login, purchase, max accounts and channel product in a single UpdateData, so
    /// listeners see one change. A null token clears the login data instead. The LoginKind to
    /// LoginType cast converts by underlying value.
    /// </summary>
    public async Task HandleLoginData(
        LoginData loginData,
        ExtendedFeaturesResult extendedFeatures,
        LoginKind loginType,
        bool isSingleSign,
        bool isPurchaseAssociated,
        IList<ChannelProductActivation> channelProducts)
    {
        await BrivoViaFunction(
            async () =>
            {
                if (loginData.Token != null)
                {
                    await UpdateData(
                        (data) =>
                        {
                            HandleLoginDataCore(loginData, (Data.LoginType)loginType, isSingleSign, isPurchaseAssociated, data);
                            HandlePurchaseCore(extendedFeatures, data);
                            HandleSubscriptionsCore(extendedFeatures, data);
                            HandleChannelProductCore(channelProducts, data);
                            return true;
                        });
                }
                else
                {
                    await UpdateData(
                        (data) =>
                        {
                            data.ClearLoginData();
                            return true;
                        });
                    logger.LogError("Log out because of missing token!");
                }
            }
            );
    }

    public Task LogInWithExchangeCode(string exchangeCode, string account)
    {
        // LogInWithExchangeCodeCore returns without signing in when a user is already logged in.
        return BrivoViaFunction(() => LogInWithExchangeCodeCore(exchangeCode, account, cancellationSource.Token));
    }

    public async Task RefreshLogin()
    {
        if (IsUserLogged())
        {
            // Skipped when nobody is logged in; RefreshToken reads the source that
            // BrivoViaFunction has just created.
            await BrivoViaFunction(RefreshToken);
        }
    }

    public async Task RefreshPurchase()
    {
        await BrivoViaFunction(async () =>
        {
            await DoRefreshPurchase(cancellationSource.Token);
        });
    }

    /// <summary>
    /// Unlike the public operations, this does not wait on lastAsyncTask; DoRefreshPurchase calls
    /// it inside an already running operation.
    /// </summary>
    public async Task HandlePurchaseData(
        ExtendedFeaturesResult features,
        IEnumerable<ChannelProductActivation> channelProducts)
    {
        await UpdateData(
            (data) =>
            {
                HandlePurchaseCore(features, data);
                HandleSubscriptionsCore(features, data);
                HandleChannelProductCore(channelProducts, data);
                return true;
            });
    }

    public async Task<string> GetExchangeCodeParameters()
    {
        string result = string.Empty;
        await BrivoViaFunction(async () =>
        {
            // Result looks like "xchange=<code>&aid=<account>", with the code from the server and
            // the current account id.
            result = $"xchange={await GetExchangeCodeForWeb(cancellationSource.Token)}&aid={User.Account}";
        });
        return result;
    }

    public Task<string> GetExchangeCodeForWeb(CancellationToken cancellationToken)
    {
        // Uses the current User's account and token with a fixed client id.
        return Api.GetExchangeCode(User.Account, User.Token, "com.quarefen.web", cancellationToken);
    }

    public async Task SaveProfilePicture(string profilePictureUrl)
    {
        await UpdateData(
            (data) =>
            {
                data.UserData.ProfilePictureUrl = profilePictureUrl;
                return true;
            });
    }

    /// <summary>
    /// After SaveMeta succeeds, the cached IsGDPRCompliant flag is set to true; if SaveMeta throws,
    /// nothing is changed locally.
    /// </summary>
    public async Task MakeAccountGDPRCompliant(CancellationToken ct)
    {
        await BrivoViaFunction(async () =>
        {
            if (IsUserLogged())
            {
                var data = new Dictionary<string, string>(1)
                {
                    { "gdpr", api.IsGDPRCompliant ? "true" : "false" },
                };

                await Api.SaveMeta(User.Account, User.Token, data, ct);
                await UpdateData(
                    (data) =>
                    {
                        data.UserData.IsGDPRCompliant = true;
                        return true;
                    });
            }
        });
    }

    /// <summary>
    /// Returns the activation with the latest Activated value, or null for a null or empty
    /// sequence; OrderByDescending is stable, so on a tie the first listed wins.
    /// </summary>
    private OfficeSuite.MSConnect.Data.ChannelProductActivation GetLatestChannelProduct(IEnumerable<OfficeSuite.MSConnect.Data.ChannelProductActivation> channelProducts)
    {
        OfficeSuite.MSConnect.Data.ChannelProductActivation latestChannelProduct = null;
        if (channelProducts != null && channelProducts.Any())
        {
            latestChannelProduct = channelProducts.OrderByDescending(e => e.Activated).First();
        }

        return latestChannelProduct;
    }

    /// <summary>
    /// Sets IsInitialized before raising, so handlers already see the service as initialized.
    /// </summary>
    private void OnInitFinished()
    {
        IsInitialized = true;
        InitFinished?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called from HandlePurchaseCore inside the settings callback on a thread-pool thread, before
    /// LoadCachedData assigns the new record, so properties read from cachedData still return the
    /// previous values during the handlers.
    /// </summary>
    private void OnPurchaseRefreshed()
    {
        PurchaseRefreshed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Serializes user operations behind the last background task, then gives each call a fresh
    /// token source so AbortOperation targets the running call. Any failure after a cancel is
    /// reported as MSConnectCanceled.
    /// </summary>
    private async Task<T> BrivoViaFunction<T>(Func<Task<T>> f)
    {
        // If another background task is executing, wait till finish
        await WaitLastAsyncTaskAsync();

        cancellationSource = new CancellationTokenSource();
        try
        {
            // BrivoVia
            return await f();
        }
        catch (System.Exception)
        {
            if (cancellationSource.IsCancellationRequested)
            {
                throw new MSConnectCanceled();
            }

            throw;
        }
    }

    /// <summary>
    /// Same steps as the generic overload for operations without a result: wait for the last task,
    /// create a fresh source, map failures after a cancel.
    /// </summary>
    private async Task BrivoViaFunction(Func<Task> f)
    {
        // If another background task is executing, wait till finish
        await WaitLastAsyncTaskAsync();

        cancellationSource = new CancellationTokenSource();
        try
        {
            // BrivoVia
            await f();
        }
        catch (System.Exception)
        {
            if (cancellationSource.IsCancellationRequested)
            {
                throw new MSConnectCanceled();
            }

            throw;
        }
    }

    /// <summary>
    /// Used by token refresh and exchange-code login; only user data is written, and isSingleSign
    /// and isPurchaseAssociated are both written as false.
    /// </summary>
    private async Task HandleLoginData(LoginData loginData, Data.LoginType? loginType)
    {
        if (loginData.Token != null)
        {
            await UpdateData(
                (data) =>
                {
                    HandleLoginDataCore(loginData, loginType, isSingleSign: false, isPurchaseAssociated: false, data);
                    return true;
                });
        }
        else
        {
            await UpdateData(
                (data) =>
                {
                    data.ClearLoginData();
                    return true;
                });
            logger.LogError("Log out because of missing token!");
        }
    }

    /// <summary>
    /// Overwrites every user field from the server profile. Email becomes null only when HasEmail
    /// is explicitly false: HasEmail false with an email present gives null, and HasEmail null
    /// copies the email. The phone number follows the same rule. A null loginType keeps the stored
    /// LoginType.
    /// </summary>
    private void HandleLoginDataCore(
        LoginData loginData,
        Data.LoginType? loginType,
        bool isSingleSign,
        bool isPurchaseAssociated,
        BrivoViaCachedData2 data)
    {
        data.UserData.Email = loginData.Profile.HasEmail != null && !loginData.Profile.HasEmail.Value ? null : loginData.Profile.Email;
        data.UserData.PhoneNumber = loginData.Profile.HasPhoneNumber != null && !loginData.Profile.HasPhoneNumber.Value ? null : loginData.Profile.PhoneNumber;
        data.UserData.UserName = loginData.Profile.Name;
        data.UserData.ProfilePictureUrl = loginData.Profile.ProfilePic;
        data.UserData.CustomProfile = loginData.Profile.CustomProfile;
        data.UserData.Token = loginData.Token;
        data.UserData.TokenExpires = loginData.TokenExpires;
        data.UserData.AccountId = loginData.AccountId;
        data.UserData.CurrentAlias = loginData.Profile.CurrentAlias;
        data.UserData.Verified = loginData.Verified;
        data.UserData.Aliases = loginData.Profile.Aliases.Select(profileAliase => profileAliase.ToAliasInfo()).ToList();
        data.UserData.IsSingleSign = isSingleSign;
        data.UserData.AssociationHappendOnCurrentLogin = isPurchaseAssociated;
        data.UserData.HasPassword = loginData.Profile.HasPassword;
        data.UserData.IsGDPRCompliant = loginData.Profile.Metadata?.Gdpr ?? false;

        if (loginType != null)
        {
            data.UserData.LoginType = (Data.LoginType)loginType;
        }
    }

    /// <summary>
    /// Only the value of the first entry in Keys becomes the activation-key purchase; no keys gives
    /// an empty PurchaseInfo2, and null subscriptions give an empty array.
    /// </summary>
    private void HandlePurchaseCore(ExtendedFeaturesResult extendedFeatures, BrivoViaCachedData2 data)
    {
        data.Purchase = extendedFeatures.UserFeatures.ToPurchaseInfo();
        data.ActivationKeyPurchase = extendedFeatures.Keys.Any() ? extendedFeatures.Keys.First().Value.ToPurchaseInfo() : new PurchaseInfo2();
        data.Subscriptions = extendedFeatures.Subscriptions?.Select(subscription => subscription.ToSubscriptionData()).ToArray() ?? Array.Empty<SubscriptionData>();
        OnPurchaseRefreshed();
    }

    private void HandleSubscriptionsCore(ExtendedFeaturesResult extendedFeatures, BrivoViaCachedData2 data)
    {
        data.MaxAccounts = GetMaxAccounts(extendedFeatures.Subscriptions);
    }

    /// <summary>
    /// -1 for null or empty input. Among subscriptions with more than one account, the first with
    /// no ValidTo wins, otherwise the latest ValidTo. Example: {5, earlier ValidTo} and {10, later
    /// ValidTo} give 10; adding {3, no ValidTo} gives 3. If none has more than one, the first
    /// subscription's value is used.
    /// </summary>
    private int GetMaxAccounts(List<SubscriptionResult> subscriptions)
    {
        int maxAccounts = -1;

        if (subscriptions != null && subscriptions.Any())
        {
            IList<SubscriptionResult> subscriptionsWithMaxAccountsGreaterThanOne = subscriptions
                .Where(s => s.MaxAccounts > 1)
                .ToList();

            if (subscriptionsWithMaxAccountsGreaterThanOne.Count() > 0)
            {
                var activeSub = subscriptionsWithMaxAccountsGreaterThanOne.FirstOrDefault(s => s.ValidTo == null);

                if (activeSub != null)
                {
                    maxAccounts = activeSub.MaxAccounts;
                }
                else
                {
                    maxAccounts = subscriptionsWithMaxAccountsGreaterThanOne.OrderByDescending(s => s.ValidTo).First().MaxAccounts;
                }
            }
            else
            {
                maxAccounts = subscriptions.FirstOrDefault().MaxAccounts;
            }
        }

        return maxAccounts;
    }

    private void HandleChannelProductCore(IEnumerable<ChannelProductActivation> channelProducts, BrivoViaCachedData2 data)
    {
        var latestChannelProduct = GetLatestChannelProduct(channelProducts);
        // With no activation the channel product is reset to an empty record rather than left as
        // before.
        data.ChannelProduct = latestChannelProduct != null ? latestChannelProduct.ToChannelProductData() : new ChannelProductData();
    }

    /// <summary>
    /// Refreshes when the last refresh is older than refreshTokenTimeSpan or the AccountId is
    /// empty. With a 12-hour span, a refresh 13 hours ago qualifies. The stamp is saved before the
    /// call, so a failed refresh waits a full span, except when AccountId is still empty.
    /// </summary>
    private async Task RefreshTokenAsync()
    {
        // Skip refreshing token if the user isn't logged in
        if (!IsUserLogged())
        {
            return;
        }

        bool refresh = false;

        await UpdateData(
            (data) =>
            {
                if (System.DateTime.Now - data.LastRefreshToken > refreshTokenTimeSpan || string.IsNullOrEmpty(data.UserData.AccountId))
                {
                    if (string.IsNullOrEmpty(data.UserData.AccountId))
                    {
                        // AccountId is needed by the new login API
                        data.UserData.AccountId = data.UserData.Email;
                    }

                    data.LastRefreshToken = System.DateTime.Now;
                    refresh = true;
                }

                return refresh;
            });

        // Skip refreshing token if too soon
        if (!refresh)
        {
            logger.LogInfo("No need to refresh token.");
            return;
        }

        // RefreshToken reads cancellationSource.Token, so a source must exist before the call.
        cancellationSource ??= new CancellationTokenSource();

        logger.LogInfo("Refresh token");
        try
        {
            await RefreshToken();
        }
        catch (ServerUnavailableException ex)
        {
            // An unreachable server keeps the local session; only the stamped time changes.
            logger.LogInfo("Token not refreshed because of", ex);
        }
        catch (MSConnectException err)
        {
            // Any other server error signs the user out locally; clearing the data raises the
            // sign-out events through the cache change.
            await UpdateData(
                (data) =>
                {
                    data.ClearLoginData();
                    return true;
                });

            try
            {
                singleSignStoreFactory().MarkSignedOutDueToServerError();
            }
            catch (System.Exception e)
            {
                logger.LogError("Mark single signed out due to server error failed:", e);
                telemetry.SendException("Mark single signed out due to server error failed:", e);
            }

            telemetry.SendException("Log out because of ", err);
            logger.LogError("Log out because of ", err);
        }
        catch (System.Exception)
        {
            // Network ?
        }
    }

    private async Task WaitLastAsyncTaskAsync()
    {
        // Read once into a local so the task that is awaited is the one that is cleared
        // afterwards.
        Task task = lastAsyncTask;
        try
        {
            if (task != null)
            {
                await task;
            }
        }
        finally
        {
            // Cleared after waiting so a finished task is not awaited again; a failing last task
            // throws here once and the new operation does not run.
            lastAsyncTask = null;
        }
    }

    /// <summary>
    ///     Gets the cached data and applies the <paramref name="updater"/> to
    ///     update it. Once finished, it saves it.
    /// </summary>
    /// <param name="updater"> A function that constructs the info that will be saved.</param>
    private async Task UpdateData(Func<BrivoViaCachedData2, bool> updater)
    {
        // Task.Run keeps the settings read and write off the caller's thread. The updater's return
        // value decides whether the record is saved, but LoadCachedData runs either way, so the
        // premium service is updated on every call.
        await Task.Run(() =>
        {
            bool changed = false;

            brivoViaConfiguration.ReadWriteAtomic(
                (BrivoViaConfigurationData configurationData) =>
                {
                    changed = updater(configurationData.Data);

                    LoadCachedData(configurationData.Data, updateSettings: true);

                    // Save it to settings
                    return changed;
                });
        });
    }

    /// <summary>
    /// Raised when settings change; the record is reloaded without asking the premium service to
    /// write settings.
    /// </summary>
    private void BrivoViaConfiguration_DataChanged(object sender, EventArgs eventArgs)
    {
        logger.LogInfo("New data from settings");
        BrivoViaConfigurationData configuration = brivoViaConfiguration.Data;
        LoadCachedData(configuration.Data, updateSettings: false);
    }

    private void LoadCachedData(BrivoViaCachedData2 newData, bool updateSettings)
    {
        BrivoViaCachedData2 oldData = AssignCachedData(newData);
        RaiseCachedDataChanged(oldData, newData, updateSettings);
    }

    /// <summary>
    /// The User is built before any field is assigned, so if building it throws, cachedData and
    /// user stay unchanged. The flags are set on every call; only the first TrySetResult has an
    /// effect.
    /// </summary>
    private BrivoViaCachedData2 AssignCachedData(BrivoViaCachedData2 newData)
    {
        BrivoViaCachedData2 oldData = cachedData;

        User user = LoadUserData(newData.UserData);

        cachedData = newData;
        this.user = user;
        isCacheLoaded = true;
        cacheLoaded.TrySetResult();
        return oldData;
    }

    private void RaiseCachedDataChanged(BrivoViaCachedData2 oldData, BrivoViaCachedData2 newData, bool updateSettings)
    {
        // cachedData already holds newData here, so the premium service always gets the new
        // purchases.
        bool isSignedIn = IsUserLogged();
        var purchase = cachedData.Purchase.ToPurchaseInfoModel();
        var activationKeyPurchase = cachedData.ActivationKeyPurchase.ToPurchaseInfoModel();

        premiumService.Update(purchase, activationKeyPurchase, isSignedIn, cachedData.Subscriptions, updateSettings);

        // User events fire only when UserData differs by Equals; a null old record always counts
        // as a change.
        if (!newData.UserData.Equals(oldData?.UserData))
        {
            User oldUser = null;
            if (oldData != null && oldData.UserData != null)
            {
                oldUser = LoadUserData(oldData.UserData);
            }
            else
            {
                // Placeholder with an empty account and not logged, so a first load with a
                // logged-in user counts as an account change and raises a sign-in event.
                oldUser = new User(string.Empty, string.Empty, false, false, false, string.Empty, string.Empty, string.Empty, string.Empty, Data.LoginType.email, false, false, false, false);
            }

            OnUserInfoChanged(oldUser, user);
        }
    }

    private User LoadUserData(UserInfoData2 userData)
    {
        return new User(
            userData.AccountId,
            userData.Token,
            userData.IsLogged(),
            userData.IsSingleSign,
            userData.AssociationHappendOnCurrentLogin,
            userData.UserName,
            userData.Email,
            userData.CurrentAlias,
            userData.ProfilePictureUrl,
            userData.LoginType,
            userData.IsCurrentAliasVerified(),
            userData.CustomProfile,
            userData.IsGDPRCompliant,
            userData.HasPassword);
    }

    /// <summary>
    /// UserInfoChanged fires on every user change; sign-in and sign-out events fire only when the
    /// account string differs, so a token refresh for the same account raises only UserInfoChanged.
    /// After TrySingleSignOut sets IsSingleSign on the cleared user, the single-sign variant of the
    /// sign-out event is chosen.
    /// </summary>
    private void OnUserInfoChanged(User oldUser, User newUser)
    {
        var args = new UserInfoArgs(newUser, oldUser);
        UserInfoChanged?.Invoke(this, args);
        if (oldUser.Account != newUser.Account)
        {
            if (newUser.IsLogged)
            {
                if (newUser.IsSingleSign)
                {
                    SingleSignedIn?.Invoke(this, args);
                }
                else
                {
                    SignedIn?.Invoke(this, args);
                }
            }
            else
            {
                if (newUser.IsSingleSign)
                {
                    SingleSignedOut?.Invoke(this, args);
                }
                else
                {
                    SignedOut?.Invoke(this, args);
                }
            }
        }
    }

    private static readonly TimeSpan CheckForFeatureTimeSpan = TimeSpan.FromDays(1.0);

    private static readonly TimeSpan RefreshDataTimerInterval = TimeSpan.FromHours(1);

    /// <summary>
    /// Four request shapes: logged-in calls pass account and token, anonymous calls do not; with no
    /// key, the logged-in call passes null and the anonymous one an empty array. All results go
    /// through HandlePurchaseData.
    /// </summary>
    private async Task DoRefreshPurchase(CancellationToken cancellationToken)
    {
        string key = string.Empty;
        bool hasProductKey = activationKeyProvider.TryGetActivationKey(out key);

        if (User.IsLogged)
        {
            if (hasProductKey)
            {
                var features = await Api.GetExtendedFeatures(User.Account, User.Token, productFeatures, new string[] { key }, cancellationToken);
                var channelProducts = await Api.GetChannelProducts(User.Account, User.Token, cancellationToken);
                await HandlePurchaseData(features, channelProducts);
            }
            else
            {
                var features = await Api.GetExtendedFeatures(User.Account, User.Token, productFeatures, null, cancellationToken);
                var channelProducts = await Api.GetChannelProducts(User.Account, User.Token, cancellationToken);
                await HandlePurchaseData(features, channelProducts);
            }
        }
        else
        {
            if (hasProductKey)
            {
                var features = await Api.GetExtendedFeatures(productFeatures, new string[] { key }, cancellationToken);
                var channelProducts = await Api.GetChannelProducts(cancellationToken);
                await HandlePurchaseData(features, channelProducts);
            }
            else
            {
                var features = await Api.GetExtendedFeatures(productFeatures, Array.Empty<string>(), cancellationToken);
                var channelProducts = await Api.GetChannelProducts(cancellationToken);
                await HandlePurchaseData(features, channelProducts);
            }
        }
    }

    /// <summary>
    /// A premium user with an expired purchase or activation-key purchase is checked at once;
    /// otherwise at most once a day, stamping LastCheckForFeatures before the request. Any failure
    /// falls back to the local expiry check.
    /// </summary>
    private async Task CheckFeaturesIfNeeded()
    {
        try
        {
            bool check = false;

            if (premiumService.IsPremium)
            {
                // The forced path skips the UpdateData below, so LastCheckForFeatures is not
                // stamped.
                if (cachedData.Purchase.IsExpired() || cachedData.ActivationKeyPurchase.IsExpired())
                {
                    logger.LogInfo("Check premium because it expired.");
                    check = true;
                }
            }
            if (!check)
            {
                await UpdateData(
                    (data) =>
                    {
                        if (DateTime.Now - data.LastCheckForFeatures > CheckForFeatureTimeSpan)
                        {
                            data.LastCheckForFeatures = DateTime.Now;
                            check = true;
                        }
                        return check;
                    });
            }

            if (check)
            {
                logger.LogInfo("Checking for features");
                cancellationSource ??= new CancellationTokenSource();
                await DoRefreshPurchase(cancellationSource.Token);
            }
            else
            {
                logger.LogInfo("No need to check features now.");
            }
        }
        catch (System.Exception e)
        {
            logger.LogInfo("Checking for features failed ", e);
            // When check works for the first time and fails due to local network issues
            try
            {
                await CheckCachedFeturesExpired();
            }
            catch (System.Exception e2)
            {
                logger.LogInfo("CheckCachedFeturesExpired failed ", e2);
            }
        }
    }

    /// <summary>
    /// Runs offline: each expired record is replaced by an empty PurchaseInfo2 in its own
    /// UpdateData; the second check reads cachedData after the first write has reassigned it.
    /// </summary>
    private async Task CheckCachedFeturesExpired()
    {
        if (premiumService.IsPremium)
        {
            if (cachedData.Purchase.IsExpired())
            {
                logger.LogInfo("Premium expired in offline mode.");
                await UpdateData(
                    (data) =>
                    {
                        data.Purchase = new PurchaseInfo2();
                        return true;
                    });
            }
            if (cachedData.ActivationKeyPurchase.IsExpired())
            {
                logger.LogInfo("Premium expired in offline mode.");
                await UpdateData(
                    (data) =>
                    {
                        data.ActivationKeyPurchase = new PurchaseInfo2();
                        return true;
                    });
            }
        }
    }

    /// <summary>
    /// Sends only when the loaded info differs from the cached one, and saves it only after a
    /// successful send, so a failed send is retried on the next refresh. Errors from LoadAsync are
    /// not caught here.
    /// </summary>
    private async Task UpdateDeviceInfo()
    {
        var newInfo = await deviceInfoLoader.LoadAsync();
        if (!newInfo.Equals(cachedData.DeviceInfo))
        {
            try
            {
                cancellationSource ??= new CancellationTokenSource();
                await Api.SaveDeviceInfo(newInfo.ToPayload(), cancellationSource.Token);

                // Register the new device info since it was sent
                try
                {
                    await UpdateData(
                        (data) =>
                        {
                            data.DeviceInfo = newInfo;
                            return true;
                        });
                }
                catch (System.Exception e)
                {
                    // Reported, then rethrown to the outer catch, which logs it and ends the
                    // method normally.
                    telemetry.SendMessage($"Failed to save device info into local cash {e}", SeverityLevel.Error);
                    throw;
                }
            }
            catch (System.Exception e)
            {
                // An unreachable server is logged at info level, anything else as an error;
                // neither is rethrown.
                if (e is ServerUnavailableException)
                {
                    logger.LogInfo("Failed to send device info.", e);
                }
                else
                {
                    logger.LogError("Failed to send device info.", e);
                }
            }
        }
    }

    /// <summary>
    /// A failed server logout still clears local data and returns false; only a canceled call keeps
    /// the session and skips the local clear.
    /// </summary>
    private async Task<bool> LogoutCore(CancellationToken cancellationToken, bool isSingleSignOut)
    {
        var result = true;
        var canceled = false;
        try
        {
            await Api.Logout(User.Account, User.Token, cancellationToken);
        }
        catch (System.Exception e)
        {
            result = false;
            canceled = cancellationToken.IsCancellationRequested;

            if (e is ServerUnavailableException)
            {
                logger.LogInfo("Ignoring error on log out. ", e);
            }
            else
            {
                logger.LogError("Ignoring error on log out. ", e);
            }
        }

        if (!canceled)
        {
            await UpdateData(
                (data) =>
                {
                    data.ClearLoginData();
                    if (isSingleSignOut)
                    {
                        // Set after ClearLoginData so the cleared user keeps the single-sign mark.
                        data.UserData.IsSingleSign = true;
                    }
                    return true;
                });
            logger.LogInfo("Log out completed.");
        }

        return result;
    }

    /// <summary>
    /// Dereferences cachedData, so callers need LoadCachedAccount to have run first.
    /// </summary>
    private bool IsUserLogged() => cachedData.UserData != null && cachedData.UserData.IsLogged();

    [Conditional("DEBUG")]
    private void AssertCacheLoaded([CallerMemberName] string member = "")
    {
    }

    /// <summary>
    /// Sign-in, then saving login data, which raises the sign-in events, then purchase refresh with
    /// the same token. If the purchase refresh throws, the user stays signed in locally and the
    /// single-sign store is not saved.
    /// </summary>
    private async Task LogInWithExchangeCodeCore(string exchangeCode, string account, CancellationToken cancellationToken)
    {
        if (IsUserLogged())
        {
            return;
        }

        var data = await Api.SignInWithExchangeCode(exchangeCode, account, cancellationToken);
        await HandleLoginData(data, QuareFen.BrivoVia.Data.LoginType.exchangeCode);
        await DoRefreshPurchase(cancellationToken);
        try
        {
            // A failure here is only logged; the sign-in has already been saved.
            singleSignStoreFactory().Save(data.AccountId, data.Token, OfficeSuite.MSConnect.Data.LoginKind.LoginWithMy);
        }
        catch (System.Exception e)
        {
            logger.LogError("Single sign failed: ", e);
        }
    }

    /// <summary>
    /// Async void on the timer thread; the work runs on the main dispatcher. If either step throws,
    /// Start is skipped and the timer stays stopped until the next server refresh completes.
    /// </summary>
    private async void RefreshDataTimerElapsed(object sender, ElapsedEventArgs e)
    {
        // This is the entry point for background tasks. We must catch the exception to not crash the app
        try
        {
            await mainDispatcher.InvokeAsync(async () =>
            {
                // This Timer does not start until we initialize the user
                await RefreshTokenAsync();
                await CheckFeaturesIfNeeded();
                refreshDataTimer.Start();
            });
        }
        catch (System.Exception ex)
        {
            logger.LogError("RefreshDataTimerElapsed failed", ex);
            telemetry.SendException("RefreshDataTimerElapsed failed", ex);
        }
    }

    private async Task RefreshToken()
    {
        // Needs cancellationSource to be non-null; callers run it under BrivoViaFunction or create
        // a source first.
        var loginData = await Api.RefreshToken(User.Account, User.Token, cancellationSource.Token);
        await HandleLoginData(loginData, loginType: null);
        try
        {
            // User has already been rebuilt from the new login data, and its LoginType is cast to
            // LoginKind by underlying value.
            singleSignStoreFactory().UpdateToken(loginData.Token, loginData.AccountId, (LoginKind)User.LoginType);
        }
        catch (System.Exception e)
        {
            logger.LogError("SingleSign updating token failed: ", e);
            telemetry.SendException("SinglleSign updating token failed", e);
        }
    }
}
