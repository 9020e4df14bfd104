/*
 * Parses an adjustment file to a DateTime, from a path or from a stream.
 */
using System.IO;

namespace Dorleren.Omt.Service.Util
{
    public interface IFitParsingUtil
    {
        System.DateTime ParseAdjustmentFile(string fitPath);
        System.DateTime ParseAdjustmentFile(Stream fitSource);
    }
}
