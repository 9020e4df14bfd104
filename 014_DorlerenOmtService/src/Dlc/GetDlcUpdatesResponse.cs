/*
 * Immutable pair of lists, safety-camera updates and DLC updates, exposed as read-only views. The
 * constructor copies each input, so later changes by the caller are not seen.
 */
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Dlc
{
   public class GetDlcUpdatesResponse
   {
      private readonly List<SafetyCameraUpdate> m_safetyCameraUpdates;
      private readonly List<DlcUpdate> m_dlcUpdates;

      public IReadOnlyList<SafetyCameraUpdate> SafetyCameraUpdates => m_safetyCameraUpdates.AsReadOnly();
      public IReadOnlyList<DlcUpdate> DlcUpdates => m_dlcUpdates.AsReadOnly();

      public GetDlcUpdatesResponse(IEnumerable<SafetyCameraUpdate> safetyCamUpdates, IEnumerable<DlcUpdate> dlcUpdates)
      {
         // A null sequence becomes an empty list, so neither property is ever null.
         m_safetyCameraUpdates = safetyCamUpdates?.ToList() ?? Enumerable.Empty<SafetyCameraUpdate>().ToList();
         m_dlcUpdates = dlcUpdates?.ToList() ?? Enumerable.Empty<DlcUpdate>().ToList();
      }
   }
}
