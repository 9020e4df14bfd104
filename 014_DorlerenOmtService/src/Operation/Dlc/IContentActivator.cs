namespace Dorleren.Omt.Service.Operation.Dlc
{
	using System.Collections.Generic;
	using System.Threading.Tasks;

	/// <summary>
	///     Contract for a service which can activates unlocks for all supported activator types.
	/// </summary>
	public interface IContentActivator
	{
		/// <summary>
		///     Activates unlocks.
		/// </summary>
		Task<(List<Unlock> activatedUnlocks, List<EmbeddedUnlock> embeddedUnlocks)> ActivateAsync();
	}
}
