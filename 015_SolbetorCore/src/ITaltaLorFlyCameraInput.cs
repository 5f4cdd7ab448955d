/*
 * Input source for a free-flying camera: an aim-hold flag, a move vector, and a look vector that
 * takes a rotation sensitivity.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public interface ITaltaLorFlyCameraInput
    {
        bool IsAimCameraHold();
        
        Vector2 GetMoveVector();
        
        Vector2 GetLookVector(float rotateSensitive);
    }
}
