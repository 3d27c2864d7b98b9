/*
 * Builds and swaps the per-user service graph behind a native-backed courses app. The constructor
 * registers this API and a developer API with the shared Xamarin API registry. It then builds a
 * root Autofac container that holds the shared API, the callback subscriptions, the callbacks API
 * and the data types service. InitializeUserAsync first awaits the handles of the APIs recorded by
 * the previous call. It then opens a child lifetime scope with the per-user registrations,
 * publishes it in m_scope, disposes the old scope and unregisters every API whose name the new
 * scope does not claim. The property getters resolve from whichever scope is current at the moment
 * they run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Builder;
using Facility.Core;
using Torbevex.CoursesAppApi.v1;
using Torbevex.CoursesCallbacksApi.v1;
using Torbevex.DataTypesApi.Services;
using Torbevex.DeveloperApi.v1;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Facility.Core.Http;
using Torbevex.XamarinApiNative.v1;
using Libronix.DataTypes;
using Libronix.DataTypes.Bible;
using Libronix.DataTypes.Core;
using Libronix.DigitalLibrary;
using Libronix.DigitalLibrary.GuidedLearning;
using Libronix.DigitalLibrary.NotesTool;
using Libronix.Globalization;
using Libronix.Utility;
using Libronix.Utility.Data;
using Libronix.Utility.Logging;
using Libronix.Utility.Net;
using Libronix.Utility.OAuth;
using Libronix.Utility.Preferences;
using Libronix.Utility.Threading;
using Lorvinix.Preferences;
using Lorvinix.Preferences.Manager;
using LorvinixPreferencesManager = Lorvinix.Preferences.Manager.PreferencesManager;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Client;
using Lorvinix.UserEvents.Manager;
using TalsaRex.v1;

namespace Shared.Api
{
	public partial class CoursesAppApi : ICoursesAppApi
	{
		/// <summary>
		/// Root container built once in the constructor; every user scope is begun from it, so its
		/// registrations are visible in each scope.
		/// </summary>
		private IContainer m_container;
		/// <summary>
		/// Current user scope, null until the first InitializeUserAsync completes; replaced
		/// atomically, never mutated in place.
		/// </summary>
		private ILifetimeScope m_scope;
		private readonly XamarinApiNative m_xamarinApiNative;
		/// <summary>
		/// Serializes the native initialization done when a scope first resolves XamarinApiNative,
		/// because one m_xamarinApiNative instance is shared by every scope.
		/// </summary>
		private readonly object m_initLock = new object();
		private readonly SharedXamarinApi m_sharedXamarinApi;
		private readonly Func<HttpMessageHandler> m_createHttpMessageHandler;
		/// <summary>
		/// Names of the APIs owned by the current scope; the next InitializeUserAsync awaits their
		/// handles and keeps only registered APIs whose name is listed here.
		/// </summary>
		private List<string> m_scopedApis = new List<string>();

		/// <summary>
		/// All four arguments are required; a null one throws ArgumentNullException before anything
		/// is registered.
		/// </summary>
		public CoursesAppApi(SharedXamarinApi sharedXamarinApi, IXamarinApiNativeInterop xamarinApiNativeInterop, Action<XamarinApiCallbackDto> callback, Func<HttpMessageHandler> createHttpMessageHandler)
		{
			if (sharedXamarinApi == null)
				throw new ArgumentNullException(nameof(sharedXamarinApi));

			if (xamarinApiNativeInterop == null)
				throw new ArgumentNullException(nameof(xamarinApiNativeInterop));

			if (callback == null)
				throw new ArgumentNullException(nameof(callback));

			if (createHttpMessageHandler == null)
				throw new ArgumentNullException(nameof(createHttpMessageHandler));

			m_sharedXamarinApi = sharedXamarinApi;
			m_xamarinApiNative = new XamarinApiNative(xamarinApiNativeInterop);
			m_createHttpMessageHandler = createHttpMessageHandler;
			// The Lazy hands the caller this very instance, so calls routed through the registry
			// reach this object.
			m_sharedXamarinApi.RegisterApi(new Resources.CoursesAppApiCaller(new Lazy<ICoursesAppApi>(() => this)));
			// After the first InitializeUserAsync this registration survives only if its name
			// appears in m_scopedApis.
			var developerApi = new DeveloperApi();
			m_sharedXamarinApi.RegisterApi(new Resources.DeveloperApiCaller(new Lazy<IDeveloperApi>(() => developerApi)));

			var builder = new ContainerBuilder();
			builder.RegisterInstance(m_sharedXamarinApi);

			// One instance per lifetime scope, so each user scope gets its own subscriptions,
			// disposed with that scope.
			builder.RegisterType<CallbackSubscriptions>()
				.InstancePerLifetimeScope();

			// Wraps the host callback; one instance per scope, and both CallbackSubscriptions and
			// ResourceManager receive that same instance.
			builder.Register(x =>
			{
				using (LogUtility.TimedInfo(Log, "Registering CoursesCallbacksApi."))
					return new CoursesCallbacksApi(callback);
			})
				.InstancePerLifetimeScope();

			builder.RegisterType<DataTypesApiService>()
				.InstancePerLifetimeScope();

			m_container = builder.Build();
		}

		public CoursesCallbacksApi CoursesCallbacksApi
		{
			get
			{
				// Copying m_scope to a local means a concurrent swap cannot turn it null between
				// the check and the resolve; before initialization the getter returns null.
				var scope = m_scope;
				return scope == null ? null : scope.ResolveOptional<CoursesCallbacksApi>();
			}
		}
		public CoursesAppServicesApi ServicesAppApi
		{
			get
			{
				var scope = m_scope;
				// Registered only in a scope created with a UserId, so ResolveOptional yields null
				// in a user-less scope.
				return scope == null ? null : scope.ResolveOptional<CoursesAppServicesApi>();
			}
		}

		public DataTypesApiService DataTypesApi
		{
			get
			{
				var scope = m_scope;
				return scope == null ? null : scope.ResolveOptional<DataTypesApiService>();
			}
		}

		public LearningApi LearningApi
		{
			get
			{
				var scope = m_scope;
				return scope == null ? null : scope.ResolveOptional<LearningApi>();
			}
		}

		public MarkupApi MarkupApi
		{
			get
			{
				var scope = m_scope;
				return scope == null ? null : scope.ResolveOptional<MarkupApi>();
			}
		}

		public ClientNotesApi NotesApi
		{
			get
			{
				var scope = m_scope;
				// Resolving this creates the NotesToolManager if the scope has not done so yet;
				// null when there is no scope or no user.
				return scope == null ? null : scope.ResolveOptional<NotesToolManager>()?.ClientNotesApi;
			}
		}

		public ResourcesApi ResourcesApi
		{
			get
			{
				var scope = m_scope;
				return scope == null ? null : scope.ResolveOptional<ResourcesApi>();
			}
		}

		public async Task<ServiceResult<InitializeUserResponseDto>> InitializeUserAsync(InitializeUserRequestDto request, CancellationToken cancellationToken)
		{
			// BeginCall is held for the whole initialization, including the waits and the scope
			// swap.
			using (m_sharedXamarinApi.BeginCall())
			using (LogUtility.TimedInfo(Log, $"Initializing user {request.UserId}, language {request.CurrentLanguage}, culture {request.CurrentCulture}"))
			{
				// Empty on the first call, so nothing is awaited; afterwards each API of the
				// previous user is awaited with the caller's token before its scope is replaced.
				if (m_scopedApis.Count > 0)
					await Task.WhenAll(m_sharedXamarinApi.GetApiHandles(m_scopedApis).Select(x => x.Wait(cancellationToken)));

				var haveUser = request.UserId.HasValue;
				// Everything per-user lives in this child scope. With no UserId none of the
				// registrations below are added, so the new scope provides no
				// NotesToolManager.
				var newScope = m_container.BeginLifetimeScope(scope =>
				{
					// Read once when the scope is built; the second WebServiceRequestSettings
					// registration below reads the culture again at each resolve instead.
					var acceptLanguage = Culture.Current.LanguageName.FullName;
					if (haveUser)
					{
						// When the scope is released the source is cancelled and disposed, so
						// every component that resolved the CancellationToken below sees
						// cancellation at user switch.
						scope.RegisterType<CancellationTokenSource>()
							.InstancePerLifetimeScope()
							.OnRelease(source =>
							{
								Log.Info("Cancelling token source");
								source.Cancel();
								source.Dispose();
							});
						scope.Register(context => context.Resolve<CancellationTokenSource>().Token)
							.InstancePerLifetimeScope();
						// Signs each request with HMAC-SHA1 over its URI and method. In Autofac
						// the later registration of the same type is the default, so a plain
						// Resolve<WebServiceRequestSettings> returns the next one instead.
						scope.Register(context => new WebServiceRequestSettings
						{
							UserAgent = request.UserAgent,
							AuthorizationHeaderCreator = info =>
							                             OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(info.Uri, info.Method, request.ConsumerToken, request.ConsumerSecret, request.AccessToken, request.AccessSecret),
							Disable100Continue = true,
							DisableNagleAlgorithm = true,
							DefaultHeaders = new WebHeaderCollection {{ HttpRequestHeader.AcceptLanguage, acceptLanguage }}
						});
						// This is the instance that resolves: a fixed OAuth header and a
						// two-minute default timeout, created anew on each resolve because no
						// sharing is declared.
						scope.Register(context => new WebServiceRequestSettings
						{
							UserAgent = request.UserAgent,
							AuthorizationHeader = OAuthUtility.CreateAuthorizationHeaderValue(request.ConsumerToken, request.ConsumerSecret, request.AccessToken, request.AccessSecret),
							Disable100Continue = true,
							DisableNagleAlgorithm = true,
							DefaultTimeout = TimeSpan.FromMinutes(2),
							DefaultHeaders = new WebHeaderCollection {{ HttpRequestHeader.AcceptLanguage, Culture.Current.LanguageName.FullName }}
						});
						// Not shared per scope, so each resolve builds a new factory carrying the
						// user's OAuth credentials and the HTTP handler factory.
						scope.Register(_ => new ServiceSettingsFactory(
							request.UserAgent,
							request.ConsumerToken,
							request.ConsumerSecret,
							request.AccessToken,
							request.AccessSecret,
							m_createHttpMessageHandler));
						// Shared per scope, so all guided learning web requests of one user use
						// one CookieManager.
						scope.Register(_ => new AuthenticatedWebRequestFactory(
								request.UserAgent,
								new CookieManager(),
								request.ConsumerToken,
								request.ConsumerSecret,
								request.AccessToken,
								request.AccessSecret))
							.InstancePerLifetimeScope();
						// Runs once per scope on first resolve, so every user switch re-runs
						// Initialize with the new system path; the returned object is always the
						// same shared instance.
						scope.Register(context =>
						{
							lock (m_initLock)
							{
								using (LogUtility.TimedInfo(Log, "Initializing XamarinApiNative."))
									m_xamarinApiNative.Initialize(request.LorvinixSystemPath);

								// Inside this branch UserId always has a value, so the check only
								// filters -1; for UserId -1 the native layer is initialized but no
								// licenses are loaded.
								if (request.UserId.HasValue && request.UserId.Value != -1)
								{
									Log.Info("Loading licenses for user {0}.", request.UserId);
									m_xamarinApiNative.CreateApiForUser(request.UserId.ToString(), request.LicensesPath);
								}
							}
							return m_xamarinApiNative;
						})
							.InstancePerLifetimeScope();
						// Preferences live in a local database under
						// DatabasePath/PreferencesManager and are flushed before disposal when the
						// scope ends.
						scope.Register(context =>
						{
							using (LogUtility.TimedInfo(Log, "Creating IPreferencesManager"))
								return new LorvinixPreferencesManager(ConnectorProviderFactory.CreateLocalFileDatabaseFactory(Path.Combine(request.DatabasePath, "PreferencesManager")));
						}).OnRelease(x =>
						{
							x.Flush();
							x.Dispose();
						}).As<IPreferencesManager>().InstancePerLifetimeScope();
						scope.Register(context =>
						{
							using (LogUtility.TimedInfo(Log, "Creating ResourceManager."))
							{
								// Resolving XamarinApiNative here triggers the locked native
								// initialization if it has not yet run in this scope.
								return new ResourceManager(
									context.Resolve<CoursesCallbacksApi>(),
									context.Resolve<XamarinApiNative>());
							}
						}).InstancePerLifetimeScope();
						scope.Register<SyncManager>(context =>
						{
							// Resolving the clients first builds the guided learning, notes, user
							// event and preferences managers, so the SyncManager comes last.
							var clients = context.Resolve<IReadOnlyCollection<ISyncClient>>();
							using (LogUtility.TimedInfo(Log, "Creating SyncManager."))
							{
								var syncManager = new SyncManager
								{
									SyncDownloadInterval = TimeSpan.FromMinutes(2)
								};
								foreach (var client in clients)
									syncManager.AddClient(client);
								// The manager's ClientSuccess events are forwarded to the host and
								// its handled exceptions are logged; OnRelease stops syncing
								// before disposal.
								context.Resolve<CallbackSubscriptions>().Subscribe(syncManager);
								return syncManager;
							}
						}).OnRelease(x =>
						{
							x.Stop();
							x.Dispose();
							Log.Info("Disposed SyncManager.");
						}).InstancePerLifetimeScope();
						// Yields three clients in a fixed order: guided learning, notes, then
						// preferences.
						scope.Register<IReadOnlyCollection<ISyncClient>>(context =>
						{
							var serviceSettingsFactory = context.Resolve<ServiceSettingsFactory>();
							var webServiceRequestSettings = context.Resolve<WebServiceRequestSettings>();
							var guidedLearningManager = context.Resolve<GuidedLearningManager>();
							var notesToolManager = context.Resolve<NotesToolManager>();
							var userEventManager = context.Resolve<UserEventManager>();
							// The cast depends on the IPreferencesManager registration above
							// returning a LorvinixPreferencesManager.
							var lorvinixPreferencesManager = (LorvinixPreferencesManager) context.Resolve<IPreferencesManager>();
							// Both clients share the scope's single UserEventManager.
							var guidedLearningSyncClient = guidedLearningManager.CreateSyncClient(serviceSettingsFactory.Create(request.GuidedLearningApiUri), userEventManager);
							var notesSyncClient = notesToolManager.CreateSyncClient(serviceSettingsFactory.Create(request.NotesApiUri), userEventManager);
							var preferencesClientRepository = lorvinixPreferencesManager.CreateSyncClientRepository();
							// Uses the two-minute, fixed-header WebServiceRequestSettings, since
							// that is the default registration.
							var preferencesService = new JsonSyncService<PreferencesSyncItem>(new Uri(request.PreferencesSyncUri), preferencesClientRepository.ClientId, webServiceRequestSettings);
							var preferencesSyncClient = new SyncV2Client(new SyncClient(preferencesClientRepository, preferencesService));
							var syncClients = ListUtility.CreateReadOnlyCollection(guidedLearningSyncClient, notesSyncClient, preferencesSyncClient);

							// Download and upload requests from each client are relayed to the
							// host by CallbackSubscriptions.
							context.Resolve<CallbackSubscriptions>().Subscribe(syncClients);

							return syncClients;
						}).InstancePerLifetimeScope();
						scope.Register(context =>
						{
							using (LogUtility.TimedInfo(Log, "Creating UserEventManager."))
							{
								// User events are kept in their own local database under
								// DatabasePath/UserEventManager and sent to UserEventApiUri.
								var connectorProviderFactory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(Path.Combine(request.DatabasePath, "UserEventManager"));
								var serviceUri = new Uri(request.UserEventApiUri);
								var userEventManager = new UserEventManager(connectorProviderFactory, new UserEventServiceClient(serviceUri, new UserEventServiceClientSettings { RequestSettings = context.Resolve<WebServiceRequestSettings>() }));
								context.Resolve<CallbackSubscriptions>().Subscribe(userEventManager);

								return userEventManager;
							}
						}).OnRelease(x =>
						{
							x.Dispose();
							Log.Info("Disposed UserEventManager.");
						}).InstancePerLifetimeScope();
						// Per scope, so the requirement checker's constructor receives the current
						// user's app and license versions.
						scope.Register(context => new GuidedLearningTemplateRequirementCheckerInfo(request.AppVersion, request.LicensesVersion, 1))
							.InstancePerLifetimeScope();
						// A new checker per scope also means a fresh license cache for each user.
						scope.RegisterType<GuidedLearningTemplateRequirementChecker>()
							.InstancePerLifetimeScope();
						// GetResourceInfo returns null for every resource; the template client and
						// requirement checker are attached before SetRequirementsCheckNeeded is
						// called.
						scope.Register(context =>
						{
							using (LogUtility.TimedInfo(Log, "Creating GuidedLearningManager."))
							{
								var guidedLearningManager = new GuidedLearningManager(new GuidedLearningManagerSettings
								{
									GuidedLearningManagerPath = Path.Combine(request.DatabasePath, "GuidedLearning"),
									GetResourceInfo = (resourceId, field) => null,
									WebRequestFactory = context.Resolve<AuthenticatedWebRequestFactory>(),
									ProductId = request.ProductId
								});
								var serviceSettingsFactory = context.Resolve<ServiceSettingsFactory>();
								var templateClient = new GuidedLearningTemplateClient(serviceSettingsFactory.Create(request.GuidedLearningApiUri));
								var guidedLearningTemplateRequirementChecker = context.Resolve<GuidedLearningTemplateRequirementChecker>();
								guidedLearningManager.SetTemplateClient(templateClient);
								guidedLearningManager.SetRequirementChecker(guidedLearningTemplateRequirementChecker);
								guidedLearningManager.SetRequirementsCheckNeeded();
								return guidedLearningManager;
							}
						}).OnRelease(x =>
						{
							x.Dispose();
							Log.Info("Disposed GuidedLearningManager.");
						}).InstancePerLifetimeScope();
						// UserId.Value cannot throw here, because this registration exists only
						// when the request has a user id.
						scope.Register(context =>
						{
							using (LogUtility.TimedInfo(Log, "Creating NotesToolManager."))
							{
								var resourcesApi = context.Resolve<ResourcesApi>();
								var resourceManager = context.Resolve<ResourceManager>();
								var notesToolManager = new NotesToolManager(new NotesToolManagerSettings
								{
									UserId = request.UserId.Value,
									ConnectorProviderFactory = ConnectorProviderFactory.CreateLocalFileDatabaseFactory(request.DatabasePath),
									GetResourceLabels = GetResourceLabels,
									NotesDigitalLibraryService = new NotesDigitalLibraryService(resourcesApi, resourceManager)
								});
								context.Resolve<CallbackSubscriptions>().Subscribe(notesToolManager);

								return notesToolManager;
							}
						}).OnRelease(x =>
						{
							// Background work is cancelled before Dispose so pending work does not
							// run against a disposed manager.
							x.CancelBackgroundWork();
							x.Dispose();
							Log.Info("Disposed NotesToolManager.");
						}).InstancePerLifetimeScope();
						// The remaining APIs are created by constructor injection, one per scope.
						scope.RegisterType<CoursesAppServicesApi>()
							.InstancePerLifetimeScope();
						// Resolving MarkupApi creates the NotesToolManager, and with it
						// ResourcesApi, ResourceManager and the native initialization.
						scope.Register(context => new MarkupApi(context.Resolve<NotesToolManager>().ClientNotesApi))
							.InstancePerLifetimeScope();
						scope.RegisterType<ResourcesApi>()
							.InstancePerLifetimeScope();
						scope.RegisterType<LearningApi>()
							.InstancePerLifetimeScope();
						scope.RegisterType<PreferencesApi>()
							.InstancePerLifetimeScope();
					}
				});

				// Rebuild the list of API names owned by this user: this API (under its caller's
				// name), everything the scope exposes, and the notes service names. The next
				// InitializeUserAsync waits on exactly these.
				m_scopedApis.Clear();
				m_scopedApis.Add(Resources.CoursesAppApiCaller.ApiName);
				m_scopedApis.AddRange(newScope.ResolveServiceNames());
				// ResolveOptional constructs the NotesToolManager now if the scope has a user; in
				// a user-less scope it returns null and no notes names are added.
				var notesToolManager = newScope.ResolveOptional<NotesToolManager>();
				if (notesToolManager != null)
					m_scopedApis.AddRange(notesToolManager.ClientNotesApi.ResolveServiceNames());
				// Exchange publishes the new scope and returns the old one, which is null on the
				// first call; disposing it runs the OnRelease handlers above for the previous
				// user.
				using (var scope = Interlocked.Exchange(ref m_scope, newScope))
					scope?.Dispose();

				Log.Info($"Initialized APIs: {string.Join(", ", m_scopedApis)}.");

				// Any registered API not claimed by the new user, including ones left from the
				// previous user, is unregistered here.
				foreach (var api in m_sharedXamarinApi.GetRegisteredApis())
				{
					if (!m_scopedApis.Contains(api.Name))
						m_sharedXamarinApi.UnregisterApi(api.Name);
				}

				// The response carries no data; success only signals that the new scope is in
				// place.
				return ServiceResult.Success(new InitializeUserResponseDto());
			}
		}

		/// <summary>
		/// Labels each resource with its own id, so ["a","b"] becomes {a:a, b:b}; a repeated id
		/// makes ToDictionary throw ArgumentException.
		/// </summary>
		private Dictionary<string, string> GetResourceLabels(IReadOnlyList<string> resourceIds)
		{
			return resourceIds.ToDictionary(x => x, x => x);
		}

		/// <summary>
		/// Not async, so the exception reaches the caller directly instead of inside a faulted
		/// task.
		/// </summary>
		public Task<ServiceResult<CrashInManagedCodeResponseDto>> CrashInManagedCodeAsync(CrashInManagedCodeRequestDto request, CancellationToken cancellationToken)
		{
			Log.Info("CrashInManagedCode called.");
			throw new NotImplementedException(request.Message);
		}

		/// <summary>
		/// The success result is returned only if the native crash call comes back.
		/// </summary>
		public async Task<ServiceResult<CrashInNativeCodeResponseDto>> CrashInNativeCodeAsync(CrashInNativeCodeRequestDto request, CancellationToken cancellationToken)
		{
			Log.Info("CrashInNativeCode called.");
			m_xamarinApiNative.CrashNative(new CrashNativeRequestDto());
			return ServiceResult.Success(new CrashInNativeCodeResponseDto());
		}

		public void Dispose()
		{
			// Disposing the current scope releases every per-user component through its OnRelease
			// handler.
			m_scope?.Dispose();
		}

		private sealed partial class AuthenticatedWebRequestFactory : IHttpWebRequestFactory
		{
			/// <summary>
			/// Requests are built by a StandardHttpWebRequestFactory with the given user agent and
			/// cookies; the four credentials are kept for AddAuthorization.
			/// </summary>
			public AuthenticatedWebRequestFactory(string userAgent, CookieManager cookieManager, string consumerToken, string consumerSecret, string accessToken, string accessSecret)
			{
				m_requestFactory = new StandardHttpWebRequestFactory(userAgent, cookieManager);
				m_consumerToken = consumerToken;
				m_consumerSecret = consumerSecret;
				m_accessToken = accessToken;
				m_accessSecret = accessSecret;
			}

			public HttpWebRequest CreateHttpWebRequest(Uri uri)
			{
				// Both overloads create the request through the inner factory and then pass it
				// with its URI to AddAuthorization.
				return AddAuthorization(uri, m_requestFactory.CreateHttpWebRequest(uri));
			}

			public HttpWebRequest CreateHttpWebRequest(Uri uri, HttpWebRequestSettings settings)
			{
				return AddAuthorization(uri, m_requestFactory.CreateHttpWebRequest(uri, settings));
			}

			readonly string m_consumerToken;
			readonly string m_consumerSecret;
			readonly string m_accessToken;
			readonly string m_accessSecret;
			static readonly string[] s_validDomains = { "library-platform.example", "community-platform.example" };
			readonly StandardHttpWebRequestFactory m_requestFactory;
		}

		/// <summary>
		/// Answers guided learning requirement checks with the native license store as the only
		/// source of resource availability.
		/// </summary>
		private sealed class GuidedLearningTemplateRequirementChecker : IGuidedLearningTemplateRequirementChecker
		{
			public GuidedLearningTemplateRequirementChecker(GuidedLearningTemplateRequirementCheckerInfo info, XamarinApiNative xamarinApiNative)
			{
				if (xamarinApiNative == null)
					throw new ArgumentNullException(nameof(xamarinApiNative));

				m_xamarinApiNative = xamarinApiNative;
				m_info = info;
			}

			public async Task<System.Collections.ObjectModel.ReadOnlyCollection<Tuple<string, bool>>> CanExecuteCommands(AsyncMethodContext context, IEnumerable<string> commandUrls)
			{
				// Every command URL is paired with false; the method has no await and completes
				// synchronously.
				return commandUrls.Select(x => new Tuple<string, bool>(x, false)).ToReadOnlyCollection();
			}

			/// <summary>
			/// Cached ids are sorted immediately and only uncached ids go to the native store in
			/// one batch. Example: with A cached as true and B uncached, A lands in available, then
			/// B is checked; if its IsUnlocked is null it counts as locked, goes to unavailable and
			/// is cached as false. Cached ids come first in each list, and an id missing from the
			/// native statuses appears in neither list.
			/// </summary>
			public Tuple<System.Collections.ObjectModel.ReadOnlyCollection<string>, System.Collections.ObjectModel.ReadOnlyCollection<string>> GetAvailableAndUnavailableResourceIds(IEnumerable<string> resourceIds, IWorkState state)
			{
				var toCheck = new List<string>();
				var available = new List<string>();
				var unavailable = new List<string>();
				foreach (var resourceId in resourceIds)
				{
					if (m_cache.ContainsKey(resourceId))
					{
						if (m_cache[resourceId])
							available.Add(resourceId);
						else
							unavailable.Add(resourceId);
					}
					else
					{
						toCheck.Add(resourceId);
					}
				}

				if (toCheck.Count != 0)
				{
					var result = m_xamarinApiNative.CheckLicenses(new CheckLicensesRequestDto { CommerceIds = toCheck.AsReadOnlyList() });
					foreach (var status in result.Statuses)
					{
						var isUnlocked = status.IsUnlocked ?? false;
						if (isUnlocked)
							available.Add(status.CommerceId);
						else
							unavailable.Add(status.CommerceId);

						m_cache[status.CommerceId] = isUnlocked;
					}
				}

				return Tuple.Create(available.ToReadOnlyCollection(), unavailable.ToReadOnlyCollection());
			}

			public bool HasResourceForLanguageAndReferenceSuperset(LanguageName? language, DataTypeReference referenceSuperset, IWorkState state)
			{
				// Always false, whatever language or reference is given.
				return false;
			}

			public void ResetCache()
			{
				// After clearing, the next availability query sends every id to the native store
				// again.
				m_cache.Clear();
			}

			public GuidedLearningTemplateRequirementCheckerInfo GetInfo()
			{
				return m_info;
			}

			/// <summary>
			/// Maps a commerce id to whether it was unlocked at its last native check.
			/// </summary>
			Dictionary<string, bool> m_cache = new Dictionary<string, bool>();
			GuidedLearningTemplateRequirementCheckerInfo m_info;
			XamarinApiNative m_xamarinApiNative;
		}

		/// <summary>
		/// Relays events from the per-user managers and sync clients to the host through
		/// CoursesCallbacksApi. Each Subscribe overload replaces the previous subscription of the
		/// same kind; once disposed, Subscribe does nothing.
		/// </summary>
		class CallbackSubscriptions : IDisposable
		{
			public CallbackSubscriptions(CoursesCallbacksApi coursesCallbacksApi)
			{
				if (coursesCallbacksApi == null)
					throw new ArgumentNullException(nameof(coursesCallbacksApi));

				m_coursesCallbacksApi = coursesCallbacksApi;
				m_cancellationTokenSource = new CancellationTokenSource();
			}

			public void Subscribe(SyncManager syncManager)
			{
				// m_disposed only ever moves from 0 to 1, so a subscription attempted after
				// disposal is ignored.
				if (Interlocked.Read(ref m_disposed) == 1)
					return;

				if (m_syncManager != null)
				{
					m_syncManager.ClientSuccess -= SyncManagerOnSuccessAsync;
					m_syncManager.ClientExceptionHandled -= SyncManagerOnError;
				}

				m_syncManager = syncManager;
				m_syncManager.ClientSuccess += SyncManagerOnSuccessAsync;
				m_syncManager.ClientExceptionHandled += SyncManagerOnError;
			}

			public void Subscribe(NotesToolManager notesToolManager)
			{
				if (Interlocked.Read(ref m_disposed) == 1)
					return;

				if (m_notesToolManager != null)
					m_notesToolManager.AnchorsUpdated -= OnAnchorsUpdatedAsync;

				m_notesToolManager = notesToolManager;
				m_notesToolManager.AnchorsUpdated += OnAnchorsUpdatedAsync;
			}

			public void Subscribe(UserEventManager userEventManager)
			{
				if (Interlocked.Read(ref m_disposed) == 1)
					return;
				if (m_userEventManager != null)
					m_userEventManager.Updated -= UserEventManagerOnUpdatedAsync;

				m_userEventManager = userEventManager;
				m_userEventManager.Updated += UserEventManagerOnUpdatedAsync;
			}

			public void Subscribe(IReadOnlyCollection<ISyncClient> syncClients)
			{
				if (Interlocked.Read(ref m_disposed) == 1)
					return;
				// m_syncClients is null before the first call; EmptyIfNull lets both loops run
				// without a check.
				foreach (var client in m_syncClients.EmptyIfNull())
				{
					client.SyncDownloadRequested -= OnSyncDownloadRequestedAsync;
					client.SyncUploadRequested -= OnSyncUploadRequestedAsync;
				}

				m_syncClients = syncClients;
				foreach (var client in m_syncClients.EmptyIfNull())
				{
					client.SyncDownloadRequested += OnSyncDownloadRequestedAsync;
					client.SyncUploadRequested += OnSyncUploadRequestedAsync;
				}
			}

			public void Dispose()
			{
				// Exchange makes Dispose run its body only once, however many times it is called.
				if (Interlocked.Exchange(ref m_disposed, 1) == 1)
					return;

				m_cancellationTokenSource.Dispose();

				if (m_syncManager != null)
				{
					m_syncManager.ClientSuccess -= SyncManagerOnSuccessAsync;
					m_syncManager.ClientExceptionHandled -= SyncManagerOnError;
				}

				if (m_userEventManager != null)
					m_userEventManager.Updated -= UserEventManagerOnUpdatedAsync;

				if (m_notesToolManager != null)
					m_notesToolManager.AnchorsUpdated -= OnAnchorsUpdatedAsync;

				foreach (var client in m_syncClients.EmptyIfNull())
				{
					client.SyncDownloadRequested -= OnSyncDownloadRequestedAsync;
					client.SyncUploadRequested -= OnSyncUploadRequestedAsync;
				}
			}

			/// <summary>
			/// A cancellation while notifying the host is swallowed; success is reported under the
			/// client name carried by the event.
			/// </summary>
			private async void SyncManagerOnSuccessAsync(object sender, ClientSuccessEventArgs args)
			{
				try
				{
					var request = new SyncClientStatusChangedRequestDto
					{
						ClientName = args.ClientName,
						Status = ClientSyncStatus.Success
					};
					await m_coursesCallbacksApi.SyncClientStatusChangedAsync(request, m_cancellationTokenSource.Token);
				}
				catch (OperationCanceledException)
				{
				}
			}

			private void SyncManagerOnError(object sender, ClientExceptionHandledEventArgs args)
			{
				// Sync failures are only logged, never forwarded to the host.
				Log.Warn("Sync failed for client: " + args.ClientName);
			}

			private async void UserEventManagerOnUpdatedAsync(object sender, GenericEventArgs<UserEventManagerUpdate> args)
			{
				// Only unauthorized updates are forwarded; the host is told under the fixed client
				// name "UserEventManager".
				if (args.Value.WasUnauthorized)
				{
					try
					{
						var request = new UnauthorizedRequestDto
						{
							ClientName = "UserEventManager"
						};
						await m_coursesCallbacksApi.UnauthorizedAsync(request, m_cancellationTokenSource.Token);
					}
					catch (OperationCanceledException)
					{
					}
				}
			}

			private async void OnAnchorsUpdatedAsync(object sender, EventArgs args)
			{
				try
				{
					// The host gets an empty request; the event arguments are not passed on.
					await m_coursesCallbacksApi.NoteAnchorsUpgradedAsync(new NoteAnchorsUpgradedRequestDto(), m_cancellationTokenSource.Token);
				}
				catch (OperationCanceledException)
				{
				}
			}

			private async void OnSyncDownloadRequestedAsync(object sender, EventArgs args)
			{
				try
				{
					var request = new SyncClientStatusChangedRequestDto
					{
						ClientName = ((ISyncClient) sender).ShortName,
						Status = ClientSyncStatus.DownloadRequested
					};
					await m_coursesCallbacksApi.SyncClientStatusChangedAsync(request, m_cancellationTokenSource.Token);
				}
				catch (OperationCanceledException)
				{
				}
			}

			private async void OnSyncUploadRequestedAsync(object sender, EventArgs args)
			{
				// The request is built before the try, so only the callback await is covered by
				// the cancellation catch.
				var request = new SyncClientStatusChangedRequestDto
				{
					ClientName = ((ISyncClient) sender).ShortName,
					Status = ClientSyncStatus.UploadRequested
				};

				try
				{
					await m_coursesCallbacksApi.SyncClientStatusChangedAsync(request, m_cancellationTokenSource.Token);
				}
				catch (OperationCanceledException)
				{
				}
			}

			/// <summary>
			/// A long so Interlocked.Read and Interlocked.Exchange can be used; 0 means live and 1
			/// means disposed.
			/// </summary>
			private long m_disposed;
			private readonly CoursesCallbacksApi m_coursesCallbacksApi;
			private readonly CancellationTokenSource m_cancellationTokenSource;
			private SyncManager m_syncManager;
			private UserEventManager m_userEventManager;
			private NotesToolManager m_notesToolManager;
			private IReadOnlyCollection<ISyncClient> m_syncClients;
		}

		/// <summary>
		/// One static logger is shared by the outer class and its nested classes.
		/// </summary>
		private static Logger Log { get; } = LogManager.GetLogger(nameof(CoursesAppApi));
	}
}
