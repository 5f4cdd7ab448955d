// Stand-in for UnityEngine.Cursor: the cursor's visibility and lock state, held as set.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;

        internal static void ResetState()
        {
            visible = true;
            lockState = CursorLockMode.None;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }
}
