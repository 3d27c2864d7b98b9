namespace Torbevex.DataTypesApi.v1
{
	/// <summary>
	/// Utility methods for creating <see cref="global::Facility.Core.ServiceErrorDto"/> instances.
	/// </summary>
	public static class DataTypesApiServiceErrors
	{
		/// <summary>
		/// Creates an invalid request error for missing data types.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingDataTypes()
		{
			// Used when the list of data types is absent, unlike the single-item errors below.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Missing data types.");
		}

		/// <summary>
		/// Creates an invalid request error for a missing data type.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingDataType()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Data type request is missing.");
		}

		/// <summary>
		/// Creates an invalid request error for an empty data type.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyDataType()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Data type request is empty.");
		}

		/// <summary>
		/// Creates a not found error for a data type name.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundDataTypeByName(string name)
		{
			// The name is embedded unescaped, so quotes within it appear as they are in the
			// message.
			return global::Facility.Core.ServiceErrors.CreateNotFound($"A data type with name '{name}' does not exist.");
		}

		/// <summary>
		/// Creates a not found error for a data type alias.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundDataTypeByAlias(string alias)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound($"A data type with alias '{alias}' does not exist.");
		}

		/// <summary>
		/// Creates an invalid request error for a missing reference.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingReference()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Reference request is missing.");
		}

		/// <summary>
		/// Creates an invalid request error for an empty reference.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestEmptyReference()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Reference request is empty.");
		}

		/// <summary>
		/// Creates a not found error for a raw reference.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundReferenceByRaw(string raw)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound($"The raw reference '{raw}' does not exist.");
		}

		/// <summary>
		/// Creates a not found error for a URI reference.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundReferenceByUri(string uri)
		{
			return global::Facility.Core.ServiceErrors.CreateNotFound($"The URI reference '{uri}' does not exist.");
		}

		/// <summary>
		/// Creates a not found error for a text reference.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateNotFoundReferenceByText(string text, string language, string dataTypeName)
		{
			// The arguments appear in the message in the order data type, language, text, not in
			// parameter order.
			return global::Facility.Core.ServiceErrors.CreateNotFound($"The reference could not be parsed with data type '{dataTypeName}' using language '{language}': '{text}'");
		}

		/// <summary>
		/// Creates an invalid request error for a reference with an invalid data type.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateReferenceHasBadDataType(global::Facility.Core.ServiceErrorDto innerError)
		{
			// The code is copied from the inner error, so callers that branch on the code see the
			// inner failure's kind; innerError must not be null or this throws.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The reference has an invalid data type.",
				InnerError = innerError,
			};
		}

		/// <summary>
		/// Creates an invalid request error for an invalid range start.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateReferenceHasBadRangeStart(global::Facility.Core.ServiceErrorDto innerError)
		{
			// Same pattern as the bad data type error: the outer code mirrors the inner one and
			// the inner error is kept for detail.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The start range reference is invalid.",
				InnerError = innerError,
			};
		}

		/// <summary>
		/// Creates an invalid request error for an invalid range end.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateReferenceHasBadRangeEnd(global::Facility.Core.ServiceErrorDto innerError)
		{
			// The inner code carries over here too, so a not-found end point yields a not-found
			// outer error.
			return new global::Facility.Core.ServiceErrorDto
			{
				Code = innerError.Code,
				Message = "The end range reference is invalid.",
				InnerError = innerError,
			};
		}

		/// <summary>
		/// Creates an invalid request error for an invalid reference range.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestReferenceRange()
		{
			// Unlike the start and end errors, this one always uses the invalid request code and
			// wraps nothing.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The range reference is invalid.");
		}

		/// <summary>
		/// Creates an invalid request error for a missing reference data type.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestReferenceMissingDataType()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The reference request requires a data type.");
		}

		/// <summary>
		/// Creates an invalid request error when a reference is not a Bible reference.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestNotBibleReference()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The reference is not a Bible reference.");
		}

		/// <summary>
		/// Creates an invalid request error when a data type is not a Bible data type.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestNotBibleDataType()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The data type is not a Bible data type.");
		}

		/// <summary>
		/// Creates an invalid request error for a missing nearby Bible reference kind.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingNearbyBibleReferenceKind()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("Missing 'kind'.");
		}

		/// <summary>
		/// Creates an invalid request error for an invalid nearby Bible reference kind.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestBadNearbyBibleReferenceKind(global::Torbevex.DataTypesApi.v1.NearbyBibleReferenceKind kind)
		{
			// The kind is formatted with its enum name, or as a number when the value is not a
			// defined member.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest($"Invalid 'kind': {kind}");
		}

		/// <summary>
		/// Creates an invalid request error for a data type that does not support parsing.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestDataTypeParsingNotAvailable(string dataType)
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest($"The {dataType} data type does not support parsing.");
		}

		/// <summary>
		/// Creates an invalid request error for a parse reference kind.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestBadParseReferenceKind(global::Torbevex.DataTypesApi.v1.ParseReferencesKind kind)
		{
			// Shares its message text with the nearby kind error, so the message alone does not
			// tell which operation failed.
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest($"Invalid 'kind': {kind}");
		}

		/// <summary>
		/// Creates an invalid request error for missing text.
		/// </summary>
		public static global::Facility.Core.ServiceErrorDto CreateInvalidRequestMissingText()
		{
			return global::Facility.Core.ServiceErrors.CreateInvalidRequest("The text is missing.");
		}
	}
}
