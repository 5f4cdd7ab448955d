/*
 * Holds the string names of three app audio test events as compile-time constants.
 */
namespace Solbetor.Common
{
    public static class AppAudioBankAPI
    {
        public const string TestMusicEvent = "AppAudio.TestMusic";
        public const string TestEffectEvent = "AppAudio.TestEffect";
        public const string TestUiEvent = "AppAudio.TestUi";
    }
}
