/*
 * Carries an operation token plus optional permissions for internal and SD storage when continuing
 * an install.
 */
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Service.Dlc
{
    public class ContinueDlcInstallRequest
    {
        public bool? AllowInternal { get; set; }
        public bool? AllowSD { get; set; }
        public OperationToken Token { get; set; }
    }
}
