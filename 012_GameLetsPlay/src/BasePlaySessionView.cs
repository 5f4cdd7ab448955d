/*
 * Base for session screens, exposing the root object that gets shown or hidden.
 */
using UnityEngine;
using Solbetor.Core;

namespace Game.LetsPlay
{
    public abstract class BasePlaySessionView : TaltaLorMonoBehaviour
    {
        public GameObject rootView;
    }
}
