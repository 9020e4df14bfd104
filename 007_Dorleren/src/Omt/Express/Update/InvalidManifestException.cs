/*
 * Signals that a manifest offers nothing to install through web install.
 */
namespace Dorleren.Omt.Express.Update
{
	using System;

	public class InvalidManifestException : Exception
	{
		public InvalidManifestException(string message)
			: base(message)
		{
		}
	}
}
