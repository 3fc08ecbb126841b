/*
 * Exception type with empty and message-only constructors, deriving from ApplicationException.
 */
using System;

namespace Dorrinex.ServiceFoundation.IO
{
	public class ParserSetupException : ApplicationException
	{
		public ParserSetupException() {}
		public ParserSetupException(string strMessage) : base(strMessage) {}
	}
}
