/*
 * Wraps one application update, stored exactly as passed in, null included.
 */
namespace Dorleren.Omt.Service.Update.Application
{
	public class GetApplicationUpdateResponse
	{
		public GetApplicationUpdateResponse(IApplicationUpdate update)
		{
			m_update = update;
		}

		public IApplicationUpdate Update
		{
			get { return m_update; }
		}

		private readonly IApplicationUpdate m_update;
	}
}
