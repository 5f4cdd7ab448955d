/*
 * Completion screen with labels for elapsed time, lava hits and collected items.
 */
using TMPro;
using UnityEngine;

namespace Game.LetsPlay
{
    public sealed class PlaySessionCompleteView : BasePlaySessionView
    {
        public TMP_Text timeText;
        public TMP_Text lavaHitsText;
        public TMP_Text collectedText;
    }
}
