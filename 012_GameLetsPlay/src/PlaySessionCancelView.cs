/*
 * Cancel screen whose score label shows collected items out of the total.
 */
using TMPro;
using UnityEngine;

namespace Game.LetsPlay
{
    public sealed class PlaySessionCancelView : BasePlaySessionView
    {
        public TMP_Text scoreText;
    }
}
