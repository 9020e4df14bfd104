/*
 * Reports the outcome of golf preparation: its token, a status, the expected free space and the
 * map options. IsComplete is true only for Status.Complete.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
	public class GolfPreparationResult : IContinuableResult
	{
		private readonly Status m_status;
		private readonly long m_expectedFreeSpace;
		private readonly List<GolfMapUpdateLite> m_mapOptions;
		private readonly OperationToken m_token;

		public Status UpdateStatus => m_status;
		public long ExpectedFreeSpace => m_expectedFreeSpace;
		public IReadOnlyList<GolfMapUpdateLite> MapOptions => m_mapOptions.AsReadOnly();
		public bool IsComplete => UpdateStatus == Status.Complete;
		public OperationToken Token => m_token;

		public GolfPreparationResult(OperationToken token, Status status, long expectedFreeSpace = 0, IEnumerable<GolfMapUpdateLite> updates = null)
		{
			m_token = token;
			m_status = status;
			m_expectedFreeSpace = expectedFreeSpace;
			// A null updates argument becomes an empty list, so MapOptions is never null.
			m_mapOptions = new List<GolfMapUpdateLite>(updates ?? Enumerable.Empty<GolfMapUpdateLite>());
		}

		/// <summary>
		/// Unknown is declared first, so it is the enum's zero value.
		/// </summary>
		[DefaultValue(Status.Unknown)]
		public enum Status
		{
			Unknown,
			Complete,
			MapsDoNotFit
		}
	}
}
