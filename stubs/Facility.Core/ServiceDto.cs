// Stands in for Facility.Core's ServiceDto (outside library): the base of every generated DTO.
using System;

namespace Facility.Core
{
	/// <summary>
	/// The base of every data transfer object; its text form is its JSON.
	/// </summary>
	public abstract class ServiceDto
	{
		public abstract bool IsEquivalentTo(ServiceDto other);

		public override string ToString() => ServiceJsonUtility.ToJson(this);
	}

	/// <summary>
	/// The base of a data transfer object of type <typeparamref name="T"/>.
	/// </summary>
	public abstract class ServiceDto<T> : ServiceDto
		where T : ServiceDto<T>
	{
		public abstract bool IsEquivalentTo(T other);

		public sealed override bool IsEquivalentTo(ServiceDto other) => IsEquivalentTo(other as T);

		/// <summary>
		/// A deep copy, made through the JSON form.
		/// </summary>
		public T Clone() => (T) ServiceJsonUtility.FromJson(ServiceJsonUtility.ToJson(this), GetType());
	}
}
