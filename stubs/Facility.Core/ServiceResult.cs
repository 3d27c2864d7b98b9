// Stands in for Facility.Core's ServiceResult (outside library): a success (with an optional value) or a failure with an error.
using System;
using Newtonsoft.Json;

namespace Facility.Core
{
	/// <summary>
	/// A success or a failure. Its JSON form is <c>{}</c> or <c>{"error":{...}}</c>.
	/// </summary>
	[JsonConverter(typeof(ServiceResultJsonConverter))]
	public class ServiceResult
	{
		public static ServiceResult Success() => new ServiceResult(null);

		public static ServiceResult<T> Success<T>(T value) => new ServiceResult<T>(value);

		public static ServiceResultFailure Failure(ServiceErrorDto error) => new ServiceResultFailure(error);

		public static ServiceResult<T> Failure<T>(ServiceErrorDto error) => new ServiceResult<T>(new ServiceResultFailure(error));

		public bool IsSuccess => m_error == null;

		public bool IsFailure => m_error != null;

		/// <summary>
		/// The error of a failure; null on success.
		/// </summary>
		public ServiceErrorDto Error => m_error;

		/// <summary>
		/// Throws a <see cref="ServiceException"/> if this is a failure.
		/// </summary>
		public void Verify()
		{
			if (m_error != null)
				throw new ServiceException(m_error);
		}

		/// <summary>
		/// This failure as a <see cref="ServiceResultFailure"/>; throws on success.
		/// </summary>
		public ServiceResultFailure AsFailure()
		{
			if (m_error == null)
				throw new InvalidOperationException("The result is a success.");
			return this as ServiceResultFailure ?? new ServiceResultFailure(m_error);
		}

		public virtual bool IsEquivalentTo(ServiceResult other)
		{
			return other != null && ServiceDataUtility.AreEquivalentDtos(m_error, other.m_error);
		}

		public override string ToString() => ServiceJsonUtility.ToJson(this);

		internal ServiceResult(ServiceErrorDto error)
		{
			m_error = error;
		}

		private readonly ServiceErrorDto m_error;
	}

	/// <summary>
	/// A failed result; converts to a <see cref="ServiceResult{T}"/> of any type.
	/// </summary>
	[JsonConverter(typeof(ServiceResultJsonConverter))]
	public sealed class ServiceResultFailure : ServiceResult
	{
		internal ServiceResultFailure(ServiceErrorDto error)
			: base(error ?? throw new ArgumentNullException(nameof(error)))
		{
		}
	}

	/// <summary>
	/// A success with a value or a failure. Its JSON form is <c>{"value":...}</c> or <c>{"error":{...}}</c>.
	/// </summary>
	[JsonConverter(typeof(ServiceResultJsonConverter))]
	public sealed class ServiceResult<T> : ServiceResult
	{
		public static implicit operator ServiceResult<T>(ServiceResultFailure failure) => new ServiceResult<T>(failure);

		/// <summary>
		/// The value; throws a <see cref="ServiceException"/> on failure.
		/// </summary>
		public T Value
		{
			get
			{
				Verify();
				return m_value;
			}
		}

		public T GetValueOrDefault() => IsSuccess ? m_value : default(T);

		public ServiceResult<TOut> Map<TOut>(Func<T, TOut> func) =>
			IsSuccess ? ServiceResult.Success(func(m_value)) : new ServiceResult<TOut>(AsFailure());

		public ServiceResult<TOut> Map<TOut>(Func<T, ServiceResult<TOut>> func) =>
			IsSuccess ? func(m_value) : new ServiceResult<TOut>(AsFailure());

		/// <summary>
		/// The same result with its value cast to <typeparamref name="TOut"/>.
		/// </summary>
		public ServiceResult<TOut> Cast<TOut>() =>
			IsSuccess ? ServiceResult.Success((TOut) (object) m_value) : new ServiceResult<TOut>(AsFailure());

		public override bool IsEquivalentTo(ServiceResult other)
		{
			return other is ServiceResult<T> otherOfT && base.IsEquivalentTo(other)
				&& (IsFailure || ServiceDataUtility.AreEquivalentFieldValues(m_value, otherOfT.m_value));
		}

		internal ServiceResult(T value)
			: base(null)
		{
			m_value = value;
		}

		internal ServiceResult(ServiceResultFailure failure)
			: base(failure.Error)
		{
		}

		private readonly T m_value;
	}
}
