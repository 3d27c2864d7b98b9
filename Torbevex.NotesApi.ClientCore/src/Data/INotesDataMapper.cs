/*
 * Maps between names or strings and the integer ids that stand for them. The indicator, color and
 * style lookups work in both directions. The TryGet methods return a nullable id and take a
 * createIfMissing flag, so a lookup can either report a missing value or add one.
 */
namespace Torbevex.NotesApi.ClientCore.Data
{
	public interface INotesDataMapper
	{
		string GetNoteIndicatorName(int id);
		int GetNoteIndicatorId(string name);
		string GetNoteColorName(int id);
		int GetNoteColorId(string name);
		string GetNoteStyleName(int id);
		int GetNoteStyleId(string name);
		long? TryGetResourceVersionId(string resourceId, string resourceVersion, bool createIfMissing);
		int? TryGetDataTypeId(string dataTypeName, bool createIfMissing);
		int? TryGetLanguageId(string languageName, bool createIfMissing);
		int? TryGetResourceIdId(string resourceId, bool createIfMissing);
		int? TryGetWorkflowTemplateIdId(string templateId, bool createIfMissing);
		int? TryGetWorkflowKeyId(string key, bool createIfMissing);
		int? TryGetGuideSectionId(string section, bool createIfMissing);
		int? TryGetInputIdId(string inputId, bool createIfMissing);
		int? TryGetTagId(string tagText, bool createIfMissing);
		string GetDataTypeName(int id);
		string GetLanguageName(int id);
		string GetResourceId(int id);
		string GetGuideSection(int id);
		string GetCachedString(string value);
	}
}
