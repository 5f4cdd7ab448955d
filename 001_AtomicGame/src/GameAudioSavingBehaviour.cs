/*
 * Stores each of an audio entity's four volume values whenever it changes. When the entity
 * initializes, it subscribes a write under a fixed key to each volume. All four subscriptions are
 * collected in one DisposableComposite, which Dispose releases together.
 */
using System;
using Atomic.Elements;
using Atomic.Entities;
using Solbetor.Core;

namespace Atomic.Game
{
    public sealed class GameAudioSavingBehaviour : IGameAudioInit, IGameAudioDispose
    {
        private readonly IValue<bool> _autoSave;
        /// <summary>
        /// Owns every subscription made in Init.
        /// </summary>
        private readonly DisposableComposite _disposableComposite = new DisposableComposite();

        public GameAudioSavingBehaviour(IValue<bool> autoSave)
        {
            _autoSave = autoSave;
        }

        public void Init(IGameAudio entity)
        {
            // The flag is read only once, here. Changing it after Init neither adds nor removes
            // subscriptions.
            if (!_autoSave.Value)
            {
                return;
            }
            
            GameAudioAPI.GetMasterVolume(entity)
                .Subscribe(v => TaltaLorPlayerPrefsHelper.SetParameter("AudioMasterVolume", v))
                .AddTo(_disposableComposite);
            
            GameAudioAPI.GetMusicVolume(entity)
                .Subscribe(v => TaltaLorPlayerPrefsHelper.SetParameter("AudioMusicVolume", v))
                .AddTo(_disposableComposite);
            
            GameAudioAPI.GetEffectVolume(entity)
                .Subscribe(v => TaltaLorPlayerPrefsHelper.SetParameter("AudioEffectVolume", v))
                .AddTo(_disposableComposite);
            
            GameAudioAPI.GetUiVolume(entity)
                .Subscribe(v => TaltaLorPlayerPrefsHelper.SetParameter("AudioUiVolume", v))
                .AddTo(_disposableComposite);
        }

        public void Dispose(IGameAudio entity)
        {
            _disposableComposite.Dispose();
        }
    }
}
