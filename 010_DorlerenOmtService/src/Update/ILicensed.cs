/*
 * Exposes a read-only list of EULA URLs for an item.
 */
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Update
{
  public interface ILicensed
  {
    IReadOnlyList<Uri> EulaUrls { get; }
  }
}
