/*
 * Adds four clamped volume values to the audio entity and ties each to an exposed mixer parameter,
 * mapping the volume onto -80 to 0 decibels. Until Init runs, every change is queued with its
 * group and parameter, and Init replays the queue in order. After that, changes are written to the
 * mixer at once. Subscriptions are collected in one composite, so Dispose ends them all together.
 */
namespace Atomic.Game
{
    using Atomic.Elements;
    using Atomic.Entities;
    using Atomic.Ext;
    using Solbetor.Core;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Audio;

    [Serializable]
    public class GameAudioMixerGroupsInstaller : IGameAudioInit, IEntityInit<IGameAudio>, IEntityInit, IEntityBehaviour, IGameAudioDispose, IEntityDispose<IGameAudio>, IEntityDispose
    {
        [SerializeField] AudioMixerGroup _masterGroup;
        [SerializeField] AudioMixerGroup _musicGroup;
        [SerializeField] AudioMixerGroup _effectGroup;
        [SerializeField] AudioMixerGroup _uiGroup;

        /// <summary>
        /// Holds each change made before Init in arrival order; repeated changes to one channel are
        /// all kept and all replayed.
        /// </summary>
        readonly Queue<ChangeAudioMixerGroupStruct> _changeVolumeQueue = new Queue<ChangeAudioMixerGroupStruct>();

        DisposableComposite _disposableComposite = new DisposableComposite();
        /// <summary>
        /// False until Init; decides whether apply queues a change or writes it.
        /// </summary>
        bool _initialized;

        public void Install(IGameAudio entity)
        {
            entity.AddMasterVolume(new ReactiveFloatClamp01());
            entity.AddMusicVolume(new ReactiveFloatClamp01());
            entity.AddEffectVolume(new ReactiveFloatClamp01());
            entity.AddUiVolume(new ReactiveFloatClamp01());

            BindVolumeInstall(entity.GetMasterVolume(), _masterGroup, "MasterVolume");
            BindVolumeInstall(entity.GetMusicVolume(), _musicGroup, "MusicVolume");
            BindVolumeInstall(entity.GetEffectVolume(), _effectGroup, "EffectVolume");
            BindVolumeInstall(entity.GetUiVolume(), _uiGroup, "UiVolume");
            // Registered as a behaviour so the entity can call Init and Dispose on it.
            entity.AddBehaviour(this);
        }

        void BindVolumeInstall(IReactiveVariable<float> prop, AudioMixerGroup group, string param)
        {
            // The lambda captures its own group and parameter name, so all four channels share
            // this code.
            Action<float> apply = v =>
            {
                if (!_initialized)
                {
                    _changeVolumeQueue.Enqueue(new ChangeAudioMixerGroupStruct
                    {
                        Group = group,
                        Param = param,
                        Volume = v,
                    });
                    return;
                }

                // The helper maps the volume onto the -80 to 0 decibel range before the mixer sees
                // it.
                group.audioMixer.SetFloat(param, TaltaLorAudioHelper.NormalizedToAudioDecibel(v, -80, 0));
            };
            // The current value goes first, so Init leaves the mixer at it even when loading
            // changes nothing (a saved 0 on a channel that starts at 0).
            apply(prop.Value);
            // Every later change runs the same apply; the composite owns the subscription until
            // Dispose.
            prop.Subscribe(apply).AddTo(_disposableComposite);
        }

        public void Init(IGameAudio entity)
        {
            _initialized = true;
            // Draining in order leaves each parameter at the last value queued for it.
            while (_changeVolumeQueue.Count > 0)
            {
                var data = _changeVolumeQueue.Dequeue();
                data.Group.audioMixer.SetFloat(data.Param, TaltaLorAudioHelper.NormalizedToAudioDecibel(data.Volume, -80, 0));
            }
        }

        public void Dispose(IGameAudio entity)
        {
            _disposableComposite.Dispose();
        }

        /// <summary>
        /// One pending mixer write, keeping the raw volume, which is converted to decibels only
        /// when replayed.
        /// </summary>
        struct ChangeAudioMixerGroupStruct
        {
            public AudioMixerGroup Group;
            public string Param;
            public float Volume;
        }
    }
}
