/*
 * Wraps one detailed map update for an external map request; the constructor rejects null, so
 * Update is never null.
 */
using System;

namespace Dorleren.Omt.Service.Update.Map
{
	public class ExternalMapUpdateResponse
	{
	    private readonly DetailedMapUpdate m_update;
	    public DetailedMapUpdate Update { get { return m_update; } }

		/// <param name="update">External map update details</param>
		public ExternalMapUpdateResponse(DetailedMapUpdate update)
		{
		    if (update == null) throw new ArgumentNullException("update");
            m_update = update;
		}
	}
}
