/*
 * A sound player: a bool try-to-play, and stop.
 */
namespace Dorleren.Omt.Express.UI.Util
{
    public interface ISoundPlayer
    {
        bool TryPlay();
        void Stop();
    }
}
