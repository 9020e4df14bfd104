// Stand-in for Application Insights' PersistenceChannel (an older add-on package that no registry serves): a telemetry
// channel that keeps the items until they are sent. It hands on to the served package's InMemoryChannel, which buffers
// the items and sends them.
namespace Microsoft.ApplicationInsights.Channel
{
    public class PersistenceChannel : InMemoryChannel
    {
    }
}
