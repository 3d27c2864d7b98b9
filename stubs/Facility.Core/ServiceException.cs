// Stands in for Facility.Core's ServiceException (outside library): thrown when the value of a failed result is read.
using System;

namespace Facility.Core
{
	/// <summary>
	/// An exception that carries a service error.
	/// </summary>
	public class ServiceException : Exception
	{
		public ServiceException(ServiceErrorDto error)
			: base(error?.Message ?? error?.Code)
		{
			Error = error;
		}

		public ServiceErrorDto Error { get; }
	}
}
