/*
 * Lists input control schemes, with Unknown as the default zero value.
 */
namespace Solbetor.Common
{
    public enum TaltaLorInputControlScheme
    {
        Unknown,
        KeyboardMouse,
        Gamepad,
        Touch,
        Joystick,
        XR
    }
}
