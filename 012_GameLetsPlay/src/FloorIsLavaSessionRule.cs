/*
 * Runs a floor-is-lava mini game as a play-session rule. Starting binds the session context and
 * player set, turns the renderers of every Lava surface to the lava material, enables and counts
 * the active collect zones, and shows the localized title and task. Each Playing call advances the
 * timer, then sends any player stably grounded on a Lava surface back to their start point,
 * counting a lava hit and setting the session state to Respawn. The session may finish once
 * collected items reach the zone count. Completed and Canceled report a FloorIsLavaResult, then
 * ClearSession puts materials, layers and outlines back and removes every subscription; _entity
 * and _playersInSession are only set between Starting and Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atomic.Elements;
using AtomicEntities.GameEntity.Core;
using AtomicEntities.GameEntity.Elements;
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Engine;
using Solbetor.QuickOutline;

namespace Game.LetsPlay
{
    /// <summary>
    /// Snapshot handed to the complete and cancel views; Time is the sum of the deltaTime values
    /// given to Playing.
    /// </summary>
    public readonly struct FloorIsLavaResult
    {
        public readonly int CollectItems;
        public readonly int CollectItemsTotal;
        public readonly int LavaHits;
        public readonly float Time;

        public FloorIsLavaResult(int collectItems, int collectItemsTotal, int lavaHits, float time)
        {
            CollectItems = collectItems;
            CollectItemsTotal = collectItemsTotal;
            LavaHits = lavaHits;
            Time = time;
        }
    }

    public sealed class FloorIsLavaSessionRule : IPlaySessionRule
    {
        private readonly FloorIsLavaSessionRuleConfig _config;
        private readonly ITaltaLorLocalization _localization;
        private IPlaySessionContext _entity;
        /// <summary>
        /// Taken from the context in Starting and nulled in Dispose; interactions and finish checks
        /// from entities outside it are ignored.
        /// </summary>
        private HashSet<IGameEntity> _playersInSession;
        private int _lavaHits;
        /// <summary>
        /// Counts interaction events from session players and is compared against _countZones; it
        /// is not tracked per zone.
        /// </summary>
        private int _collectItems;
        /// <summary>
        /// Fixed when zones are found in Starting; a score shown as 3/5 takes 3 from _collectItems
        /// and 5 from here.
        /// </summary>
        private int _countZones;

        private float _elapsedTime;

        private readonly List<ICollectZone> _collectZones = new();

        public FloorIsLavaSessionRule(FloorIsLavaSessionRuleConfig config)
        {
            _config = config;
            _localization = TaltaLorApplication.Current.Get<ITaltaLorLocalization>();
        }

        #region Collect Zones

        /// <summary>
        /// Handlers are first detached from any zones kept from an earlier call, so calling this
        /// again does not subscribe twice.
        /// </summary>
        private void InitializeCollectZones()
        {
            foreach (var collectZone in _collectZones)
            {
                collectZone.OnInteracted -= OnCollectZoneInteracted;
            }
            _collectZones.Clear();
            // Only BaseInteractableZone objects that are active and also implement ICollectZone
            // are picked up.
            var collects = UnityEngine.Object.FindObjectsByType<BaseInteractableZone>(
                FindObjectsInactive.Exclude, FindObjectsSortMode.None
            ).OfType<ICollectZone>().ToArray();
            _collectZones.AddRange(collects);
            foreach (var collectZone in _collectZones)
            {
                EnableCollectZone(collectZone);
            }

            // The score view starts at 0 of this count, e.g. 0/5 for five zones.
            _countZones = _collectZones.Count;
            _entity.GetPlaySessionUpdateScoreViewAction().Invoke(0, _countZones);
        }

        private void EnableCollectZone(ICollectZone collectZone)
        {
            if (!collectZone.GameObject.activeSelf)
            {
                collectZone.GameObject.SetActive(true);
            }
            collectZone.CollectEnabled = true;
            collectZone.OnInteracted += OnCollectZoneInteracted;
            // change layer to interactable
            var defaultLayer = TaltaLorGameLayers.GetDefaultLayer();
            // Only zones on the default layer are moved, and DisposeCollectZones moves back only
            // those on LayerForInteractable, so a zone on any other layer keeps it throughout.
            if (collectZone.GameObject.layer == defaultLayer)
            {
                collectZone.GameObject.layer = _config.LayerForInteractable;
            }

            var outline = collectZone.GameObject.GetComponent<YuQuOutline>();
            outline?.EnableOutline();
        }

        private void DisposeCollectZones()
        {
            foreach (var collectZone in _collectZones)
            {
                collectZone.CollectEnabled = false;
                collectZone.OnInteracted -= OnCollectZoneInteracted;
                // revert layer to default
                if (collectZone.GameObject.layer == _config.LayerForInteractable)
                {
                    collectZone.GameObject.layer = TaltaLorGameLayers.GetDefaultLayer();
                }
                var outline = collectZone.GameObject.GetComponent<YuQuOutline>();
                outline?.DisableOutline();
                if (!collectZone.GameObject.activeSelf)
                {
                    collectZone.GameObject.SetActive(true);
                }
            }

            // Emptying the list keeps a later Dispose from touching these zones again.
            _collectZones.Clear();
        }

        private void OnCollectZoneInteracted(IGameEntity player)
        {
            // Interactions from entities not in this session do not count toward the score.
            if (!_playersInSession.Contains(player))
            {
                return;
            }
            _collectItems++;
            _entity.GetPlaySessionUpdateScoreViewAction().Invoke(_collectItems, _countZones);
        }

        #endregion

        #region SurfaceMaterialSetter

        /// <summary>
        /// Original material per lava renderer, written back by RestoreSurfaces.
        /// </summary>
        private readonly Dictionary<MeshRenderer, Material> _meshRenderers = new();

        private void InitializeSurfaces()
        {
            // Inactive surfaces are included, so lava that is shown later also uses the lava
            // material.
            var surfaces = UnityEngine.Object.FindObjectsByType<Surface>(
                FindObjectsInactive.Include, FindObjectsSortMode.None
            );
            _meshRenderers.Clear();
            foreach (var surface in surfaces)
            {
                if (surface.SurfaceType == SurfaceType.Lava)
                {
                    SaveSurfaceMaterials(surface);
                    ChangeSurfaceMaterial(surface, _config.LavaMaterial);
                }
            }
        }

        private void SaveSurfaceMaterials(Surface surface)
        {
            var meshRenderers = surface.GetComponentsInChildren<MeshRenderer>(true);
            foreach (var meshRenderer in meshRenderers)
            {
                // TryAdd keeps the first material recorded for a renderer, so a renderer under two
                // lava surfaces is not recorded again after the first surface has already swapped
                // it to lava; reading material gives the renderer its own instance, and that
                // instance is what gets restored.
                _meshRenderers.TryAdd(meshRenderer, meshRenderer.material);
            }
        }

        private void ChangeSurfaceMaterial(Surface surface, Material material)
        {
            var meshRenderers = surface.GetComponentsInChildren<MeshRenderer>(true);
            foreach (var meshRenderer in meshRenderers)
            {
                meshRenderer.material = material;
            }
        }

        /// <summary>
        /// Writes back every saved material and empties the map, so a second call does nothing.
        /// </summary>
        private void RestoreSurfaces()
        {
            foreach (var meshRenderer in _meshRenderers)
            {
                meshRenderer.Key.material = meshRenderer.Value;
            }
            _meshRenderers.Clear();
        }

        #endregion

        #region Timer

        private void ResetTimer()
        {
            _elapsedTime = 0f;
        }

        private void UpdateTimer(float deltaTime)
        {
            _elapsedTime += deltaTime;
            // The view gets the running total as formatted text on every Playing call.
            _entity.GetPlaySessionUpdateTimerViewAction().Invoke(_elapsedTime.ExtFormatTimeElapsed());
        }

        #endregion

        #region Players

        /// <summary>
        /// Replaces any runtime entity function a player already has with this rule's finish check,
        /// which DisposePlayers removes again.
        /// </summary>
        private void InitializePlayers()
        {
            foreach (var player in _playersInSession)
            {
                if (player.HasRuntimeEntityFunction())
                {
                    player.DelRuntimeEntityFunction();
                }
                player.AddRuntimeEntityFunction(new Atomic.Elements.InlineFunction<IGameEntity, bool>(
                    OnPlaySessionComplete
                ));
            }
        }

        private void UpdatePlayers()
        {
            foreach (var player in _playersInSession)
            {
                var motor = player.GetHumanMotor().Motor;
                // A missing motor, or a player not stably grounded, is not checked this frame.
                if (!motor || !motor.GroundingStatus.IsStableOnGround)
                {
                    continue;
                }
                // The motor probes the ground at its fixed step; until then its report still names
                // the lava the player was just sent back from.
                if (_respawnReports.TryGetValue(motor, out var respawnReport))
                {
                    // A report still equal to the one captured in Respawn is skipped, so one lava
                    // touch is not counted twice.
                    if (respawnReport.Equals(motor.GroundingStatus))
                    {
                        continue;
                    }
                    // Once the report changes the entry is dropped, so a later landing on lava
                    // counts again.
                    _respawnReports.Remove(motor);
                }
                var groundCollider = motor.GroundingStatus.GroundCollider;
                // Ground without a Surface component never triggers a respawn.
                if (!groundCollider || !groundCollider.TryGetComponent(out Surface surface))
                {
                    continue;
                }
                if (surface.SurfaceType == SurfaceType.Lava)
                {
                    Respawn(player, motor);
                }
            }
        }

        private void DisposePlayers()
        {
            if (_playersInSession == null)
            {
                return;
            }
            foreach (var player in _playersInSession)
            {
                if (player.HasRuntimeEntityFunction())
                {
                    player.DelRuntimeEntityFunction();
                }
            }
        }

        /// <summary>
        /// Per-player finish check: false for outsiders, otherwise the shared count decides, so
        /// every session player can finish once all zones are collected.
        /// </summary>
        private bool OnPlaySessionComplete(IGameEntity player)
        {
            if (!_playersInSession.Contains(player))
            {
                return false;
            }
            return CanPlayerFinish();
        }
        private bool CanPlayerFinish()
        {
            // With five zones, four collected gives false and five gives true; with no zones found
            // it is true from the start, as 0 >= 0.
            return _collectItems >= _countZones;
        }

        /// <summary>
        /// Grounding report per motor captured just before a respawn teleport; read and pruned by
        /// UpdatePlayers and cleared in Dispose.
        /// </summary>
        private readonly Dictionary<YuKiMotor, YuKiGroundingReport> _respawnReports = new();

        private void Respawn(IGameEntity player, YuKiMotor motor)
        {
            var startPoint = player.GetTransformStartPoint();
            // Without a start point the player stays put and no lava hit is counted.
            if (startPoint.Value == null)
            {
                return;
            }
            RegisterLavaHit();
            // Captured before the move so UpdatePlayers can tell the pre-teleport report from a
            // fresh one.
            _respawnReports[motor] = motor.GroundingStatus;
            motor.SetTransformPositionAndRotation(
                startPoint.Value.position,
                startPoint.Value.rotation,
                true
            );
            _entity.GetPlaySessionState().Value = PlaySessionState.Respawn;
        }

        #endregion

        private void ResetStats()
        {
            _lavaHits = 0;
            _collectItems = 0;
        }

        private void RegisterLavaHit()
        {
            _lavaHits++;
        }

        /// <summary>
        /// _entity must be set first because each call below reads it. ResetStats zeroes hits and
        /// collected items but leaves the zone count set just before it; deltaTime is not used
        /// here.
        /// </summary>
        public void Starting(IPlaySessionContext entity, float deltaTime)
        {
            _entity = entity;
            _playersInSession = entity.GetPlayersInSession();
            SubscribeSession();
            InitializePlayers();
            InitializeSurfaces();
            InitializeCollectZones();
            InitializeUI();
            ResetStats();
            ResetTimer();
        }

        public void Playing(IPlaySessionContext entity, float deltaTime)
        {
            UpdateTimer(deltaTime);
            UpdatePlayers();
        }

        public void Completed(IPlaySessionContext entity, float deltaTime)
        {
            // Built before ClearSession, because Dispose zeroes _collectItems.
            FloorIsLavaResult result = new FloorIsLavaResult(
                _collectItems,
                _countZones,
                _lavaHits,
                _elapsedTime
            );
            entity.GetPlaySessionCompleteViewAction().Invoke(result);
            ClearSession(entity);
        }

        public void Canceled(IPlaySessionContext entity, float deltaTime)
        {
            FloorIsLavaResult result = new FloorIsLavaResult(
                _collectItems,
                _countZones,
                _lavaHits,
                _elapsedTime
            );
            entity.GetPlaySessionCancelViewAction().Invoke(result);
            ClearSession(entity);
        }

        #region ClearSession

        public void ClearSession(IPlaySessionContext entity)
        {
            // The score and title views are blanked before the rule lets go of the context.
            entity.GetPlaySessionUpdateScoreViewAction().Invoke(0, 0);
            entity.GetPlaySessionUpdateTitleTaskViewAction().Invoke(string.Empty, string.Empty);
            // UnsubscribeSession must run before Dispose, which nulls the _entity it reads.
            UnsubscribeSession();
            Dispose();
        }

        /// <summary>
        /// Undoes the scene changes made in Starting; _lavaHits and _elapsedTime stay as they are
        /// until the next Starting resets them. DisposePlayers returns early once the player set is
        /// null, so a second call only finds empty collections.
        /// </summary>
        public void Dispose()
        {
            DisposePlayers();
            _respawnReports.Clear();
            DisposeCollectZones();
            RestoreSurfaces();
            DisposeUI();

            _collectItems = 0;
            _playersInSession = null;
            _entity = null;
        }
        #endregion

        #region SubscribeSession

        private void SubscribeSession()
        {
            // Adds the session-wide finish condition, which unlike the per-player function does
            // not look at who is asking.
            _entity.GetPlaySessionCompleteCondition().Add(OnPlaySessionCompleteCondition);
        }

        private void UnsubscribeSession()
        {
            _entity.GetPlaySessionCompleteCondition().Remove(OnPlaySessionCompleteCondition);
        }

        #endregion

        #region OnPlaySessionCompleteCondition

        private bool OnPlaySessionCompleteCondition()
        {
            return CanPlayerFinish();
        }

        #endregion

        #region UI

        private void InitializeUI()
        {
            // The handler sends title and task again on each locale change until DisposeUI removes
            // it; the direct call sets the first text.
            _localization.OnLocaleChanged += UpdateUiText;
            UpdateUiText();
        }

        private void UpdateUiText()
        {
            // title and task from the config are passed to _localization.Get as keys.
            _entity.GetPlaySessionUpdateTitleTaskViewAction().Invoke(
                _localization.Get(_config.title),
                _localization.Get(_config.task)
            );
        }

        private void DisposeUI()
        {
            _localization.OnLocaleChanged -= UpdateUiText;
        }

        #endregion
    }
}
