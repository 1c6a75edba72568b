/*
 * Exception thrown when a type in this library is used without authorization.
 */
using System;

namespace SDS
{
	public class SDSAuthorizedException : Exception
	{
		public SDSAuthorizedException() : base("You are not authorized to use this library. (SDS.dll)")
		{
		}
	}
}
