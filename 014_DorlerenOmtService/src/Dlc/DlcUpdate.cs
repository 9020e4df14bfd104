/*
 * Immutable IUpdate that describes a group of third-party DLC downloadables with an optional EULA
 * link and a display name. The constructor copies the input sequence into private lists and
 * exposes read-only views, so later changes to the caller's collection are not seen.
 */
using Dorleren.Omt.Service.Update;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Dlc
{
   public class DlcUpdate : IUpdate
   {
      private readonly IUpdateKey m_updateKey;
      private readonly List<ThirdPartyDlcContent> m_downloadables;
      private readonly List<Uri> m_eulaUrls;
      private readonly string m_displayName;

      public IUpdateKey UpdateKey => m_updateKey;
      public IReadOnlyList<ThirdPartyDlcContent> Downloadables => m_downloadables.AsReadOnly();
      public IReadOnlyList<Uri> EulaUrls => m_eulaUrls.AsReadOnly();
      public string DisplayName => m_displayName;

      public DlcUpdate(IEnumerable<ThirdPartyDlcContent> downloadables, Uri eulaUrl, string displayName)
      {
         // Each instance gets a fresh random GUID as its key, so keys differ between instances
         // even when the content is identical.
         m_updateKey = new UpdateKey(UpdateType.GeneralDlc, Guid.NewGuid().ToString());
         m_downloadables = downloadables?.ToList() ?? Enumerable.Empty<ThirdPartyDlcContent>().ToList();
         m_displayName = displayName;
         // A null EULA URL gives an empty list rather than a list holding null.
         m_eulaUrls = eulaUrl != null ? new List<Uri> { eulaUrl } : Enumerable.Empty<Uri>().ToList();
      }
   }
}
