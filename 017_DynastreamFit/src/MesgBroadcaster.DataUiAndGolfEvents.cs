/*
 * Exposes one public event for each message kind covered here, running from session state and
 * sensor data, through on-device questions and responses, golf rounds and shots, and stress and
 * training results, to batter and bat profiles. Every event has explicit add and remove accessors.
 * Each accessor only combines the caller's handler into, or takes it out of, its own member of
 * this partial class. These members run in letter order from ey to gj, one per event, for 38
 * events in all. Nothing in these accessors calls a handler or looks at a message.
 */
namespace Dynastream.Fit
{
    /// <summary>
    /// MesgBroadcaster class
    /// </summary>
    public partial class MesgBroadcaster
    {
        ///<summary>
        /// SessionStateMesg event.
        ///</summary>
        public event MesgEventHandler SessionStateMesgEvent
        {
            // Subscribing combines the handler into ey. Under delegate combination, a handler
            // added twice is in the invocation list twice and will run twice. Adding a null
            // handler leaves ey as it was.
            add { ey += value; }
            // Removal takes out only the last matching occurrence, so a handler added twice needs
            // two removals. Removing a handler that was never added changes nothing.
            remove { ey -= value; }
        }
        ///<summary>
        /// Spo2DataMesg event.
        ///</summary>
        public event MesgEventHandler Spo2DataMesgEvent
        {
            add { ez += value; }
            // A handler comes out only if it equals one that was added, meaning the same method on
            // the same target. A second lambda written elsewhere with the same body is a different
            // method, so it removes nothing.
            remove { ez -= value; }
        }
        ///<summary>
        /// MonitoringEnvironmentMesg event.
        ///</summary>
        public event MesgEventHandler MonitoringEnvironmentMesgEvent
        {
            // MonitoringEnvironmentMesgEvent writes only to fa, so its subscribers are kept apart
            // from the ones held in ey and ez.
            add { fa += value; }
            remove { fa -= value; }
        }
        ///<summary>
        /// SdmDataMesg event.
        ///</summary>
        public event MesgEventHandler SdmDataMesgEvent
        {
            add { fb += value; }
            remove { fb -= value; }
        }
        ///<summary>
        /// HrMesg event.
        ///</summary>
        public event MesgEventHandler HrMesgEvent
        {
            // This reaches only fc. A caller that wants both heart-rate message kinds must also
            // subscribe to HrmDataMesgEvent, whose handlers go to fd.
            add { fc += value; }
            remove { fc -= value; }
        }
        ///<summary>
        /// HrmDataMesg event.
        ///</summary>
        public event MesgEventHandler HrmDataMesgEvent
        {
            add { fd += value; }
            remove { fd -= value; }
        }
        ///<summary>
        /// BikeDataMesg event.
        ///</summary>
        public event MesgEventHandler BikeDataMesgEvent
        {
            // BikeDataMesgEvent and BikeRadarDataMesgEvent are separate events backed by fe and
            // ff, so subscribing to one does not deliver the other.
            add { fe += value; }
            remove { fe -= value; }
        }
        ///<summary>
        /// BikeRadarDataMesg event.
        ///</summary>
        public event MesgEventHandler BikeRadarDataMesgEvent
        {
            add { ff += value; }
            remove { ff -= value; }
        }
        ///<summary>
        /// UiQuestionMesg event.
        ///</summary>
        public event MesgEventHandler UiQuestionMesgEvent
        {
            // The seven UI events from here to UiResponseMesgEvent map in order onto fg through
            // fm, one member each, so no two UI events share a subscriber list.
            add { fg += value; }
            remove { fg -= value; }
        }
        ///<summary>
        /// UiBarGraphOptionMesg event.
        ///</summary>
        public event MesgEventHandler UiBarGraphOptionMesgEvent
        {
            add { fh += value; }
            remove { fh -= value; }
        }
        ///<summary>
        /// UiCommentMesg event.
        ///</summary>
        public event MesgEventHandler UiCommentMesgEvent
        {
            add { fi += value; }
            remove { fi -= value; }
        }
        ///<summary>
        /// UiResponseOptionMesg event.
        ///</summary>
        public event MesgEventHandler UiResponseOptionMesgEvent
        {
            add { fj += value; }
            remove { fj -= value; }
        }
        ///<summary>
        /// UiActiveQuestionMesg event.
        ///</summary>
        public event MesgEventHandler UiActiveQuestionMesgEvent
        {
            // The active-question and active-comment events use fk and fl, apart from fg and fi. A
            // handler for plain questions or comments therefore does not receive these.
            add { fk += value; }
            remove { fk -= value; }
        }
        ///<summary>
        /// UiActiveCommentMesg event.
        ///</summary>
        public event MesgEventHandler UiActiveCommentMesgEvent
        {
            add { fl += value; }
            remove { fl -= value; }
        }
        ///<summary>
        /// UiResponseMesg event.
        ///</summary>
        public event MesgEventHandler UiResponseMesgEvent
        {
            add { fm += value; }
            remove { fm -= value; }
        }
        ///<summary>
        /// PersonalRecordMesg event.
        ///</summary>
        public event MesgEventHandler PersonalRecordMesgEvent
        {
            add { fn += value; }
            remove { fn -= value; }
        }
        ///<summary>
        /// GlucoseTodAlertMesg event.
        ///</summary>
        public event MesgEventHandler GlucoseTodAlertMesgEvent
        {
            add { fo += value; }
            remove { fo -= value; }
        }
        ///<summary>
        /// SwingMetricsMesg event.
        ///</summary>
        public event MesgEventHandler SwingMetricsMesgEvent
        {
            // The nine golf events from SwingMetricsMesgEvent to ShotInfoMesgEvent map in order
            // onto fp through fx, one member per event.
            add { fp += value; }
            remove { fp -= value; }
        }
        ///<summary>
        /// SwingPathMesg event.
        ///</summary>
        public event MesgEventHandler SwingPathMesgEvent
        {
            add { fq += value; }
            remove { fq -= value; }
        }
        ///<summary>
        /// ClubInfoMesg event.
        ///</summary>
        public event MesgEventHandler ClubInfoMesgEvent
        {
            add { fr += value; }
            remove { fr -= value; }
        }
        ///<summary>
        /// RoundInfoMesg event.
        ///</summary>
        public event MesgEventHandler RoundInfoMesgEvent
        {
            // RoundInfoMesgEvent uses fs and RoundInfo2MesgEvent uses ft. A listener for both
            // kinds of round information must subscribe to each one.
            add { fs += value; }
            remove { fs -= value; }
        }
        ///<summary>
        /// RoundInfo2Mesg event.
        ///</summary>
        public event MesgEventHandler RoundInfo2MesgEvent
        {
            add { ft += value; }
            remove { ft -= value; }
        }
        ///<summary>
        /// RoundResultsMesg event.
        ///</summary>
        public event MesgEventHandler RoundResultsMesgEvent
        {
            add { fu += value; }
            remove { fu -= value; }
        }
        ///<summary>
        /// PlayerHoleStatsMesg event.
        ///</summary>
        public event MesgEventHandler PlayerHoleStatsMesgEvent
        {
            add { fv += value; }
            remove { fv -= value; }
        }
        ///<summary>
        /// CourseHoleInfoMesg event.
        ///</summary>
        public event MesgEventHandler CourseHoleInfoMesgEvent
        {
            add { fw += value; }
            remove { fw -= value; }
        }
        ///<summary>
        /// ShotInfoMesg event.
        ///</summary>
        public event MesgEventHandler ShotInfoMesgEvent
        {
            add { fx += value; }
            remove { fx -= value; }
        }
        ///<summary>
        /// CallbackDelayMesg event.
        ///</summary>
        public event MesgEventHandler CallbackDelayMesgEvent
        {
            add { fy += value; }
            remove { fy -= value; }
        }
        ///<summary>
        /// TrueUpMesg event.
        ///</summary>
        public event MesgEventHandler TrueUpMesgEvent
        {
            // After fz the members continue with ga for StressLevelMesgEvent, so the letter order
            // does not break here.
            add { fz += value; }
            remove { fz -= value; }
        }
        ///<summary>
        /// StressLevelMesg event.
        ///</summary>
        public event MesgEventHandler StressLevelMesgEvent
        {
            add { ga += value; }
            remove { ga -= value; }
        }
        ///<summary>
        /// ManualStressLevelMesg event.
        ///</summary>
        public event MesgEventHandler ManualStressLevelMesgEvent
        {
            // ManualStressLevelMesgEvent uses gb, separate from StressLevelMesgEvent in ga, so the
            // two stress events keep their own subscribers.
            add { gb += value; }
            remove { gb -= value; }
        }
        ///<summary>
        /// MaxMetDataMesg event.
        ///</summary>
        public event MesgEventHandler MaxMetDataMesgEvent
        {
            add { gc += value; }
            remove { gc -= value; }
        }
        ///<summary>
        /// RecoveryTimeMesg event.
        ///</summary>
        public event MesgEventHandler RecoveryTimeMesgEvent
        {
            add { gd += value; }
            remove { gd -= value; }
        }
        ///<summary>
        /// TrainingHistoryResultsMesg event.
        ///</summary>
        public event MesgEventHandler TrainingHistoryResultsMesgEvent
        {
            // The two training result events use ge and gf, so a handler added to one of them does
            // not hear the other.
            add { ge += value; }
            remove { ge -= value; }
        }
        ///<summary>
        /// TrainingBalanceResultsMesg event.
        ///</summary>
        public event MesgEventHandler TrainingBalanceResultsMesgEvent
        {
            add { gf += value; }
            remove { gf -= value; }
        }
        ///<summary>
        /// MetricsInfoMesg event.
        ///</summary>
        public event MesgEventHandler MetricsInfoMesgEvent
        {
            add { gg += value; }
            remove { gg -= value; }
        }
        ///<summary>
        /// RosterHeaderMesg event.
        ///</summary>
        public event MesgEventHandler RosterHeaderMesgEvent
        {
            add { gh += value; }
            remove { gh -= value; }
        }
        ///<summary>
        /// BatterProfileMesg event.
        ///</summary>
        public event MesgEventHandler BatterProfileMesgEvent
        {
            // BatterProfileMesgEvent and BatProfileMesgEvent use gi and gj, so each has its own
            // list even though their names nearly match.
            add { gi += value; }
            remove { gi -= value; }
        }
        ///<summary>
        /// BatProfileMesg event.
        ///</summary>
        public event MesgEventHandler BatProfileMesgEvent
        {
            add { gj += value; }
            // To unsubscribe, pass the same delegate instance that was added, as with every remove
            // accessor here. gj is the last member in this run.
            remove { gj -= value; }
        }
    }
}
