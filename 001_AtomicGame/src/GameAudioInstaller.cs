/*
 * Fills an audio entity with the config asset and audio system, then runs the mixer-group
 * installer and the save-load installer, in that order.
 */
namespace Atomic.Game
{
    using Atomic.Entities;
    using AudioEngine;
    using UnityEngine;

    public sealed class GameAudioInstaller : SceneEntityInstaller<IGameAudio>
    {
        [SerializeField] GameAudioConfig _audioConfig;
        [SerializeField] AudioSystem _audioSystem;
        [SerializeField] GameAudioMixerGroupsInstaller _mixerGroupsInstaller;
        [SerializeField] GameAudioSaveLoadInstaller _saveLoadInstaller;

        public override void Install(IGameAudio entity)
        {
            entity.AddAudioConfig(_audioConfig);
            entity.AddAudioSystem(_audioSystem);

            // This adds the four channel volume values to the entity and registers the mixer
            // installer as one of its behaviours.
            _mixerGroupsInstaller.Install(entity);
            _saveLoadInstaller.Install(entity);
        }
    }
}
