using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using Facility.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#region Enumerations
#endregion

#region Response Objects

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// NoteAnchorDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorDto
		: ServiceDto<NoteAnchorDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorDto"/> class.
		/// </summary>
		public NoteAnchorDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(this.Reference, other.Reference)
				&& ServiceDataUtility.AreEquivalentDtos(this.Headword, other.Headword)
				&& ServiceDataUtility.AreEquivalentDtos(this.TextRange, other.TextRange)
				&& ServiceDataUtility.AreEquivalentDtos(this.Wikipedia, other.Wikipedia)
				&& ServiceDataUtility.AreEquivalentDtos(this.Workflow, other.Workflow)
				&& ServiceDataUtility.AreEquivalentDtos(this.Guide, other.Guide)
				&& ServiceDataUtility.AreEquivalentObjects(this.Extra, other.Extra);
		}

		/// <summary>
		/// reference anchor
		/// </summary>
		public NoteAnchorReferenceDto Reference { get; set; }

		/// <summary>
		/// headword anchor
		/// </summary>
		public NoteAnchorHeadwordDto Headword { get; set; }

		/// <summary>
		/// text range anchor
		/// </summary>
		public NoteAnchorTextRangeDto TextRange { get; set; }

		/// <summary>
		/// Wikipedia anchor
		/// </summary>
		public NoteAnchorWikipediaDto Wikipedia { get; set; }

		/// <summary>
		/// workflow anchor
		/// </summary>
		public NoteAnchorWorkflowDto Workflow { get; set; }

		/// <summary>
		/// guide anchor
		/// </summary>
		public NoteAnchorGuideDto Guide { get; set; }

		/// <summary>
		/// extra anchor data
		/// </summary>
		public JObject Extra { get; set; }
	}

	/// <summary>
	/// NoteAnchorGuideDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorGuideDto
		: ServiceDto<NoteAnchorGuideDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorGuideDto"/> class.
		/// </summary>
		public NoteAnchorGuideDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorGuideDto other)
		{
			return other != null
				&& this.Section == other.Section
				&& ServiceDataUtility.AreEquivalentObjects(this.Info, other.Info);
		}

		/// <summary>
		/// section of Guide that contains the Note Anchor
		/// </summary>
		public string Section { get; set; }

		/// <summary>
		/// additional metadata about the Note Anchor
		/// </summary>
		public JObject Info { get; set; }
	}

	/// <summary>
	/// NoteAnchorGuideInfoDto
	/// </summary>
	public sealed partial class NoteAnchorGuideInfoDto
		: ServiceDto<NoteAnchorGuideInfoDto>
	{
		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorGuideInfoDto other)
		{
			return other != null
				&& this.BibleReference == other.BibleReference
				&& this.BibleKnowledgebaseReference == other.BibleKnowledgebaseReference
				&& this.LstoReference == other.LstoReference
				&& this.LemmaReference == other.LemmaReference
				&& this.WordNumberReference == other.WordNumberReference
				&& this.Word == other.Word
				&& this.Language == other.Language
				&& this.ResourceId == other.ResourceId
				&& this.TextRangeTag == other.TextRangeTag
				&& this.Subset == other.Subset;
		}

		/// <summary>
		/// Bible reference
		/// </summary>
		[JsonProperty("bible")]
		public string BibleReference { get; set; }

		/// <summary>
		/// Bible Knowledgebase reference
		/// </summary>
		[JsonProperty("bk")]
		public string BibleKnowledgebaseReference { get; set; }

		/// <summary>
		/// LSTO reference
		/// </summary>
		[JsonProperty("lsto")]
		public string LstoReference { get; set; }

		/// <summary>
		/// lemma reference
		/// </summary>
		[JsonProperty("lemma")]
		public string LemmaReference { get; set; }

		/// <summary>
		/// word number reference
		/// </summary>
		[JsonProperty("wn")]
		public string WordNumberReference { get; set; }

		/// <summary>
		/// word
		/// </summary>
		[JsonProperty("word")]
		public string Word { get; set; }

		/// <summary>
		/// word language
		/// </summary>
		[JsonProperty("lang")]
		public string Language { get; set; }

		/// <summary>
		/// resource ID
		/// </summary>
		[JsonProperty("res")]
		public string ResourceId { get; set; }

		/// <summary>
		/// text range tag
		/// </summary>
		[JsonProperty("tag")]
		public string TextRangeTag { get; set; }

		/// <summary>
		/// subset
		/// </summary>
		[JsonProperty("set")]
		public string Subset { get; set; }

		/// <summary>
		/// deserializes a JObject from JSON
		/// </summary>
		public static NoteAnchorGuideInfoDto FromJObject(JObject jObject)
		{
			return ServiceJsonUtility.FromJToken<NoteAnchorGuideInfoDto>(jObject);
		}

		/// <summary>
		/// converts the object to a JObject
		/// </summary>
		public JObject ToJObject()
		{
			using (var jTokenWriter = new JTokenWriter())
			{
				ServiceJsonUtility.ToJsonWriter(this, jTokenWriter);
				return (JObject)jTokenWriter.Token;
			}
		}
	}

	/// <summary>
	/// NoteAnchorHeadwordDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorHeadwordDto
		: ServiceDto<NoteAnchorHeadwordDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorHeadwordDto"/> class.
		/// </summary>
		public NoteAnchorHeadwordDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorHeadwordDto other)
		{
			return other != null
				&& this.Text == other.Text
				&& this.Language == other.Language;
		}

		/// <summary>
		/// text
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// language
		/// </summary>
		public string Language { get; set; }
	}

	/// <summary>
	/// NoteAnchorReferenceDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorReferenceDto
		: ServiceDto<NoteAnchorReferenceDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorReferenceDto"/> class.
		/// </summary>
		public NoteAnchorReferenceDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorReferenceDto other)
		{
			return other != null
				&& this.Raw == other.Raw;
		}

		/// <summary>
		/// reference
		/// </summary>
		public string Raw { get; set; }
	}

	/// <summary>
	/// NoteAnchorsDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorsDto
		: ServiceDto<NoteAnchorsDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorsDto"/> class.
		/// </summary>
		public NoteAnchorsDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorsDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(this.Items, other.Items);
		}

		/// <summary>
		/// items
		/// </summary>
		public IReadOnlyList<NoteAnchorDto> Items { get; set; }
	}

	/// <summary>
	/// NoteAnchorSettingsDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorSettingsDto
		: ServiceDto<NoteAnchorSettingsDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorSettingsDto"/> class.
		/// </summary>
		public NoteAnchorSettingsDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorSettingsDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentDtos(this.TextRange, other.TextRange);
		}

		/// <summary>
		/// textRange
		/// </summary>
		public NoteAnchorTextRangeSettingsDto TextRange { get; set; }
	}

	/// <summary>
	/// NoteAnchorTextRangeDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorTextRangeDto
		: ServiceDto<NoteAnchorTextRangeDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorTextRangeDto"/> class.
		/// </summary>
		public NoteAnchorTextRangeDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorTextRangeDto other)
		{
			return other != null
				&& this.ResourceId == other.ResourceId
				&& this.Version == other.Version
				&& this.Offset == other.Offset
				&& this.Length == other.Length
				&& this.Saved == other.Saved
				&& ServiceDataUtility.AreEquivalentDtos(this.Lookup, other.Lookup)
				&& this.InputId == other.InputId;
		}

		/// <summary>
		/// resource ID
		/// </summary>
		public string ResourceId { get; set; }

		/// <summary>
		/// version tag
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// zero-based byte offset into the text range
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// byte length within the text range
		/// </summary>
		public int? Length { get; set; }

		/// <summary>
		/// saved user text
		/// </summary>
		public string Saved { get; set; }

		/// <summary>
		/// original locator
		/// </summary>
		public NoteAnchorTextRangeLookupDto Lookup { get; set; }

		/// <summary>
		/// identifier for this specific usage of the anchor in a container (such as a Verbum document)
		/// </summary>
		public string InputId { get; set; }
	}

	/// <summary>
	/// NoteAnchorTextRangeLookupDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorTextRangeLookupDto
		: ServiceDto<NoteAnchorTextRangeLookupDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorTextRangeLookupDto"/> class.
		/// </summary>
		public NoteAnchorTextRangeLookupDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorTextRangeLookupDto other)
		{
			return other != null
				&& this.Version == other.Version
				&& this.Offset == other.Offset
				&& this.Length == other.Length
				&& this.Reference == other.Reference;
		}

		/// <summary>
		/// version tag
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// zero-based byte offset into the text range
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// byte length within the text range
		/// </summary>
		public int? Length { get; set; }

		/// <summary>
		/// reference identifying the text range
		/// </summary>
		public string Reference { get; set; }
	}

	/// <summary>
	/// NoteAnchorTextRangeSettingsDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorTextRangeSettingsDto
		: ServiceDto<NoteAnchorTextRangeSettingsDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorTextRangeSettingsDto"/> class.
		/// </summary>
		public NoteAnchorTextRangeSettingsDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorTextRangeSettingsDto other)
		{
			return other != null
				&& this.TargetFields == other.TargetFields
				&& this.ReferenceField == other.ReferenceField;
		}

		/// <summary>
		/// targetFields
		/// </summary>
		public bool? TargetFields { get; set; }

		/// <summary>
		/// referenceField
		/// </summary>
		public bool? ReferenceField { get; set; }
	}

	/// <summary>
	/// NoteAnchorWikipediaDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorWikipediaDto
		: ServiceDto<NoteAnchorWikipediaDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorWikipediaDto"/> class.
		/// </summary>
		public NoteAnchorWikipediaDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorWikipediaDto other)
		{
			return other != null
				&& this.Id == other.Id
				&& this.Version == other.Version
				&& this.Offset == other.Offset
				&& this.Length == other.Length;
		}

		/// <summary>
		/// identifier for the anchored article
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// version identifier
		/// </summary>
		public string Version { get; set; }

		/// <summary>
		/// zero-based byte offset into the anchored range
		/// </summary>
		public int? Offset { get; set; }

		/// <summary>
		/// byte length within the anchored range
		/// </summary>
		public int? Length { get; set; }
	}

	/// <summary>
	/// NoteAnchorWorkflowDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorWorkflowDto
		: ServiceDto<NoteAnchorWorkflowDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NoteAnchorWorkflowDto"/> class.
		/// </summary>
		public NoteAnchorWorkflowDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NoteAnchorWorkflowDto other)
		{
			return other != null
				&& this.TemplateId == other.TemplateId
				&& this.WorkflowKey == other.WorkflowKey
				&& this.ResponseId == other.ResponseId;
		}

		/// <summary>
		/// workflow template ID
		/// </summary>
		public string TemplateId { get; set; }

		/// <summary>
		/// workflow key
		/// </summary>
		public string WorkflowKey { get; set; }

		/// <summary>
		/// response ID
		/// </summary>
		public string ResponseId { get; set; }
	}

	/// <summary>
	/// NotebookDto
	/// </summary>
	[GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotebookDto
		: ServiceDto<NotebookDto>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="NotebookDto"/> class.
		/// </summary>
		public NotebookDto()
			: base()
		{
		}

		/// <summary>
		/// determines if another instance is equivalent to this one
		/// </summary>
		public override bool IsEquivalentTo(NotebookDto other)
		{
			return other != null
				&& this.Id == other.Id
				&& this.Revision == other.Revision
				&& this.Created == other.Created
				&& this.Modified == other.Modified
				&& this.CreatedBy == other.CreatedBy
				&& this.ModifiedBy == other.ModifiedBy
				&& this.IsTrashed == other.IsTrashed
				&& this.IsDeleted == other.IsDeleted
				&& this.Title == other.Title
				&& this.ImportId == other.ImportId
				&& this.NoteCount == other.NoteCount
				&& this.DocumentId == other.DocumentId
				&& this.Role == other.Role;
		}

		/// <summary>
		/// notebook ID
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// notebook revision
		/// </summary>
		public string Revision { get; set; }

		/// <summary>
		/// notebook UTC creation date (ISO 8601 format)
		/// </summary>
		public string Created { get; set; }

		/// <summary>
		/// notebook UTC modification date (ISO 8601 format)
		/// </summary>
		public string Modified { get; set; }

		/// <summary>
		/// notebook creator
		/// </summary>
		public string CreatedBy { get; set; }

		/// <summary>
		/// notebook most recent modifier
		/// </summary>
		public string ModifiedBy { get; set; }

		/// <summary>
		/// whether the notebook is trashed
		/// </summary>
		public bool? IsTrashed { get; set; }

		/// <summary>
		/// whether the notebook is deleted
		/// </summary>
		public bool? IsDeleted { get; set; }

		/// <summary>
		/// user-defined notebook title
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// import ID
		/// </summary>
		public string ImportId { get; set; }

		/// <summary>
		/// number of notes in notebook
		/// </summary>
		public int? NoteCount { get; set; }

		/// <summary>
		/// document ID
		/// </summary>
		public string DocumentId { get; set; }

		/// <summary>
		/// role of the current user for this notebook
		/// </summary>
		public Role? Role { get; set; }
	}
}
#endregion
