/*
 * When isDebugging is set, draws a crosshair of two full-screen lines through the screen center in
 * OnGUI. A 1x1 texture filled with _color is used for both lines and is rebuilt on enable and on
 * inspector edits. Each line is centered on the midpoint: on a 1920-pixel-wide screen with
 * thickness 2, the vertical line covers x 959 to 961.
 */
using UnityEngine;

namespace Solbetor.Core
{
    public sealed class YoCoCameraDebugCross : TaltaLorMonoBehaviour
    {
        [SerializeField]
        private Color _color = Color.green;

        [SerializeField]
        private float _thickness = 1f;

        private Texture2D _texture;

        private void OnEnable()
        {
            CreateTexture();
        }

        private void OnValidate()
        {
            CreateTexture();
        }

        private void CreateTexture()
        {
            // The texture is reused if it already exists, so inspector edits only recolor its
            // single pixel.
            if (_texture == null)
                _texture = new Texture2D(1, 1);

            _texture.SetPixel(0, 0, _color);
            // Apply uploads the changed pixel to the GPU; without it the old color would still be
            // drawn.
            _texture.Apply();
        }

        private void OnGUI()
        {
            if (!isDebugging || _texture == null)
                return;
        
            var width  = Screen.width;
            var height = Screen.height;
        
            var centerX = width * 0.5f;
            var centerY = height * 0.5f;
        
            GUI.DrawTexture(new Rect(centerX - _thickness * 0.5f, 0f, _thickness, height), _texture);
            GUI.DrawTexture(new Rect(0f, centerY - _thickness * 0.5f, width, _thickness), _texture);
        }
    }
}
