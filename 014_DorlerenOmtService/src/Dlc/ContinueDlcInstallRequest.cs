/*
 * Holds an operation token plus two nullable flags, for internal and SD storage, that stay null
 * when unset.
 */
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Dlc
{
   public class ContinueDlcInstallRequest
   {
      public bool? AllowInternal {get; set; }
      public bool? AllowSD {get; set; }
      public OperationToken Token { get; set; }
   }
}
