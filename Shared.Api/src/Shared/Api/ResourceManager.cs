using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Libronix.DigitalLibrary;
using Libronix.Utility;
using Libronix.Utility.Threading;
using Shared.Api.Lorvinix;

namespace Shared.Api
{
    /// <summary>
    /// Fake resource manager.
    /// </summary>
    public sealed class ResourceManager : Libronix.DigitalLibrary.ResourceManager
    {
        private readonly CoursesCallbacksApi m_coursesCallbacksApi;
        private readonly XamarinApiNative m_xamarinApiNative;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ResourceManager( CoursesCallbacksApi callbacksApi, XamarinApiNative xamarinApiNative )
        {
            this.m_coursesCallbacksApi = callbacksApi;
            this.m_xamarinApiNative = xamarinApiNative;
        }

        /// <summary>
        /// Gets the set of hidden resource ids into the given state.
        /// </summary>
        protected override HashSet<string> GetHiddenResourceIdsCore( IWorkState state )
        {
            // A new empty set is returned on each call, so callers may change it without affecting
            // later calls; no resource is ever hidden, matching IsResourceHiddenCore.
            return new HashSet<string>();
        }

        /// <summary>
        /// Gets the latest revision of the manager.
        /// </summary>
        protected override long GetLatestRevisionNumberCore()
        {
            return 0;
        }

        /// <summary>
        /// Gets the ID of the resource manager.
        /// </summary>
        protected override string GetResourceManagerIdCore()
        {
            return "";
        }

        /// <summary>
        /// Gets the latest revisions.
        /// </summary>
        protected override ReadOnlyCollection<ResourceManagerRevision> GetRevisionsCore( long nOldestKnownRevision, int nMaxRevisions )
        {
            // With revision 0 and no revisions, nOldestKnownRevision and nMaxRevisions have no
            // effect.
            return ListUtility.CreateReadOnlyCollection<ResourceManagerRevision>();
        }

        /// <summary>
        /// Returns whether the given resource id is hidden.
        /// </summary>
        protected override bool IsResourceHiddenCore( string strResourceId )
        {
            return false;
        }

        /// <summary>
        /// Gets a read-only Resource from the given Resource ID.
        /// </summary>
        protected override Scope OpenResourceCore(string strResourceId, bool bScoped, out Resource resource)
        {
            var scope = Scope.Empty;
            // The resource is created before the bScoped check, so unscoped and scoped opens build
            // it the same way from the id and both callbacks.
            resource = LorvinixResource.CreateFromResourceId(strResourceId, this.m_xamarinApiNative, this.m_coursesCallbacksApi );

            // Scope.Empty is returned when bScoped is false, so the caller then owns the
            // resource's lifetime; only a scoped open hands back a scope that ends it.
            if (bScoped)
                scope = Scope.Create((LorvinixResource) resource);

            return scope;
        }
    }
}
