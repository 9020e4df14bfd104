/*
 * Plain mutable property bag with no behavior or validation, carrying the paths, bundle and
 * display names, language, operation token, log key, unit id, part number, unlock code and byte
 * array for one computer-side install.
 */
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Express.UI.Updates.Map;

internal class ComputerInstallRequest
{
    public string MsiPath { get; set; }
    public string TdbPath { get; set; }
    public string BundleName { get; set; }
    public string InstallPath { get; set; }
    public string RestorePath { get; set; }
    public string Language { get; set; }
    public OperationToken Token { get; set; }
    public string LogKey { get; set; }
    public string DisplayName { get; set; }
    public uint UnitId { get; set; }
    public string PartNumber { get; set; }
    public string UnlockCode { get; set; }
    public byte[] Gma { get; set; }
}
