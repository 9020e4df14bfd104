namespace Dorleren.Omt.Service.Shared.IO
{
    using Util.Progress;

    /// <summary>
    /// Used by IFileUtil.CopyFile and MoveFile to report transfer progress.
    /// </summary>
    public delegate void CopyProgressDelegate(ITransferProgress progress);
}
