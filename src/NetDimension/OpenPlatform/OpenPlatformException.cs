/*
 * An Exception subclass that carries only a message.
 */
using System;

namespace NetDimension.OpenPlatform
{
	public class OpenPlatformException : Exception
	{
		public OpenPlatformException(string message) : base(message) { }
	}
}
