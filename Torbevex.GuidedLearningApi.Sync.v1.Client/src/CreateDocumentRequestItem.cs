using System;

namespace Torbevex.GuidedLearningApi.Sync.v1.Client
{
	/// <summary>
	/// Class containing properties that are used to create a new document in the Guided Learning Service.
	/// </summary>
	public sealed class CreateDocumentRequestItem
	{
        /// <summary>
        /// Constructor for the create request item.
        /// </summary>
        /// <param name="internalId">This is exptected to the be the LorvinixResourceId from AtomicIndex.</param>
        /// <param name="externalId">This is the outcome on the GA service.</param>
        /// <param name="templateToken">Maps to the Lorvinix Article type.</param>
        /// <param name="templateVersion">Used to detect if the Article type changes in the future.</param>
		public CreateDocumentRequestItem(int internalId, Guid externalId, string templateToken, string templateVersion)
		{
            // Values are stored exactly as passed, with no checks, so a null or empty template
            // token or version reaches the request unchanged; callers must validate before
            // constructing.
            InternalId = internalId;
            ExternalId = externalId;
            TemplateToken = templateToken;
			// All four properties are get-only and set only here, so an item cannot change after
			// construction; to change the template version, build a new item.
			TemplateVersion = templateVersion;
		}

		/// <summary>
		/// The LorvinixResourceId from AtomicIndex.
		/// </summary>
		public int InternalId { get; }

        /// <summary>
        /// The resulting outcome from the Guided Learning service.
        /// </summary>
        public Guid ExternalId { get; }

        /// <summary>
        /// Maps to the Lorvinix Article type.
        /// </summary>
		public string TemplateToken { get; }

        /// <summary>
        /// Used to detect if the Article type changes in the future.
        /// </summary>
		public string TemplateVersion { get; }
	}
}
