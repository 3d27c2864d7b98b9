using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Libronix.DigitalLibrary.NotesTool;
using Shared.Api.Resources;
using Torbevex.CoursesAppServicesApi.v1;
using Torbevex.CoursesCallbacksApi.v1;
using Torbevex.DataTypesApi.Services;
using Torbevex.DataTypesApi.v1;
using Torbevex.LearningApi.v1;
using Torbevex.MarkupApi.v1;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.v1;
using Torbevex.PreferencesApi.v1;
using Torbevex.ResourcesApi.v1;
using Torbevex.XamarinApiNative.v1;

namespace Shared.Api
{
	/// <summary>
	/// The api names under which a signed-in user's services are served to the host.
	/// </summary>
	public static class ServiceNameResolution
	{
		/// <summary>
		/// Registers with the scope's SharedXamarinApi a caller for each api the user's scope serves (each resolves its
		/// service from the scope on first call) and returns the names the user keeps: these and DeveloperApi, which
		/// CoursesAppApi registers once for every user. The notes api is registered here too (it is the scope's
		/// NotesToolManager's); its names come from the ClientNotesApi.
		/// </summary>
		public static IEnumerable<string> ResolveServiceNames(this ILifetimeScope scope)
		{
			var callers = new List<IXamarinApiCaller>
			{
				new CoursesCallbacksApiCaller(new Lazy<ICoursesCallbacksApi>(() => scope.Resolve<CoursesCallbacksApi>())),
				new CoursesCallbacksResolutionCaller(new Lazy<CoursesCallbacksApi>(() => scope.Resolve<CoursesCallbacksApi>())),
				new DataTypesApiCaller(new Lazy<IDataTypesApi>(() => scope.Resolve<DataTypesApiService>())),
			};
			if (scope.IsRegistered<LearningApi>())
				callers.Add(new LearningApiCaller(new Lazy<ILearningApi>(() => scope.Resolve<LearningApi>())));
			if (scope.IsRegistered<MarkupApi>())
				callers.Add(new MarkupApiCaller(new Lazy<IMarkupApi>(() => scope.Resolve<MarkupApi>())));
			if (scope.IsRegistered<ResourcesApi>())
				callers.Add(new ResourcesApiCaller(new Lazy<IResourcesApi>(() => scope.Resolve<ResourcesApi>())));
			if (scope.IsRegistered<PreferencesApi>())
				callers.Add(new PreferencesApiCaller(new Lazy<IPreferencesApi>(() => scope.Resolve<PreferencesApi>())));
			if (scope.IsRegistered<CoursesAppServicesApi>())
				callers.Add(new CoursesAppServicesApiCaller(new Lazy<ICoursesAppServicesApi>(() => scope.Resolve<CoursesAppServicesApi>())));
			if (scope.IsRegistered<XamarinApiNative>())
				callers.Add(new XamarinApiNativeCaller(new Lazy<IXamarinApiNative>(() => scope.Resolve<XamarinApiNative>())));
			var notesNames = new List<string>();
			if (scope.IsRegistered<NotesToolManager>())
			{
				callers.Add(new NotesApiCaller(new Lazy<INotesApi>(() => scope.Resolve<NotesToolManager>().ClientNotesApi)));
				notesNames.Add(NotesApiCaller.ApiName);
			}

			scope.Resolve<SharedXamarinApi>().RegisterApis(callers);
			return new[] { DeveloperApiCaller.ApiName }.Concat(callers.Select(x => x.Name).Except(notesNames)).ToList();
		}

		/// <summary>
		/// The api names under which a ClientNotesApi is served.
		/// </summary>
		public static IEnumerable<string> ResolveServiceNames(this ClientNotesApi clientNotesApi)
		{
			return new[] { NotesApiCaller.ApiName };
		}
	}
}
