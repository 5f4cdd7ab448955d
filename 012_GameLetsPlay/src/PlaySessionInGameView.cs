/*
 * In-game canvas with title, task, score and timer labels updated during play.
 */
using TMPro;
using UnityEngine;

namespace Game.LetsPlay
{
    public sealed class PlaySessionInGameView : BasePlaySessionView
    {
        public TMP_Text titleText;
        public TMP_Text taskText;
        public TMP_Text scoreText;
        public TMP_Text timerText;
    }
}
