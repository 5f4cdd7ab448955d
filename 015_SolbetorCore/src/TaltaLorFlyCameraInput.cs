/*
 * Abstract component base through which a concrete input source is attached as an
 * ITaltaLorFlyCameraInput. Subclasses supply the aim-hold, move and look values.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public abstract class TaltaLorFlyCameraInput : TaltaLorMonoBehaviour, ITaltaLorFlyCameraInput
    {
        public abstract bool IsAimCameraHold();
        public abstract Vector2 GetMoveVector();
        public abstract Vector2 GetLookVector(float rotateSensitive);
    }
}
