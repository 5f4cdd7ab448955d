/*
 * Tints three input-hint images by whether each input is in use: Awake resets all of them to the
 * no-input color, then UpdateColor recolors them from each frame's move, look and aim-hold values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solbetor.ExtInput
{
    public sealed class YuInFlyCameraInputView : Core.TaltaLorMonoBehaviour
    {
        public Color colorNoInput = Color.white;
        public Color colorHasInput = Color.lightGray;

        public Image keyboardArrows;
        public Image mouseMove;
        public Image mouseRight;

        private void Awake()
        {
            keyboardArrows.color = colorNoInput;
            mouseMove.color      = colorNoInput;
            mouseRight.color     = colorNoInput;
        }

        public void UpdateColor(Vector2 moveVector, Vector2 lookVector, bool isAimCameraHold)
        {
            mouseRight.color = isAimCameraHold ? colorHasInput : colorNoInput;

            // The arrow and mouse-move hints light only during aim hold; otherwise any move or
            // look input still shows as none.
            if(isAimCameraHold == false)
            {
                keyboardArrows.color = colorNoInput;
                mouseMove.color      = colorNoInput;
            }
            else
            {
                keyboardArrows.color = moveVector != Vector2.zero ? colorHasInput : colorNoInput;
                mouseMove.color      = lookVector != Vector2.zero ? colorHasInput : colorNoInput;
            }
        }
    }
}
