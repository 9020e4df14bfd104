/*
 * Exposes a set of public events, one per message kind, through which callers register
 * MesgEventHandler callbacks on a MesgBroadcaster. Every event here uses explicit add and remove
 * accessors, and each pair reads and writes its own delegate field with += and -=, so subscribing
 * and unsubscribing only rebuild that one field's invocation list. Because the accessors are
 * custom, the event names cannot be invoked as delegates, even inside the class, so any raising
 * must go through the matching field. No order of calls is imposed: handlers can be attached or
 * detached at any time, and each event's list is independent of the others.
 */
namespace Dynastream.Fit
{
    public partial class MesgBroadcaster
    {
        /// <summary>
        /// The add and remove of each pair must name the same field; if a pair ever pointed at
        /// different fields, unsubscribing would leave the handler attached to the first field and
        /// it would keep being called.
        /// </summary>
        public event MesgEventHandler SpindleDoSpinCalMesgEvent
        {
            add { hw += value; }
            remove { hw -= value; }
        }
        public event MesgEventHandler SpindleFinishSpinCalMesgEvent
        {
            add { hx += value; }
            remove { hx -= value; }
        }
        public event MesgEventHandler SpindleCalStatusMesgEvent
        {
            add { hy += value; }
            remove { hy -= value; }
        }
        public event MesgEventHandler VectorFieldDataMesgEvent
        {
            add { hz += value; }
            remove { hz -= value; }
        }
        public event MesgEventHandler SpindleCoreStatusMesgEvent
        {
            add { ia += value; }
            remove { ia -= value; }
        }
        public event MesgEventHandler BridgeInterCalMesgEvent
        {
            add { ib += value; }
            remove { ib -= value; }
        }
        public event MesgEventHandler BridgeCalMesgEvent
        {
            add { ic += value; }
            remove { ic -= value; }
        }
        /// <summary>
        /// Subscribing the same handler twice puts it in the invocation list twice, so it runs
        /// twice each time the field is invoked and needs two removals before it stops.
        /// </summary>
        public event MesgEventHandler SpindleEnterTemperatureCalModeMesgEvent
        {
            add { id += value; }
            remove { id -= value; }
        }
        public event MesgEventHandler VectorCommandMesgEvent
        {
            add { ie += value; }
            remove { ie -= value; }
        }
        public event MesgEventHandler SpindleTemperatureDataMesgEvent
        {
            add { ig += value; }
            remove { ig -= value; }
        }
        public event MesgEventHandler BridgeTempCalVexMesgEvent
        {
            add { ih += value; }
            remove { ih -= value; }
        }
        public event MesgEventHandler BridgeTempCalMesgEvent
        {
            add { ii += value; }
            remove { ii -= value; }
        }
        public event MesgEventHandler AccelTempCalTempMesgEvent
        {
            add { ij += value; }
            remove { ij -= value; }
        }
        public event MesgEventHandler AccelTempCalMesgEvent
        {
            add { ik += value; }
            remove { ik -= value; }
        }
        public event MesgEventHandler TempCalErrorMesgEvent
        {
            add { il += value; }
            remove { il -= value; }
        }
        public event MesgEventHandler BridgeTempCalConvergenceMesgEvent
        {
            add { im += value; }
            remove { im -= value; }
        }
        public event MesgEventHandler SwimDebugEventMesgEvent
        {
            add { io += value; }
            remove { io -= value; }
        }
        /// <summary>
        /// Adding a null handler leaves the field unchanged, and += on a field that is still null
        /// simply stores the new handler as its whole list.
        /// </summary>
        public event MesgEventHandler ActivityDataMesgEvent
        {
            add { ip += value; }
            remove { ip -= value; }
        }
        public event MesgEventHandler DebugTagValueMesgEvent
        {
            add { iq += value; }
            remove { iq -= value; }
        }
        public event MesgEventHandler CsvInfoMesgEvent
        {
            add { ir += value; }
            remove { ir -= value; }
        }
        public event MesgEventHandler CsvDataMesgEvent
        {
            add { it += value; }
            remove { it -= value; }
        }
        public event MesgEventHandler SaveOffsetsMesgEvent
        {
            add { iu += value; }
            remove { iu -= value; }
        }
        public event MesgEventHandler BridgeInterCalBinMesgEvent
        {
            add { iv += value; }
            remove { iv -= value; }
        }
        public event MesgEventHandler SpindleForceSelfCheckMesgEvent
        {
            add { iw += value; }
            remove { iw -= value; }
        }
        public event MesgEventHandler VectorResearchLogMesgEvent
        {
            add { ix += value; }
            remove { ix -= value; }
        }
        public event MesgEventHandler VectorCadenceTruthMesgEvent
        {
            add { iy += value; }
            remove { iy -= value; }
        }
        public event MesgEventHandler VectorRiderPositionTruthMesgEvent
        {
            add { iz += value; }
            remove { iz -= value; }
        }
        /// <summary>
        /// Removal takes out only the last matching occurrence in the list; removing a handler that
        /// was never added, or removing null, leaves the list as it was.
        /// </summary>
        public event MesgEventHandler AntTimeoutLogMesgEvent
        {
            add { ja += value; }
            remove { ja -= value; }
        }
        public event MesgEventHandler WhrmActivityLevelMesgEvent
        {
            add { jb += value; }
            remove { jb -= value; }
        }
        public event MesgEventHandler ExdScreenConfigurationMesgEvent
        {
            add { jc += value; }
            remove { jc -= value; }
        }
        public event MesgEventHandler ExdDataFieldConfigurationMesgEvent
        {
            add { jd += value; }
            remove { jd -= value; }
        }
        public event MesgEventHandler ExdDataConceptConfigurationMesgEvent
        {
            add { je += value; }
            remove { je -= value; }
        }
        public event MesgEventHandler WhrmAntDeviceDataMesgEvent
        {
            add { jf += value; }
            remove { jf -= value; }
        }
        public event MesgEventHandler WhrDiagMesgEvent
        {
            add { jg += value; }
            remove { jg -= value; }
        }
        public event MesgEventHandler FieldDescriptionMesgEvent
        {
            add { jh += value; }
            remove { jh -= value; }
        }
        public event MesgEventHandler DeveloperDataIdMesgEvent
        {
            add { ji += value; }
            remove { ji -= value; }
        }
        /// <summary>
        /// When the last handler of this or any other event here is removed, its field goes back to
        /// null rather than to an empty list, so code that invokes these fields has to allow for
        /// null.
        /// </summary>
        public event MesgEventHandler MemoryTransferDataMesgEvent
        {
            add { jj += value; }
            remove { jj -= value; }
        }
    }
 } // namespace
