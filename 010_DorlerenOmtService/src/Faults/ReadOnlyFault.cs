/*
 * Fault carrying one path, stored as given without validation; null is accepted.
 */
namespace Dorleren.Omt.Service.Faults
{
    public class ReadOnlyFault
    {
        private readonly string m_path;

        public string Path
        {
            get { return m_path; }
        }
        public ReadOnlyFault(string path)
        {
            m_path = path;
        }
    }
}
