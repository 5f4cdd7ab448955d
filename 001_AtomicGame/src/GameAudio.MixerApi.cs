using System.Runtime;
using System.Runtime.CompilerServices;
using Atomic.Elements;
using Unity.Burst.LowLevel;

#if   UNITY_EDITOR
using Solbetor.Entities.Editors;
using Solbetor.Attributes.Editors;
using Solbetor.Attributes;
using Atomic.Entities;
#else
using Atomic.Entities;
using Atomic.Attributes;
#endif




namespace Atomic.Game 
{
    public static class GameAudioSaveLoadUseCase {
        public const string AudioMasterVolume = "AudioMasterVolume";
        public const string AudioMusicVolume = "AudioMusicVolume";
        public const string AudioEffectVolume = "AudioEffectVolume";
        public const string AudioUiVolume     = "AudioUiVolume";
    }
}
