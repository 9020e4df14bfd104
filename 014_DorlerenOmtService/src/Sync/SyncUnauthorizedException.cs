/*
 * Exception with a given message and a copied list of string keys, each paired with an optional
 * HTTP status code; a null list turns into an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncUnauthorizedException : Exception
	{
		public SyncUnauthorizedException(IEnumerable<KeyValuePair<string, HttpStatusCode?>> failedFiles, string message)
			: base(message)
		{
			FailedFiles = (failedFiles ?? Enumerable.Empty<KeyValuePair<string, HttpStatusCode?>>()).ToList();
		}

		public IReadOnlyList<KeyValuePair<string, HttpStatusCode?>> FailedFiles { get; }
	}
}
