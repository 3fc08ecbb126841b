/*
 * Exception type that only passes a message and an inner exception to its base, adding no state.
 */
using System;

namespace Dorrinex.WorkerService.MessageGateway.Contract
{
	public class RestartException : Exception
	{
		public RestartException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
