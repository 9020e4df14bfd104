/*
 * Plain request that identifies a unit by id, model, serial number and software part number and
 * version, and lists the content types it supports and the part numbers it already has.
 */
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Dlc
{
   public class DlcUpdateDetailsRequest
   {
      public long UnitId { get; set; }
      public string Model { get; set; }
      public string SerialNumber { get; set; }
      public string SoftwarePartNumber { get; set; }
      public string SoftwareVersion { get; set; }
      public List<string> SupportedContentTypes { get; set; }
      public List<string> CurrentPartNumbers { get; set; }
   }
}
