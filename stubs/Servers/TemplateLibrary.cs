// Part of the stand-in servers (stubs/Servers), standing in for the course template store of the guided learning
// web service: the templates (Torbevex.GuidedLearningApi.v1's GuidedLearningTemplateDto as JSON, one *.json file each) read from a folder when
// the servers start, plus those created while they run; shared by all users.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Facility.Core;
using Torbevex.GuidedLearningApi.v1;

namespace Servers
{
	public sealed class TemplateLibrary
	{
		/// <summary>
		/// Reads the templates of the folder (none if it is null); a template without a version gets "2026-01-01T00:00:00Z".
		/// </summary>
		public TemplateLibrary(string folder)
		{
			if (folder == null)
				return;
			foreach (string path in Directory.GetFiles(folder, "*.json").OrderBy(x => x, StringComparer.Ordinal))
			{
				var template = ServiceJsonUtility.FromJson<GuidedLearningTemplateDto>(File.ReadAllText(path));
				if (string.IsNullOrEmpty(template?.Token))
					throw new InvalidDataException("The template " + path + " has no token.");
				template.Version = template.Version ?? "2026-01-01T00:00:00Z";
				m_templates.Add(template);
			}
		}

		/// <summary>
		/// Copies of all templates, in the order they came.
		/// </summary>
		public IReadOnlyList<GuidedLearningTemplateDto> GetAll()
		{
			lock (m_templates)
				return m_templates.Select(Copy).ToList();
		}

		/// <summary>
		/// A copy of the template with the token (and version, if given), or null.
		/// </summary>
		public GuidedLearningTemplateDto TryGet(string token, string version = null)
		{
			lock (m_templates)
				return Copy(m_templates.FirstOrDefault(x => x.Token == token && (version == null || x.Version == version)));
		}

		/// <summary>
		/// Adds the template unless one has its token; returns the stored one and whether it was added.
		/// </summary>
		public (GuidedLearningTemplateDto Template, bool Added) Add(GuidedLearningTemplateDto template)
		{
			lock (m_templates)
			{
				var existing = m_templates.FirstOrDefault(x => x.Token == template.Token);
				if (existing != null)
					return (Copy(existing), false);
				m_templates.Add(template);
				return (Copy(template), true);
			}
		}

		/// <summary>
		/// A tag that changes whenever the set of templates does.
		/// </summary>
		public string GetETag()
		{
			lock (m_templates)
				return "\"" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(string.Join(",", m_templates.Select(x => x.Token + "@" + x.Version))))).Substring(0, 16).ToLowerInvariant() + "\"";
		}

		static GuidedLearningTemplateDto Copy(GuidedLearningTemplateDto template) =>
			template == null ? null : ServiceJsonUtility.FromJson<GuidedLearningTemplateDto>(ServiceJsonUtility.ToJson(template));

		readonly List<GuidedLearningTemplateDto> m_templates = new List<GuidedLearningTemplateDto>();
	}
}
