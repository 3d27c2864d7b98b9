// Stands in for Libronix.Utility.Json.Web.JsonWebServiceClientBase (outside utility library): the base of JSON web service clients.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Libronix.Utility.Net;

namespace Libronix.Utility.Json.Web
{
	public abstract class JsonWebServiceClientBase
	{
		protected JsonWebServiceClientBase(Uri baseUri, JsonWebServiceClientSettings settings)
		{
			BaseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
			Settings = settings ?? new JsonWebServiceClientSettings();
		}

		public Uri BaseUri { get; }

		public JsonWebServiceClientSettings Settings { get; }

		protected AutoWebServiceRequest<T> CreateRequest<T>(string uriTemplate) => CreateRequest<T>(uriTemplate, null);

		/// <summary>
		/// Creates a request for the URI template relative to the base URI. Each "{name}" takes the escaped value
		/// of the parameters' property of that name; the other properties with non-null values go in the query
		/// string, in declaration order.
		/// </summary>
		protected AutoWebServiceRequest<T> CreateRequest<T>(string uriTemplate, object parameters)
		{
			var uri = new Uri(ExpandTemplate(uriTemplate, parameters), UriKind.RelativeOrAbsolute);
			if (!uri.IsAbsoluteUri)
			{
				string baseText = BaseUri.AbsoluteUri;
				uri = new Uri(baseText.EndsWith("/", StringComparison.Ordinal) ? baseText + uri.OriginalString : baseText + "/" + uri.OriginalString);
			}
			OnGetRequestUri(ref uri);
			var request = new AutoWebServiceRequest<T>(uri, Settings.RequestSettings);
			OnRequestCreated(request);
			return request;
		}

		/// <summary>
		/// Lets a client change the URI of each request before it is created.
		/// </summary>
		protected virtual void OnGetRequestUri(ref Uri uri)
		{
		}

		/// <summary>
		/// Lets a client change each request after it is created (e.g. add headers).
		/// </summary>
		protected virtual void OnRequestCreated(WebServiceRequestBase request)
		{
		}

		static string ExpandTemplate(string uriTemplate, object parameters)
		{
			var properties = parameters?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.GetIndexParameters().Length == 0).ToList();
			var used = new System.Collections.Generic.HashSet<string>(StringComparer.Ordinal);
			string path = s_placeholder.Replace(uriTemplate, match =>
			{
				string name = match.Groups[1].Value;
				var property = properties?.FirstOrDefault(x => x.Name == name) ?? throw new ArgumentException("No parameter for {" + name + "} in " + uriTemplate + ".", nameof(parameters));
				used.Add(name);
				return Uri.EscapeDataString(FormatValue(property.GetValue(parameters)) ?? "");
			});

			var query = new StringBuilder();
			foreach (var property in properties ?? Enumerable.Empty<PropertyInfo>())
			{
				if (used.Contains(property.Name))
					continue;
				object value = property.GetValue(parameters);
				if (value == null)
					continue;
				var values = value is IEnumerable sequence && value is not string ? sequence.Cast<object>() : new[] { value };
				foreach (object item in values)
				{
					query.Append(query.Length == 0 ? (path.Contains('?') ? "&" : "?") : "&");
					query.Append(Uri.EscapeDataString(property.Name)).Append('=').Append(Uri.EscapeDataString(FormatValue(item) ?? ""));
				}
			}
			return path + query;
		}

		static string FormatValue(object value) => value switch
		{
			null => null,
			string text => text,
			bool boolean => boolean ? "true" : "false",
			DateTimeOffset dateTimeOffset => dateTimeOffset.ToIso8601(),
			DateTime dateTime => dateTime.ToIso8601(),
			Guid guid => guid.ToLowerNoDashString(),
			IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
			_ => value.ToString(),
		};

		static readonly Regex s_placeholder = new Regex(@"\{([A-Za-z_][A-Za-z0-9_]*)\}", RegexOptions.CultureInvariant);
	}
}
