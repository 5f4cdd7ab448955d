/*
 * Holds the default master, music, effect and UI volume levels in an asset made from the editor's
 * create menu.
 */
namespace Atomic.Game
{
    using UnityEngine;
    using Solbetor.Core;

    [CreateAssetMenu(fileName = "GameAudioConfig", menuName = "Game/New GameAudioConfig")]
    public class GameAudioConfig : TaltaLorScriptableObject
    {
        public float audioMasterVolume = 0.8f;
        public float audioMusicVolume = 0.8f;
        public float audioEffectVolume = 0.8f;
        public float audioUiVolume = 0.8f;
    }
}
