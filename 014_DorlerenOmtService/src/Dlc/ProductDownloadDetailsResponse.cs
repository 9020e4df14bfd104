/*
 * Immutable pair of lists, safety-camera updates and first-party download details, exposed as
 * read-only views. The constructor copies each input sequence, so later changes by the caller
 * don't show through.
 */
using Dorleren.Omt.Service.Dlc.SafetyCamera;
using System.Collections.Generic;
using System.Linq;


namespace Dorleren.Omt.Service.Dlc
{
   public class ProductDownloadDetailsResponse
   {
      private readonly List<SafetyCameraUpdate> m_safetyCameraUpdates;
      private readonly List<FirstPartyDlcDownloadDetails> m_dlcUpdates;

      public IReadOnlyList<SafetyCameraUpdate> SafetyCameraUpdates => m_safetyCameraUpdates.AsReadOnly();
      public IReadOnlyList<FirstPartyDlcDownloadDetails> DlcUpdates => m_dlcUpdates.AsReadOnly();

      public ProductDownloadDetailsResponse(IEnumerable<SafetyCameraUpdate> safetyCamUpdates, IEnumerable<FirstPartyDlcDownloadDetails> dlcUpdates)
      {
         // A null sequence becomes an empty list, so neither property is ever null.
         m_safetyCameraUpdates = safetyCamUpdates?.ToList() ?? Enumerable.Empty<SafetyCameraUpdate>().ToList();
         m_dlcUpdates = dlcUpdates?.ToList() ?? Enumerable.Empty<FirstPartyDlcDownloadDetails>().ToList();
      }
   }
}
