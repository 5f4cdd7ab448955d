/*
 * Connects an audio entity's four volume channels (master, music, effect and UI) to stored values
 * through TaltaLorPlayerPrefsHelper, and creates three test audio events. Install must run first.
 * It stores the entity in _gameAudio, which every other method reads. It loads the stored volumes
 * at once and registers AudioSave and AudioLoad as the entity's save and load actions. The event
 * handles are created when the entity initializes and disposed in reverse order when it disposes.
 * Saving on each change is handed to a GameAudioSavingBehaviour that receives the autoSave flag.
 */
using AudioEngine;
using Atomic.Elements;
using Atomic.Entities;
namespace Atomic.Game
{
    using System;
    using Solbetor.Core;
    using UnityEngine;

    [Serializable]
    public sealed class GameAudioSaveLoadInstaller
    {
        /// <summary>
        /// Passed to GameAudioSavingBehaviour. When it is false, the shown code writes volumes only
        /// through AudioSave.
        /// </summary>
        [SerializeField]
        private Const<bool> autoSave = true;

        /// <summary>
        /// These three handles are assigned in the WhenInit callback, so they hold default values
        /// until the audio entity initializes.
        /// </summary>
        private AudioEventHandle _testMusicEventHandle;
        private AudioEventHandle _testEffectEventHandle;
        private AudioEventHandle _testUiEventHandle;
        private IGameAudio _gameAudio;

        public void Install(IGameAudio gameAudio)
        {
            // This must be set before AudioLoad runs, because AudioLoad reads all four volumes
            // through this field.
            _gameAudio = gameAudio;
            
            // Loading happens before the saving behaviour is added, so these assignments happen
            // before any autosave subscription exists.
            AudioLoad();
            
            // Wrapping the methods in InlineAction lets whoever triggers the entity's save or load
            // call back into this instance.
            GameAudioAPI.AddAudioSaveAction(gameAudio, new InlineAction(AudioSave));
            GameAudioAPI.AddAudioLoadAction(gameAudio, new InlineAction(AudioLoad));
            
            gameAudio.WhenInit(() =>
            {
                _testMusicEventHandle = GameAudioAPI.GetAudioSystem(gameAudio).CreateEvent("AppAudio.TestMusic");
                _testEffectEventHandle = GameAudioAPI.GetAudioSystem(gameAudio).CreateEvent("AppAudio.TestEffect");
                _testUiEventHandle = GameAudioAPI.GetAudioSystem(gameAudio).CreateEvent("AppAudio.TestUi");
            });
            
            gameAudio.WhenDispose(() =>
            {
                // The handles are disposed in the reverse of their creation order.
                _testUiEventHandle.Dispose();
                _testEffectEventHandle.Dispose();
                _testMusicEventHandle.Dispose();
            });
            
            gameAudio.AddBehaviour(new GameAudioSavingBehaviour(autoSave));
        }

        private void TestMusicPlayToggle()
        {
            // A playing event is stopped and a stopped one is started. The effect and UI toggles
            // repeat this pattern.
            if (_testMusicEventHandle.IsPlaying)
            {
                _testMusicEventHandle.Stop();
                return;
            }

            _testMusicEventHandle.Play();
        }
        
        private void TestEffectPlayToggle()
        {
            if (_testEffectEventHandle.IsPlaying)
            {
                _testEffectEventHandle.Stop();
                return;
            }

            _testEffectEventHandle.Play();
        }
        
        private void TestUiPlayToggle()
        {
            if (_testUiEventHandle.IsPlaying)
            {
                _testUiEventHandle.Stop();
                return;
            }

            _testUiEventHandle.Play();
        }

        private void AudioLoad()
        {
            // Each channel reads its own key and passes the matching audio config field as the
            // second argument. These keys are the same ones AudioSave and GameAudioSavingBehaviour
            // write.
            GameAudioAPI.GetMasterVolume(_gameAudio).Value = TaltaLorPlayerPrefsHelper.GetParameter("AudioMasterVolume", GameAudioAPI.GetAudioConfig(_gameAudio).audioMasterVolume);
            GameAudioAPI.GetMusicVolume(_gameAudio).Value = TaltaLorPlayerPrefsHelper.GetParameter("AudioMusicVolume", GameAudioAPI.GetAudioConfig(_gameAudio).audioMusicVolume);
            GameAudioAPI.GetEffectVolume(_gameAudio).Value = TaltaLorPlayerPrefsHelper.GetParameter("AudioEffectVolume", GameAudioAPI.GetAudioConfig(_gameAudio).audioEffectVolume);
            GameAudioAPI.GetUiVolume(_gameAudio).Value = TaltaLorPlayerPrefsHelper.GetParameter("AudioUiVolume", GameAudioAPI.GetAudioConfig(_gameAudio).audioUiVolume);
            
            Debug.Log($"AudioLoad: Master={GameAudioAPI.GetMasterVolume(_gameAudio).Value},Music={GameAudioAPI.GetMusicVolume(_gameAudio).Value},Effect={GameAudioAPI.GetEffectVolume(_gameAudio).Value},Ui={GameAudioAPI.GetUiVolume(_gameAudio).Value}");
        }
        
        private void AudioSave()
        {
            // Writes each channel's current value under the same four keys that AudioLoad reads.
            TaltaLorPlayerPrefsHelper.SetParameter("AudioMasterVolume", GameAudioAPI.GetMasterVolume(_gameAudio).Value);
            TaltaLorPlayerPrefsHelper.SetParameter("AudioMusicVolume", GameAudioAPI.GetMusicVolume(_gameAudio).Value);
            TaltaLorPlayerPrefsHelper.SetParameter("AudioEffectVolume", GameAudioAPI.GetEffectVolume(_gameAudio).Value);
            TaltaLorPlayerPrefsHelper.SetParameter("AudioUiVolume", GameAudioAPI.GetUiVolume(_gameAudio).Value);
            
            Debug.Log($"AudioSave: Master={GameAudioAPI.GetMasterVolume(_gameAudio).Value},Music={GameAudioAPI.GetMusicVolume(_gameAudio).Value},Effect={GameAudioAPI.GetEffectVolume(_gameAudio).Value},Ui={GameAudioAPI.GetUiVolume(_gameAudio).Value}");
        }
        
        /// <summary>
        /// Each setter assigns one volume value. A subscriber on that value, such as the autosave
        /// in GameAudioSavingBehaviour, can then react to it.
        /// </summary>
        private void SetMasterVolume(float value)
        {
            GameAudioAPI.GetMasterVolume(_gameAudio).Value = value;
            Debug.Log($"SetMaster={GameAudioAPI.GetMasterVolume(_gameAudio).Value}");
        }
        
        private void SetMusicVolume(float value)
        {
            GameAudioAPI.GetMusicVolume(_gameAudio).Value = value;
            Debug.Log($"SetMusic={GameAudioAPI.GetMusicVolume(_gameAudio).Value}");
        }
        
        private void SetEffectVolume(float value)
        {
            GameAudioAPI.GetEffectVolume(_gameAudio).Value = value;
            Debug.Log($"SetEffect={GameAudioAPI.GetEffectVolume(_gameAudio).Value}");
        }
        
        private void SetUiVolume(float value)
        {
            GameAudioAPI.GetUiVolume(_gameAudio).Value = value;
            Debug.Log($"SetUi={GameAudioAPI.GetUiVolume(_gameAudio).Value}");
        }
    }
}
