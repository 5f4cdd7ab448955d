/*
 * Keyboard controller for the four trade panels. Initialize maps each ViewType to its panel and
 * applies settings. Update then reads keys for the focused panel, moves its cursor and switches
 * focus sideways when the cursor leaves a panel's edge. It also raises OnUse or the scroll events
 * for InventoryTradePresentation to act on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace Atomic.Game
{
    public class InventoryTradeUiView : MonoBehaviour
    {
        /// <summary>
        /// Filled only by Initialize; GetView returns null for types missing here.
        /// </summary>
        readonly Dictionary<ViewType, InventoryUiVew> _views = new();

        /// <summary>
        /// Panels sit left to right as Left, LeftTrade, RightTrade, Right; each table gives the
        /// neighbour, and the edge panel has none, so leaving it does nothing.
        /// </summary>
        static readonly Dictionary<ViewType, ViewType> _leftTransitions = new()
        {
            [ViewType.LeftTrade] = ViewType.Left,
            [ViewType.RightTrade] = ViewType.LeftTrade,
            [ViewType.Right] = ViewType.RightTrade
        };

        static readonly Dictionary<ViewType, ViewType> _rightTransitions = new()
        {
            [ViewType.Left] = ViewType.LeftTrade,
            [ViewType.LeftTrade] = ViewType.RightTrade,
            [ViewType.RightTrade] = ViewType.Right
        };

        public enum ViewType
        {
            Left,
            LeftTrade,
            RightTrade,
            Right
        };

        [Serializable]
        struct ViewBinding
        {
            public ViewType type;
            public InventoryUiVew view;
            public InventoryUiSettings settings;
        }

        [SerializeField] private ViewBinding[] _bindings;

        /// <summary>
        /// Uses the indexer, so _currentViewIndex needs a registered view.
        /// </summary>
        public InventoryUiVew Current => _views[_currentViewIndex];


        /// <summary>
        /// Seconds a held key waits before repeating, then the interval between repeats.
        /// </summary>
        [SerializeField]
        float _repeatDelay = 0.4f;
        [SerializeField] float _repeatRate = 0.1f;
        
        public Action<ViewType> OnUse;
        public Action<ViewType> OnScrollUp;
        public Action<ViewType> OnScrollDown;

        public InventoryUiVew GetView(ViewType viewType)
        {
            return _views.GetValueOrDefault(
                viewType);
        }


        void Awake() { Initialize(); }

        ViewType _currentViewIndex;
        float _nextActionTime;
        KeyCode _currentKey;
        bool _initialized;

        /// <summary>
        /// TryAdd keeps the first panel for a repeated type and logs an error, but settings are
        /// still applied to every listed view.
        /// </summary>
        public virtual void Initialize()
        {
            if (_initialized) return;
            _initialized = true;

            for (int i = 0; i < _bindings.Length; i++)
            {
                if (!_views.TryAdd(_bindings[i]
                                      .type,
                                   _bindings[i]
                                      .view))
                {
                    Debug.LogError($"Duplicate ViewType: {_bindings[i].type}",
                                   this);
                }

                _bindings[i].view
                   .SetSettings(_bindings[i]
                                   .settings);
            }
        }

        private void OnEnable()
        {
            // Each enable restarts focus on the Left panel.
            Current?.SetFocus(false);
            _currentViewIndex = ViewType.Left;
            Current?.SetFocus(true);
        }

        bool TrySwitchView(ViewType newIndex)
        {
            if (newIndex == _currentViewIndex) return false;
            Current?.SetFocus(false);
            _currentViewIndex = newIndex;
            Current?.SetFocus(true);
            return true;
        }


        InventoryUiVew.CursorDirection CursorReadInputDirection()
        {
            // Only one direction is read per frame, checked in the order D, A, W, S.
            if (CursorTryHandleKey(KeyCode.D))
                return InventoryUiVew.CursorDirection.Right;

            if (CursorTryHandleKey(KeyCode.A))
                return InventoryUiVew.CursorDirection.Left;

            if (CursorTryHandleKey(KeyCode.W))
                return InventoryUiVew.CursorDirection.Up;

            if (CursorTryHandleKey(KeyCode.S))
                return InventoryUiVew.CursorDirection.Down;

            // Clearing the remembered key when nothing is held makes the next press count as
            // fresh.
            if (!Input.anyKey)
                _currentKey = KeyCode.None;

            return InventoryUiVew.CursorDirection.None;
        }


        /// <summary>
        /// A fresh press fires at once and schedules the first repeat after _repeatDelay; holding
        /// the same key fires again each time _repeatRate passes. Example: with the defaults, a
        /// press at 0s fires at 0, then at about 0.4, 0.5 and 0.6. Pressing another key takes over
        /// _currentKey, so the earlier held key stops repeating.
        /// </summary>
        bool CursorTryHandleKey(KeyCode key)
        {
            if (Input.GetKeyDown(key))
            {
                _currentKey = key;
                _nextActionTime = Time.time + _repeatDelay;
                return true;
            }

            if (Input.GetKey(key) &&
                _currentKey == key &&
                Time.time >= _nextActionTime)
            {
                _nextActionTime = Time.time + _repeatRate;
                return true;
            }

            return false;
        }


        void Update()
        {
            if (!Current || !Current.HasFocus) return;

            // E uses the same repeat timing, so holding it keeps raising OnUse; it also skips
            // movement that frame.
            if (CursorTryHandleKey(KeyCode.E))
            {
                OnUse?.Invoke(_currentViewIndex);
                return;
            }


            var dir = CursorReadInputDirection();

            if (dir == InventoryUiVew.CursorDirection.None) return;

            var result = Current.MoveCursor(dir);

            switch (result.Result)
            {
                case InventoryUiVew.MoveResultType.Moved: break;

                // Sideways exits move focus to the neighbouring panel; vertical exits ask the
                // presentation to scroll instead.
                case InventoryUiVew.MoveResultType.ExitLeft:
                    if (_leftTransitions.TryGetValue(_currentViewIndex,
                                                     out var leftTarget))
                        TrySwitchView(leftTarget);

                    break;

                case InventoryUiVew.MoveResultType.ExitRight:
                    if (_rightTransitions.TryGetValue(_currentViewIndex,
                                                      out var rightTarget))
                        TrySwitchView(rightTarget);

                    break;

                case InventoryUiVew.MoveResultType.ExitUp:
                    OnScrollUp?.Invoke(_currentViewIndex);
                    break;

                case InventoryUiVew.MoveResultType.ExitDown:
                    OnScrollDown?.Invoke(_currentViewIndex);
                    break;

                case InventoryUiVew.MoveResultType.Blocked: break;
            }
        }
    }
}
