/*
 * Draws an immediate-mode debug panel of application, display, hardware, input device and runtime
 * readings in three columns. Update counts frames to average the frame rate over half-second
 * windows. Each OnGUI pass rebuilds the column text, measures it to size a centred window, then
 * lays the lines out. Lines starting with "[" are section titles drawn in the header style; the
 * rest use the label style.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using Solbetor.Core;

namespace Solbetor.ExtInput
{
    public sealed class YuInInputUi : TaltaLorMonoBehaviour
    {
        private const float Margin = 20f;
        private const float Padding = 10f;
        private const float ColumnSpacing = 12f;
        private const float MaxWidth = 1200f;
        private const float BottomSafety = 4f;

        /// <summary>
        /// Read once in Awake; if it is null, the panel shows a placeholder line instead of player
        /// state.
        /// </summary>
        private YuInPlayerInput _player;

        private float _fps;
        private float _frameTime;
        private float _fpsTimer;
        private int _frameCount;

        /// <summary>
        /// One list per column. Every builder call picks a column by index 0 to 2, and both sizing
        /// and drawing walk all three.
        /// </summary>
        private readonly List<string>[] _columns =
        {
            new(),
            new(),
            new()
        };

        private Rect _windowRect;

        private GUIStyle _labelStyle;
        private GUIStyle _headerStyle;
        private GUIStyle _boxStyle;

        private void Awake()
        {
            _player = YuInInput.PlayerDefault;
        }

        /// <summary>
        /// FPS is averaged: frames are counted until at least half a second of unscaled time
        /// passes, then divided by that time; e.g. 31 frames in 0.52 s give about 59.6. Frame time
        /// is the latest unscaled delta in milliseconds, so it changes every frame.
        /// </summary>
        private void Update()
        {
            _frameCount++;
            _fpsTimer += Time.unscaledDeltaTime;

            if (_fpsTimer >= 0.5f)
            {
                _fps = _frameCount / _fpsTimer;
                _frameCount = 0;
                _fpsTimer = 0f;
            }

            _frameTime = Time.unscaledDeltaTime * 1000f;
        }

        /// <summary>
        /// Order matters. Styles must exist before heights are measured, and the columns must be
        /// rebuilt before the window is sized, because the size comes from the current text.
        /// </summary>
        private void OnGUI()
        {
            InitializeStyles();
            BuildColumns();
            CalculateWindowRect();
            DrawWindow();
        }

        private void InitializeStyles()
        {
            // Styles are created on the first GUI pass and reused afterwards; the label style
            // alone serves as the flag for all three.
            if (_labelStyle != null) return;

            _labelStyle = new GUIStyle(GUI.skin.label)
            {
                wordWrap = true,
                richText = false,
                fontSize = 12,
                margin = new RectOffset(0, 0, 0, 0),
                padding = new RectOffset(0, 0, 0, 0)
            };

            _headerStyle = new GUIStyle(GUI.skin.label)
            {
                fontStyle = FontStyle.Bold,
                fontSize = 14,
                wordWrap = true,
                margin = new RectOffset(0, 0, 2, 2),
                padding = new RectOffset(0, 0, 0, 0)
            };

            _boxStyle = new GUIStyle(GUI.skin.box)
            {
                padding = new RectOffset(
                    (int)Padding,
                    (int)Padding,
                    (int)Padding,
                    (int)Padding)
            };
        }

        /// <summary>
        /// Clears and refills every column on each call, so the values reflect the current frame.
        /// Device sections appear only for devices that are present.
        /// </summary>
        private void BuildColumns()
        {
            foreach (var columnLines in _columns)
            {
                columnLines.Clear();
            }

            AddSection(0, "APPLICATION");
            AddLine(0, $"Platform: {Application.platform}");
            AddLine(0, $"Editor: {Application.isEditor}");
            AddLine(0, $"Mobile: {Application.isMobilePlatform}");
            AddLine(0, $"Focused: {Application.isFocused}");
            AddLine(0, "Unity: " + Application.unityVersion);
            AddLine(0, "OS: " + SystemInfo.operatingSystem);
            AddLine(0, "Device: " + SystemInfo.deviceModel);
            AddLine(0, $"DeviceType: {SystemInfo.deviceType}");

            AddSection(0, "DISPLAY");
            AddLine(0, $"Screen: {Screen.width} x {Screen.height}");
            AddLine(0, $"Orientation: {Screen.orientation}");
            AddLine(0, $"DPI: {Screen.dpi:F0}");
            AddLine(0, $"Fullscreen: {Screen.fullScreen}");
            AddLine(0, $"SafeArea: {Screen.safeArea}");

            AddSection(0, "HARDWARE");
            AddLine(0, $"CPU Cores: {SystemInfo.processorCount}");
            AddLine(0, $"RAM: {SystemInfo.systemMemorySize} MB");
            AddLine(0, "GPU: " + SystemInfo.graphicsDeviceName);
            AddLine(0, $"GPU Memory: {SystemInfo.graphicsMemorySize} MB");
            AddLine(0, $"Graphics API: {SystemInfo.graphicsDeviceType}");

            AddSection(1, "INPUT PLAYER");

            if (_player != null)
            {
                AddLine(1, $"Type: {_player.ActiveInputType}");
                AddLine(1, $"Player Enabled: {_player.IsPlayerInputEnabled}");
                AddLine(1, $"UI Enabled: {_player.IsUiInputEnabled}");
            }
            else
            {
                AddLine(1, "Player: NULL");
            }

            AddSection(1, "INPUT SYSTEM");

            AddLine(1, $"Update: {InputSystem.settings.updateMode}");

            var keyboard = Keyboard.current;
            var mouse = Mouse.current;
            var touch = Touchscreen.current;
            var gamepad = Gamepad.current;
            var pen = Pen.current;

            AddLine(1, $"Keyboard: {keyboard != null}");
            AddLine(1, $"Mouse: {mouse != null}");
            AddLine(1, $"Touchscreen: {touch != null}");
            AddLine(1, $"Gamepad: {gamepad != null}");
            AddLine(1, $"Pen: {pen != null}");

            if (keyboard != null)
            {
                AddSection(1, "KEYBOARD");
                AddLine(1, $"Any Key: {keyboard.anyKey.isPressed}");
            }

            if (mouse != null)
            {
                AddSection(1, "MOUSE");
                AddLine(1, $"Position: {mouse.position.ReadValue()}");
                AddLine(1, $"Delta: {mouse.delta.ReadValue()}");
                AddLine(1, $"Left: {mouse.leftButton.isPressed}");
                AddLine(1, $"Right: {mouse.rightButton.isPressed}");
                AddLine(1, $"Scroll: {mouse.scroll.ReadValue()}");
                AddLine(1, $"Cursor: {Cursor.lockState}");
            }

            if (gamepad != null)
            {
                AddSection(1, "GAMEPAD");
                AddLine(1, "Name: " + gamepad.displayName);
                AddLine(1, $"Left Stick: {gamepad.leftStick.ReadValue()}");
                AddLine(1, $"Right Stick: {gamepad.rightStick.ReadValue()}");
                AddLine(1, $"South: {gamepad.buttonSouth.isPressed}");
            }

            if (pen != null)
            {
                AddSection(1, "PEN");
                AddLine(1, $"Position: {pen.position.ReadValue()}");
                AddLine(1, $"Pressure: {pen.pressure.ReadValue():F2}");
                AddLine(1, $"Tip: {pen.tip.isPressed}");
            }

            AddSection(2, "RUNTIME");
            AddLine(2, $"FPS: {_fps:F0}");
            AddLine(2, $"Frame: {_frameTime:F2} ms");
            AddLine(2, $"Time Scale: {Time.timeScale:F2}");
            AddLine(2, $"Realtime: {Time.realtimeSinceStartup:F1} s");
            AddLine(2, $"Target FPS: {Application.targetFrameRate}");
            AddLine(2, $"VSync: {QualitySettings.vSyncCount}");

            if (touch != null)
            {
                AddSection(2, "TOUCH");

                // Controls is the number of touch controls the device exposes, so the loop lists
                // idle slots as well as active touches.
                var touches = touch.touches;
                AddLine(2, $"Controls: {touches.Count}");

                AddLine(2, $"Primary Pressed: {touch.primaryTouch.press.isPressed}");
                AddLine(2, $"Primary Position: {touch.primaryTouch.position.ReadValue()}");

                for (var i = 0; i < touches.Count; i++)
                {
                    var t = touches[i];

                    AddLine(
                        2,
                        $"Touch {i}: {t.position.ReadValue()} " +
                        $"{t.phase.ReadValue()}"
                    );
                }
            }
        }

        private void AddSection(int column, string title)
        {
            // The empty line before each title spaces sections apart and also counts toward the
            // column height.
            _columns[column].Add("");
            _columns[column].Add("[" + title + "]");
        }

        private void AddLine(int column, string text)
        {
            _columns[column].Add(text);
        }

        private GUIStyle GetStyle(string line)
        {
            // Header detection relies on the bracket that AddSection adds, so any line beginning
            // with "[" is drawn in the header style.
            return line.StartsWith("[") ? _headerStyle : _labelStyle;
        }

        /// <summary>
        /// Sums, for each line, the wrapped text height at the given width plus the style's top and
        /// bottom margins; header lines add 4 from their 2 + 2 margins.
        /// </summary>
        private float CalculateColumnHeight(List<string> lines, float columnWidth)
        {
            var height = 0f;

            foreach (var line in lines)
            {
                var style = GetStyle(line);

                height += style.CalcHeight(
                    new GUIContent(line),
                    columnWidth);

                height += style.margin.top;
                height += style.margin.bottom;
            }

            return height;
        }

        private void CalculateWindowRect()
        {
            // Width is the screen width minus 40, capped at 1200 and at least 1; e.g. a 1000-pixel
            // screen gives 960, and each column is (960 - 20 - 24) / 3 = 305.33 wide.
            var width = Mathf.Min(
                MaxWidth,
                Screen.width - 40f);

            width = Mathf.Max(1f, width);

            var innerWidth =
                (width - Margin - (ColumnSpacing * 2f)) / 3f;

            var maxHeight = 0f;

            foreach (var column in _columns)
            {
                var h = CalculateColumnHeight(column, innerWidth);

                maxHeight = Mathf.Max(maxHeight, h);
            }

            // Height is the tallest column plus the margin and a small safety gap, capped at the
            // screen height minus 40 and at least 1. The window is then centred on both axes.
            var totalHeight =
                maxHeight +
                Margin +
                BottomSafety;

            var maxScreenHeight =
                Mathf.Max(1f, Screen.height - 40f);

            var finalHeight =
                Mathf.Min(totalHeight, maxScreenHeight);

            _windowRect = new Rect(
                (Screen.width - width) * 0.5f,
                (Screen.height - finalHeight) * 0.5f,
                width,
                finalHeight
            );
        }

        private void DrawWindow()
        {
            GUI.Box(_windowRect, GUIContent.none, _boxStyle);

            // Margin is twice Padding, so the inner area is inset by Padding on each side. Column
            // width uses the same formula as in sizing, so text wraps at the width it was measured
            // at.
            var innerWidth = _windowRect.width - Margin;
            var columnWidth = (innerWidth - ColumnSpacing * 2f) / 3f;

            var innerHeight = _windowRect.height - Margin;

            // No scroll view is used, so the visible content is bounded by the capped window
            // height.
            GUILayout.BeginArea(new Rect(
                _windowRect.x + Padding,
                _windowRect.y + Padding,
                innerWidth,
                innerHeight
            ));

            GUILayout.BeginHorizontal();

            for (var i = 0; i < _columns.Length; i++)
            {
                // Spacing goes only between columns, giving two gaps for three columns; that is
                // why both width formulas subtract ColumnSpacing twice.
                if (i > 0)
                {
                    GUILayout.Space(ColumnSpacing);
                }

                GUILayout.BeginVertical(
                    GUILayout.Width(columnWidth));

                foreach (var line in _columns[i])
                {
                    var style = GetStyle(line);
                    GUILayout.Label(line, style);
                }

                GUILayout.EndVertical();
            }

            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }
    }
}
