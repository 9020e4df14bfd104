/*
 * Holds the operation token and the golf map updates to remove when golf preparation continues,
 * and exposes the updates as a read-only view over a private copy made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map.Golf
{
	public class ContinueGolfPreparationRequest
	{
		private readonly OperationToken m_token;
		private readonly List<GolfMapUpdateLite> m_updatesToRemove;

		public OperationToken Token => m_token;

		public IReadOnlyList<GolfMapUpdateLite> UpdatesToRemove => m_updatesToRemove.AsReadOnly();

		public ContinueGolfPreparationRequest(OperationToken token, IEnumerable<GolfMapUpdateLite> updatesToRemove)
		{
			// Null and empty input both throw, so every instance has at least one update. The null
			// test runs first because Any would throw on a null sequence.
			if (updatesToRemove == null || !updatesToRemove.Any())
			{
				throw new ArgumentException("At least one update to remove must be provided", nameof(updatesToRemove));
			}

			m_token = token;
			m_updatesToRemove = updatesToRemove.ToList();
		}
	}
}
