/*
 * Routes each message to at most one handler, chosen by its global number, and passes definition
 * records on unchanged. OnMesg switches on Mesg.Num and invokes either a public event or one of
 * the private handler fields. It passes either the incoming Mesg object itself or a new
 * message-class object built from it. OnMesgDefinition relays definition events with no routing.
 * Both methods match the handler delegates declared beside Mesg, so they can be attached to
 * another object's events, and they hold no state between calls except the subscriber lists.
 */
namespace Dynastream.Fit
{
    /// <summary>
    /// Hands each message the decoder reads to the event of its kind, as an instance of its
    /// message class where the profile has one. A kind whose message number no profile file
    /// gives has no case below and is not raised.
    /// </summary>
    public partial class MesgBroadcaster
    {
        // The members the events' add and remove accessors name.
        private MesgEventHandler ak, al, am, an, ao, ap, aq, ar, at, au, av, aw, ax, ay, az, ba, bb, bc, bd, be, bf, bg;
        private MesgEventHandler bh, bi, bj, bk, bl, bm, bn, bo, bp, bq, br, bs, bt, bu, bv, bx, ey, ez, fa, fb, fc, fd;
        private MesgEventHandler fe, ff, fg, fh, fi, fj, fk, fl, fm, fn, fo, fp, fq, fr, fs, ft, fu, fv, fw, fx, fy, fz;
        private MesgEventHandler ga, gb, gc, gd, ge, gf, gg, gh, gi, gj, hw, hx, hy, hz, ia, ib, ic, id, ie, ig, ih, ii;
        private MesgEventHandler ij, ik, il, im, io, ip, iq, ir, it, iu, iv, iw, ix, iy, iz, ja, jb, jc, jd, je, jf, jg;
        /// <summary>
        /// Each of these is null until a handler is combined into it; OnMesg reads each one with ?.
        /// so a null field raises nothing and throws nothing.
        /// </summary>
        private MesgEventHandler jh, ji, jj;

        /// <summary>
        /// These are field-like events: outside the class only += and -= are allowed, while OnMesg
        /// reads and invokes the backing delegate directly. A handler added twice is called twice
        /// for each message.
        /// </summary>
        public event MesgEventHandler FileIdMesgEvent;
        public event MesgEventHandler CapabilitiesMesgEvent;
        public event MesgEventHandler HrmProfileMesgEvent;
        public event MesgEventHandler SoftwareMesgEvent;
        public event MesgEventHandler FileCapabilitiesMesgEvent;
        public event MesgEventHandler MesgCapabilitiesMesgEvent;
        public event MesgEventHandler FieldCapabilitiesMesgEvent;
        public event MesgEventHandler FileCreatorMesgEvent;
        public event MesgEventHandler DeviceInfoMesgEvent;
        public event MesgEventHandler MenuGroupMesgEvent;
        public event MesgEventHandler MenuItemMesgEvent;
        /// <summary>
        /// Unlike the message events, this one carries a MesgDefinition and is raised only from
        /// OnMesgDefinition, never from the switch below.
        /// </summary>
        public event MesgDefinitionEventHandler MesgDefinitionEvent;

        /// <summary>
        /// Has the MesgDefinitionEventHandler signature, so it can be added as a handler wherever
        /// definition events are raised.
        /// </summary>
        public void OnMesgDefinition(object sender, MesgDefinitionEventArgs e)
        {
            // Keeps the incoming sender and the same args object, so subscribers see whoever
            // raised the original event; OnMesg instead names the broadcaster as sender.
            MesgDefinitionEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Has the MesgEventHandler signature. Only e.mesg is read and the original sender is
        /// dropped; a null e or a null e.mesg throws NullReferenceException at the switch, before
        /// any handler runs.
        /// </summary>
        public void OnMesg(object sender, MesgEventArgs e)
        {
            // Mesg.Num is a ushort, so any value from 0 to 65535 may arrive. A number with no case
            // matches nothing, and because there is no default branch the message is dropped
            // without an error. Exactly one case runs per call.
            switch (e.mesg.Num)
            {
                // Cases that pass e.mesg give subscribers the very Mesg object the caller passed
                // in, so a handler that changes its fields changes it for the caller and for every
                // later handler too. For example, number 7 puts e.mesg into new args and invokes
                // az.
                case 7: az?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 8: bb?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 9: be?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 10: bf?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                // The message-class object is built inside the argument list, and ?. skips
                // evaluating the arguments when the delegate is null, so the wrapper is built only
                // when a handler is attached. With several handlers attached, one args object and
                // one wrapper are shared among them, in subscription order.
                case 11: bg?.Invoke(this, new MesgEventArgs(new DeltaZoneMesg(e.mesg))); break;
                case 14: bi?.Invoke(this, new MesgEventArgs(new TrainingPagesMesg(e.mesg))); break;
                case 16: bj?.Invoke(this, new MesgEventArgs(new TrainingDurationAlertMesg(e.mesg))); break;
                // Every call passes this as sender, so a handler cannot tell from the sender which
                // source produced the message.
                case 23: DeviceInfoMesgEvent?.Invoke(this, new MesgEventArgs(new DeviceInfoMesg(e.mesg))); break;
                case 36: SdmFieldDataMesgEvent?.Invoke(this, new MesgEventArgs(new SdmFieldDataMesg(e.mesg))); break;
                case 40: DsiConfigMesgEvent?.Invoke(this, new MesgEventArgs(new DsiConfigMesg(e.mesg))); break;
                case 42: DebugEventMesgEvent?.Invoke(this, new MesgEventArgs(new DebugEventMesg(e.mesg))); break;
                case 45: StrideMesgEvent?.Invoke(this, new MesgEventArgs(new StrideMesg(e.mesg))); break;
                case 50: fe?.Invoke(this, new MesgEventArgs(new BikeDataMesg(e.mesg))); break;
                case 53: bc?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 57: ip?.Invoke(this, new MesgEventArgs(new ActivityDataMesg(e.mesg))); break;
                case 60: ey?.Invoke(this, new MesgEventArgs(new SessionStateMesg(e.mesg))); break;
                case 61: UiMesgEvent?.Invoke(this, new MesgEventArgs(new UiMesg(e.mesg))); break;
                case 66: fg?.Invoke(this, new MesgEventArgs(new UiQuestionMesg(e.mesg))); break;
                case 67: fj?.Invoke(this, new MesgEventArgs(new UiResponseOptionMesg(e.mesg))); break;
                case 68: fk?.Invoke(this, new MesgEventArgs(new UiActiveQuestionMesg(e.mesg))); break;
                case 69: fm?.Invoke(this, new MesgEventArgs(new UiResponseMesg(e.mesg))); break;
                case 73: DebugAntfsHostMesgEvent?.Invoke(this, new MesgEventArgs(new DebugAntfsHostMesg(e.mesg))); break;
                case 74: bk?.Invoke(this, new MesgEventArgs(new TrainingIntervalAlertMesg(e.mesg))); break;
                case 75: fi?.Invoke(this, new MesgEventArgs(new UiCommentMesg(e.mesg))); break;
                case 76: fl?.Invoke(this, new MesgEventArgs(new UiActiveCommentMesg(e.mesg))); break;
                case 77: fh?.Invoke(this, new MesgEventArgs(new UiBarGraphOptionMesg(e.mesg))); break;
                // Cases that pass the raw Mesg and cases that build a wrapper are mixed, so what
                // type of object a handler receives has to be read case by case.
                case 80: AntRxMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 81: AntTxMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 82: AntChannelIdMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 85: AccelCalMesgEvent?.Invoke(this, new MesgEventArgs(new AccelCalMesg(e.mesg))); break;
                case 86: SsSpinCalDataMesgEvent?.Invoke(this, new MesgEventArgs(new SsSpinCalDataMesg(e.mesg))); break;
                case 88: SsCalDataMesgEvent?.Invoke(this, new MesgEventArgs(new SsCalDataMesg(e.mesg))); break;
                case 89: io?.Invoke(this, new MesgEventArgs(new SwimDebugEventMesg(e.mesg))); break;
                case 102: hz?.Invoke(this, new MesgEventArgs(new VectorFieldDataMesg(e.mesg))); break;
                case 107: ib?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 108: ic?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 110: id?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 111: ie?.Invoke(this, new MesgEventArgs(new VectorCommandMesg(e.mesg))); break;
                case 112: ig?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 114: fn?.Invoke(this, new MesgEventArgs(new PersonalRecordMesg(e.mesg))); break;
                case 115: ih?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 116: ii?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 117: ij?.Invoke(this, new MesgEventArgs(new AccelTempCalTempMesg(e.mesg))); break;
                case 118: ik?.Invoke(this, new MesgEventArgs(new AccelTempCalMesg(e.mesg))); break;
                case 119: il?.Invoke(this, new MesgEventArgs(new TempCalErrorMesg(e.mesg))); break;
                case 120: im?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 130: fo?.Invoke(this, new MesgEventArgs(new GlucoseTodAlertMesg(e.mesg))); break;
                case 131: bd?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 132: fc?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 133: it?.Invoke(this, new MesgEventArgs(new CsvDataMesg(e.mesg))); break;
                case 134: ir?.Invoke(this, new MesgEventArgs(new CsvInfoMesg(e.mesg))); break;
                case 135: iv?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 136: iw?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 145: MemoGlobMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 146: ix?.Invoke(this, new MesgEventArgs(new VectorResearchLogMesg(e.mesg))); break;
                case 153: iy?.Invoke(this, new MesgEventArgs(new VectorCadenceTruthMesg(e.mesg))); break;
                case 163: iz?.Invoke(this, new MesgEventArgs(new VectorRiderPositionTruthMesg(e.mesg))); break;
                case 171: fp?.Invoke(this, new MesgEventArgs(new SwingMetricsMesg(e.mesg))); break;
                case 172: fq?.Invoke(this, new MesgEventArgs(new SwingPathMesg(e.mesg))); break;
                case 173: fr?.Invoke(this, new MesgEventArgs(new ClubInfoMesg(e.mesg))); break;
                case 179: al?.Invoke(this, new MesgEventArgs(new BikelightAutoSettingsMesg(e.mesg))); break;
                case 180: am?.Invoke(this, new MesgEventArgs(new BikelightButtonSettingsMesg(e.mesg))); break;
                case 181: an?.Invoke(this, new MesgEventArgs(new BikelightControllerAutoSettingsMesg(e.mesg))); break;
                case 188: ao?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 190: fs?.Invoke(this, new MesgEventArgs(new RoundInfoMesg(e.mesg))); break;
                case 191: fu?.Invoke(this, new MesgEventArgs(new RoundResultsMesg(e.mesg))); break;
                case 192: fv?.Invoke(this, new MesgEventArgs(new PlayerHoleStatsMesg(e.mesg))); break;
                case 193: fw?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 194: fx?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 196: ap?.Invoke(this, new MesgEventArgs(new GcQueueInfoMesg(e.mesg))); break;
                case 197: fy?.Invoke(this, new MesgEventArgs(new CallbackDelayMesg(e.mesg))); break;
                case 198: fz?.Invoke(this, new MesgEventArgs(new TrueUpMesg(e.mesg))); break;
                case 199: jb?.Invoke(this, new MesgEventArgs(new WhrmActivityLevelMesg(e.mesg))); break;
                case 200: jc?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 201: jd?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 202: je?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 203: aq?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 204: WhrmEventMesgEvent?.Invoke(this, new MesgEventArgs(new WhrmEventMesg(e.mesg))); break;
                case 205: jf?.Invoke(this, new MesgEventArgs(new WhrmAntDeviceDataMesg(e.mesg))); break;
                // Matching does not depend on the order of the case labels; they are sorted by
                // value here only for reading.
                case 214: ff?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 218: at?.Invoke(this, new MesgEventArgs(new VideoSettingsMesg(e.mesg))); break;
                case 222: au?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 227: ga?.Invoke(this, new MesgEventArgs(new StressLevelMesg(e.mesg))); break;
                case 228: gb?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 229: gc?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 230: av?.Invoke(this, new MesgEventArgs(new VectorSettingsMesg(e.mesg))); break;
                case 231: aw?.Invoke(this, new MesgEventArgs(new NavAlertSettingsMesg(e.mesg))); break;
                case 232: ge?.Invoke(this, new MesgEventArgs(new TrainingHistoryResultsMesg(e.mesg))); break;
                case 233: jg?.Invoke(this, new MesgEventArgs(new WhrDiagMesg(e.mesg))); break;
                case 234: gh?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 236: gj?.Invoke(this, new MesgEventArgs(new BatProfileMesg(e.mesg))); break;
                case 237: BatSwingMetricsMesgEvent?.Invoke(this, new MesgEventArgs(new BatSwingMetricsMesg(e.mesg))); break;
                case 238: BatSwingPathMesgEvent?.Invoke(this, new MesgEventArgs(new BatSwingPathMesg(e.mesg))); break;
                case 240: bs?.Invoke(this, new MesgEventArgs(new AvtnSettingsMesg(e.mesg))); break;
                case 241: gg?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 242: ax?.Invoke(this, new MesgEventArgs(new MusicPlayerSettingsMesg(e.mesg))); break;
                case 258: bt?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 259: bv?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 262: bu?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 265: AutomotiveDataMesgEvent?.Invoke(this, new MesgEventArgs(new AutomotiveDataMesg(e.mesg))); break;
                case 269: ez?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 273: NeuralNetworkInfoMesgEvent?.Invoke(this, new MesgEventArgs(new NeuralNetworkInfoMesg(e.mesg))); break;
                case 274: NeuralNetworkDataMesgEvent?.Invoke(this, new MesgEventArgs(new NeuralNetworkDataMesg(e.mesg))); break;
                case 275: SleepLevelMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                // The EndOfFileMesg wrapper is built only if EndOfFileMesgEvent has subscribers.
                // Nothing here treats this number as ending the stream: it is dispatched like any
                // other.
                case 276: EndOfFileMesgEvent?.Invoke(this, new MesgEventArgs(new EndOfFileMesg(e.mesg))); break;
                case 277: ay?.Invoke(this, new MesgEventArgs(new VectorAirSettingsMesg(e.mesg))); break;
                case 284: gd?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 286: ft?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 294: gf?.Invoke(this, new MesgEventArgs(new TrainingBalanceResultsMesg(e.mesg))); break;
                // The Hsa cases all pass the raw Mesg, so their handlers work with field numbers
                // through Mesg methods such as GetFieldValue rather than with a message class.
                case 302: HsaAccelerometerDataMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 304: HsaStepDataMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 305: HsaSpo2DataMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 306: HsaStressDataMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 307: HsaRespirationDataMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case 308: HsaHeartRateDataMesgEvent?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                // The cases from here on use MesgNum constants instead of literals. C# requires
                // every case label to be a distinct constant, so a literal equal to a constant's
                // value fails to compile; for example, MesgNum.Sport is 12, so adding a case 12
                // above would be rejected.
                case MesgNum.WatchfaceSettings: ak?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case MesgNum.TimeInZone: ar?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case MesgNum.Sport: ba?.Invoke(this, new MesgEventArgs(new SportMesg(e.mesg))); break;
                case MesgNum.TrainingSettings: bh?.Invoke(this, new MesgEventArgs(new TrainingSettingsMesg(e.mesg))); break;
                case MesgNum.RoutingProfile: bo?.Invoke(this, new MesgEventArgs(new RoutingProfileMesg(e.mesg))); break;
                case MesgNum.DebugTagValue: iq?.Invoke(this, new MesgEventArgs(new DebugTagValueMesg(e.mesg))); break;
                case MesgNum.SaveOffsets: iu?.Invoke(this, new MesgEventArgs(new SaveOffsetsMesg(e.mesg))); break;
                // FieldDescription (206) and DeveloperDataId (207) pass the raw Mesg, like the
                // numeric cases that build no wrapper.
                case MesgNum.FieldDescription: jh?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                case MesgNum.DeveloperDataId: ji?.Invoke(this, new MesgEventArgs(e.mesg)); break;
                // Debug, DebugState, DebugSampleInfo and DebugSample take the numbers 0xFF07
                // through 0xFF0A from MesgNum, which lie within the range Num can hold.
                case MesgNum.Debug: DebugMesgEvent?.Invoke(this, new MesgEventArgs(new DebugMesg(e.mesg))); break;
                case MesgNum.DebugState: DebugStateMesgEvent?.Invoke(this, new MesgEventArgs(new DebugStateMesg(e.mesg))); break;
                case MesgNum.DebugSampleInfo: DebugSampleInfoMesgEvent?.Invoke(this, new MesgEventArgs(new DebugSampleInfoMesg(e.mesg))); break;
                case MesgNum.DebugSample: DebugSampleMesgEvent?.Invoke(this, new MesgEventArgs(new DebugSampleMesg(e.mesg))); break;
                // FileId (0) through MenuItem are raised on the public events declared in this
                // file, each with its message class.
                case MesgNum.FileId: FileIdMesgEvent?.Invoke(this, new MesgEventArgs(new FileIdMesg(e.mesg))); break;
                case MesgNum.Capabilities: CapabilitiesMesgEvent?.Invoke(this, new MesgEventArgs(new CapabilitiesMesg(e.mesg))); break;
                case MesgNum.HrmProfile: HrmProfileMesgEvent?.Invoke(this, new MesgEventArgs(new HrmProfileMesg(e.mesg))); break;
                case MesgNum.Software: SoftwareMesgEvent?.Invoke(this, new MesgEventArgs(new SoftwareMesg(e.mesg))); break;
                case MesgNum.FileCapabilities: FileCapabilitiesMesgEvent?.Invoke(this, new MesgEventArgs(new FileCapabilitiesMesg(e.mesg))); break;
                case MesgNum.MesgCapabilities: MesgCapabilitiesMesgEvent?.Invoke(this, new MesgEventArgs(new MesgCapabilitiesMesg(e.mesg))); break;
                case MesgNum.FieldCapabilities: FieldCapabilitiesMesgEvent?.Invoke(this, new MesgEventArgs(new FieldCapabilitiesMesg(e.mesg))); break;
                case MesgNum.FileCreator: FileCreatorMesgEvent?.Invoke(this, new MesgEventArgs(new FileCreatorMesg(e.mesg))); break;
                // MenuGroup and MenuItem are 0xFF00 and 0xFF01, that is 65280 and 65281.
                case MesgNum.MenuGroup: MenuGroupMesgEvent?.Invoke(this, new MesgEventArgs(new MenuGroupMesg(e.mesg))); break;
                // Handlers run synchronously on the caller's thread. If one throws, the exception
                // leaves OnMesg, and handlers later on the same delegate are not called for that
                // message.
                case MesgNum.MenuItem: MenuItemMesgEvent?.Invoke(this, new MesgEventArgs(new MenuItemMesg(e.mesg))); break;
            }
        }
    }
}
