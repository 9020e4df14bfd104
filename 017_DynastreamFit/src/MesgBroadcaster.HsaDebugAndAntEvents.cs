/*
 * Declares one public event per message type in this partial MesgBroadcaster, covering bat swing,
 * automotive, health sample (Hsa), neural network, sleep, end of file, debug, ANT and calibration
 * messages, so a caller can subscribe only to the kinds it needs. Every event shares the
 * MesgEventHandler delegate type, so one handler method can be attached to several of them at
 * once.
 */
namespace Dynastream.Fit
{
    /**
     * Implements the Broadcast mechanism for the FIT Message API
     */
    public partial class MesgBroadcaster
    {
        // Note: the add and remove operations on an event handler delegate instance is guarenteed to be thread safe during event invocation.
        // Therefore, no locking is required.
        public event MesgEventHandler BatSwingMetricsMesgEvent;
        public event MesgEventHandler BatSwingPathMesgEvent;
        public event MesgEventHandler AutomotiveDataMesgEvent;
        /// <summary>
        /// Each of these field-like events holds null until its first handler is added, and returns
        /// to null once the last one is removed, so code that raises it must check for null or use
        /// the ?. invoke form.
        /// </summary>
        public event MesgEventHandler HsaAccelerometerDataMesgEvent;
        public event MesgEventHandler HsaPpgDataMesgEvent;
        public event MesgEventHandler HsaStepDataMesgEvent;
        public event MesgEventHandler HsaSpo2DataMesgEvent;
        public event MesgEventHandler HsaStressDataMesgEvent;
        public event MesgEventHandler HsaRespirationDataMesgEvent;
        public event MesgEventHandler HsaHeartRateDataMesgEvent;
        public event MesgEventHandler MemoGlobMesgEvent;
        public event MesgEventHandler NeuralNetworkInfoMesgEvent;
        public event MesgEventHandler NeuralNetworkDataMesgEvent;
        public event MesgEventHandler SleepLevelMesgEvent;
        public event MesgEventHandler EndOfFileMesgEvent;
        public event MesgEventHandler DebugMesgEvent;
        public event MesgEventHandler DebugStateMesgEvent;
        public event MesgEventHandler DebugEventMesgEvent;
        public event MesgEventHandler DsiConfigMesgEvent;
        public event MesgEventHandler InertialStateMesgEvent;
        public event MesgEventHandler InertialEventMesgEvent;
        public event MesgEventHandler StrideMesgEvent;
        public event MesgEventHandler DebugSampleInfoMesgEvent;
        public event MesgEventHandler DebugSampleMesgEvent;
        public event MesgEventHandler SdmFieldDataMesgEvent;
        public event MesgEventHandler HrmEventMesgEvent;
        public event MesgEventHandler WhrmEventMesgEvent;
        public event MesgEventHandler UiMesgEvent;
        public event MesgEventHandler DebugAntfsHostMesgEvent;
        /// <summary>
        /// Adding the same handler twice to one event registers it twice, so it runs twice per
        /// message; each removal drops only one of those registrations.
        /// </summary>
        public event MesgEventHandler AntChannelIdMesgEvent;
        public event MesgEventHandler AntMeasurementOutputMesgEvent;
        public event MesgEventHandler AntRxMesgEvent;
        public event MesgEventHandler AntTxMesgEvent;
        public event MesgEventHandler AccelCalMesgEvent;
        public event MesgEventHandler SsSpinCalDataMesgEvent;
        public event MesgEventHandler SsCalDataMesgEvent;
        public event MesgEventHandler SpindleEnterCalModeMesgEvent;
        /// <summary>
        /// Handlers attached to one of these events run only when that event itself is invoked;
        /// subscribing here does not register them on any other event.
        /// </summary>
        public event MesgEventHandler SpindleCalCmdMesgEvent;
    }
}
