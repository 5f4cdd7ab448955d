/*
 * Event keys for the LetsPlay audio bank, given to AudioEventPlayer.PlayHandleByKey; each value is
 * the full event path inside the bank, so a key must match the bank's event name exactly.
 */
namespace Game.LetsPlay
{
    /// <summary>
    /// Используется для запуска событий из Bank
    /// </summary>
    public static class LetsPlayBankAPI
    {
        /// <summary>
        /// Gameplay music; LetsPlayAudioPlayer.StopMiniGame switches back to it.
        /// </summary>
        public const string MusicGamePlayEvent = "LetsPlay.Music_GamePlay";
        /// <summary>
        /// The strings are compared as they stand, so spelling in a key must match the bank
        /// exactly.
        /// </summary>
        public const string AlarmClockFireEvent = "LetsPlay.Alarm_Clock_Fire";
        public const string AlarmClockTickEvent = "LetsPlay.Alarm_Clock_Tick";
        public const string ChestOpeningEvent = "LetsPlay.Chest_Opening";
        public const string LigthSwitchEvent = "LetsPlay.Ligth_Switch";
        public const string SpaceBarClickEvent = "LetsPlay.SpaceBar_Click";
        public const string ChildHelloVoiceEvent = "LetsPlay.Child_Hello_Voice";
        public const string ChildNoVoiceEvent = "LetsPlay.Child_No_Voice";
        public const string CollectItemEvent = "LetsPlay.Collect_Item";
        public const string ChildLaughingEvent = "LetsPlay.Child_Laughing";
        public const string TimerTickEvent = "LetsPlay.Timer_Tick";
        public const string ChildLetsPlayVoiceEvent = "LetsPlay.Child_Lets_Play_Voice";
        public const string ChildLetsGoVoiceEvent = "LetsPlay.Child_Lets_Go_Voice";
        public const string ChildAgainVoiceEvent = "LetsPlay.Child_Again_Voice";
        public const string ChildLetsStartVoiceEvent = "LetsPlay.Child_Lets_Start_Voice";
        public const string ChildIDidItVoiceEvent = "LetsPlay.Child_I_Did_It_Voice";
        public const string ChildDigit1VoiceEvent = "LetsPlay.Child_Digit_1_Voice";
        public const string ChildDigit2VoiceEvent = "LetsPlay.Child_Digit_2_Voice";
        public const string ChildDigit3VoiceEvent = "LetsPlay.Child_Digit_3_Voice";
        public const string MusicMenuEvent = "LetsPlay.Music_Menu";
        /// <summary>
        /// Mini-game music; LetsPlayAudioPlayer.PlayMiniGame switches to it.
        /// </summary>
        public const string MusicMiniGameEvent = "LetsPlay.Music_MiniGame";
    }
}
