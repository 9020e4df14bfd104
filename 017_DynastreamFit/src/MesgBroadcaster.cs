/*
 * Gives subscribers one public event per message kind on the broadcaster, each written as an
 * explicit add/remove accessor pair. The add accessor combines the caller's MesgEventHandler into
 * a private delegate field, and the remove accessor takes it back out. Each event touches only its
 * own field, so subscribing to one message kind never changes another kind's subscriber list.
 * These accessors only maintain the delegate lists; nothing in them raises an event, and the
 * events can be subscribed in any order.
 */
namespace Dynastream.Fit
{
    public partial class MesgBroadcaster
    {
        /// <summary>
        /// Like every add accessor below, this one uses delegate combination. Subscribing the same
        /// handler twice puts it in the list twice, so it runs twice per raise. Adding null leaves
        /// the list unchanged.
        /// </summary>
        public event MesgEventHandler WatchfaceSettingsMesgEvent
        {
            add { ak += value; }
            // Removal takes out only the last matching occurrence of the handler. Removing a
            // handler that was never added, or null, leaves ak as it was. Removing the final
            // handler sets ak back to null.
            remove { ak -= value; }
        }
        public event MesgEventHandler BikelightAutoSettingsMesgEvent
        {
            add { al += value; }
            remove { al -= value; }
        }
        public event MesgEventHandler BikelightButtonSettingsMesgEvent
        {
            add { am += value; }
            remove { am -= value; }
        }
        public event MesgEventHandler BikelightControllerAutoSettingsMesgEvent
        {
            add { an += value; }
            remove { an -= value; }
        }
        public event MesgEventHandler OhrSettingsMesgEvent
        {
            add { ao += value; }
            remove { ao -= value; }
        }
        public event MesgEventHandler GcQueueInfoMesgEvent
        {
            add { ap += value; }
            remove { ap -= value; }
        }
        public event MesgEventHandler BikeRadarSettingsMesgEvent
        {
            add { aq += value; }
            remove { aq -= value; }
        }
        public event MesgEventHandler TimeInZoneMesgEvent
        {
            add { ar += value; }
            remove { ar -= value; }
        }
        /// <summary>
        /// An event's add and remove accessors must name the same field. If they differed, handlers
        /// would be added to one list and never removed from it.
        /// </summary>
        public event MesgEventHandler VideoSettingsMesgEvent
        {
            add { at += value; }
            remove { at -= value; }
        }
        public event MesgEventHandler AlarmSettingsMesgEvent
        {
            add { au += value; }
            remove { au -= value; }
        }
        public event MesgEventHandler VectorSettingsMesgEvent
        {
            add { av += value; }
            remove { av -= value; }
        }
        public event MesgEventHandler NavAlertSettingsMesgEvent
        {
            add { aw += value; }
            remove { aw -= value; }
        }
        public event MesgEventHandler MusicPlayerSettingsMesgEvent
        {
            add { ax += value; }
            remove { ax -= value; }
        }
        public event MesgEventHandler VectorAirSettingsMesgEvent
        {
            add { ay += value; }
            remove { ay -= value; }
        }
        public event MesgEventHandler ZonesTargetMesgEvent
        {
            add { az += value; }
            remove { az -= value; }
        }
        /// <summary>
        /// The event-to-field pairing is set only by these accessors. When adding an event, pick a
        /// field that no other event uses, or the two events would share subscribers.
        /// </summary>
        public event MesgEventHandler SportMesgEvent
        {
            add { ba += value; }
            remove { ba -= value; }
        }
        public event MesgEventHandler HrZoneMesgEvent
        {
            add { bb += value; }
            remove { bb -= value; }
        }
        public event MesgEventHandler SpeedZoneMesgEvent
        {
            add { bc += value; }
            remove { bc -= value; }
        }
        public event MesgEventHandler CadenceZoneMesgEvent
        {
            add { bd += value; }
            remove { bd -= value; }
        }
        public event MesgEventHandler PowerZoneMesgEvent
        {
            add { be += value; }
            remove { be -= value; }
        }
        public event MesgEventHandler MetZoneMesgEvent
        {
            add { bf += value; }
            remove { bf -= value; }
        }
        public event MesgEventHandler DeltaZoneMesgEvent
        {
            add { bg += value; }
            remove { bg -= value; }
        }
        public event MesgEventHandler TrainingSettingsMesgEvent
        {
            add { bh += value; }
            remove { bh -= value; }
        }
        public event MesgEventHandler TrainingPagesMesgEvent
        {
            add { bi += value; }
            remove { bi -= value; }
        }
        public event MesgEventHandler TrainingDurationAlertMesgEvent
        {
            add { bj += value; }
            remove { bj -= value; }
        }
        public event MesgEventHandler TrainingIntervalAlertMesgEvent
        {
            add { bk += value; }
            remove { bk -= value; }
        }
        public event MesgEventHandler TrainingTargetAlertMesgEvent
        {
            add { bl += value; }
            remove { bl -= value; }
        }
        /// <summary>
        /// MapProfileMesgEvent and MapProfileExtendedMesgEvent keep separate lists in bm and bn. A
        /// handler on one is not reached through the other's field.
        /// </summary>
        public event MesgEventHandler MapProfileMesgEvent
        {
            add { bm += value; }
            remove { bm -= value; }
        }
        public event MesgEventHandler MapProfileExtendedMesgEvent
        {
            add { bn += value; }
            remove { bn -= value; }
        }
        public event MesgEventHandler RoutingProfileMesgEvent
        {
            add { bo += value; }
            remove { bo -= value; }
        }
        public event MesgEventHandler MetronomeSettingsMesgEvent
        {
            add { bp += value; }
            remove { bp -= value; }
        }
        /// <summary>
        /// The pattern is the same here: bq gains or loses exactly one occurrence of the handler
        /// per add or remove.
        /// </summary>
        public event MesgEventHandler ConnectIqDataFieldsMesgEvent
        {
            add { bq += value; }
            remove { bq -= value; }
        }
        public event MesgEventHandler BatterySaveModeSettingsMesgEvent
        {
            add { br += value; }
            remove { br -= value; }
        }
        public event MesgEventHandler AvtnSettingsMesgEvent
        {
            add { bs += value; }
            remove { bs -= value; }
        }
        public event MesgEventHandler DiveSettingsMesgEvent
        {
            add { bt += value; }
            remove { bt -= value; }
        }
        public event MesgEventHandler DiveAlarmMesgEvent
        {
            add { bu += value; }
            remove { bu -= value; }
        }
        public event MesgEventHandler DiveGasMesgEvent
        {
            add { bv += value; }
            remove { bv -= value; }
        }
        /// <summary>
        /// PowerCurveMesgEvent keeps its subscribers in bx and, like the events above, can be
        /// subscribed or unsubscribed independently of all the others.
        /// </summary>
        public event MesgEventHandler PowerCurveMesgEvent
        {
            add { bx += value; }
            remove { bx -= value; }
        }
    }
}
