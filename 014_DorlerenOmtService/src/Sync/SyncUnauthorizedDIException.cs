/*
 * Exception with a caller-supplied message and a list of string keys paired with optional HTTP
 * status codes; a null list becomes empty and the input is copied.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;

namespace Dorleren.Omt.Service.Sync
{
	public class SyncUnauthorizedDIException : Exception
	{
		public SyncUnauthorizedDIException(IEnumerable<KeyValuePair<string, HttpStatusCode?>> failedFiles, string message)
			: base(message)
		{
			FailedFiles = (failedFiles ?? Enumerable.Empty<KeyValuePair<string, HttpStatusCode?>>()).ToList();
		}

		public IReadOnlyList<KeyValuePair<string, HttpStatusCode?>> FailedFiles { get; }
	}
}
