/*
 * Callback that receives transfer progress during file copies and moves.
 */
namespace Dorleren.Omt.Service.Shared.IO
{
    using Dorleren.Omt.Util.Progress;

    public delegate void CopyProgressDelegate(ITransferProgress progress);
}
