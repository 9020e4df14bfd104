namespace Dorleren.Cartography.Rmu.MapImage
{
    /// <summary>
    /// Receives the progress of a map image build: first its range, then the position in it.
    /// </summary>
    public interface IProgressListener
    {
        void SetProgressRange(int min, int max);

        void SetProgress(int value);

        void IncrementProgress(int delta);
    }
}
