// Stand-in for Torbevex.Reflection's DtoInfo (outside reflection library): the public read-write properties of a DTO, in declaration order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torbevex.Reflection
{
	public sealed class DtoInfo
	{
		public static DtoInfo GetInfo<T>() => new DtoInfo(typeof(T));

		public IReadOnlyList<PropertyInfo> Properties { get; }

		private DtoInfo(Type type)
		{
			Properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0)
				.OrderBy(x => x.MetadataToken)
				.ToList();
		}
	}
}
