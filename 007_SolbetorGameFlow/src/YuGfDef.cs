/*
 * Shared enums for game flow and gameplay states, UI button actions and frame rate limits. Some
 * members are aliases or have explicit values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Solbetor.Core;

namespace Solbetor.GameFlow
{
    public enum YuGfGameFlowState
    {
        None,
        MainMenu,
        Lobby,
        Loading,
        Warmup,
        GameContext,
        Gameplay,
        Boot,
        /// <summary>
        /// Title has the same value as MainMenu, so the two names compare equal.
        /// </summary>
        Title = MainMenu,
    }
    public enum YuGfGamePlayState
    {
        None,
        Playing,
        Pause,
        Lobby,
        /// <summary>
        /// Battle equals Playing, which is 1. Failed and Completed are set apart at 99 and 100.
        /// </summary>
        Battle = Playing,
        Failed = 99,
        Completed = 100,
    }


    [Serializable]
    public enum YuGfButtonDefAction
    {
        None,

        // 클릭
        LoadScene = 1,
        OpenUrl = 2,
        PanelPrefab = 3,

        // 액션
        StartGame = 30,
        ReturnMainMenu = 31,
        NextScene = 32,
        RestartScene = 40,
        ResumeGame = 41,
        NextMenu = 80,
        PrevMenu = 89,
        LocaleSet = 90,

        ExitApplication = 99,
    }

    public enum YuGfFpsLimit
    {
        /// <summary>
        /// Unlimited is the only negative member. The other members hold the frame count that their
        /// names state.
        /// </summary>
        Unlimited = -1,
        Limit100 = 100,
        Limit80 = 80,
        Limit60 = 60,
        Limit40 = 40,
        Limit20 = 20,
    }
}
