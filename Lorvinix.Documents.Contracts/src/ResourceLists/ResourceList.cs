using System.IO;
using Libronix.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Lorvinix.Documents.Contracts.ResourceLists
{
	/// <summary>
	/// A saved list of resources (the "resource list provider" of the legacy data). Read from JSON by
	/// its "kind"; stored in legacy data as a parameters dictionary whose empty key names the kind.
	/// </summary>
	[JsonConverter(typeof(ResourceListJsonConverter))]
	public abstract class ResourceList : IHasEquivalence<ResourceList>
	{
		[JsonProperty("kind")]
		[JsonConverter(typeof(StringEnumConverter), typeof(CamelCaseNamingStrategy))]
		public abstract ResourceListKind Kind { get; }

		/// <summary>
		/// Builds the resource list that a parameters dictionary describes; throws InvalidDataException
		/// when the kind is missing or unknown, or a required key is missing.
		/// </summary>
		public static ResourceList LoadFromParametersDictionary(ParametersDictionary pd)
		{
			string kind;
			if (!pd.TryGetValue("", out kind))
				throw new InvalidDataException("Resource list kind not found while loading ResourceList from ParametersDictionary");

			switch (kind)
			{
				case "All":
					return new AllResourceList(pd);
				case "ByDataType":
					return new ByDataTypeResourceList(pd);
				case "Collection":
					return new CollectionResourceList(pd);
				case "Composite":
					return new CompositeResourceList(pd);
				case "GroupedText":
					return new GroupedTextResourceList(pd);
				case "Multiple":
					return new MultipleResourceList(pd);
				case "MyContent":
					return new MyContentResourceList(pd);
				case "Open":
					return new OpenResourceList(pd);
				case "Single":
					return new SingleResourceList(pd);
				case "Top":
					return new TopResourceList(pd);
				default:
					throw new InvalidDataException("Unknown resource list kind \"" + kind + "\" while loading ResourceList from ParametersDictionary");
			}
		}

		public ResourceList Clone()
		{
			return CloneCore();
		}

		public bool IsEquivalentTo(ResourceList other)
		{
			return other != null && other.Kind == Kind && IsEquivalentToCore(other);
		}

		public abstract ParametersDictionary ToParametersDictionary();

		public abstract void Validate();

		protected ResourceList()
		{
		}

		protected ResourceList(ResourceList source)
		{
		}

		protected abstract bool IsEquivalentToCore(ResourceList other);

		protected abstract ResourceList CloneCore();

		internal static string GetRequiredValue(ParametersDictionary pd, string key, string typeName)
		{
			string value;
			if (!pd.TryGetValue(key, out value))
				throw new InvalidDataException(key + " not found while loading " + typeName + " from ParametersDictionary");
			return value;
		}
	}
}
