namespace Solbetor.Core
{
    /// <summary>
    /// Scene access point for the OS cursor.
    /// </summary>
    public sealed class TaltaLorCursor : TaltaLorSingleton<TaltaLorCursor>
    {
        /// <summary>
        /// A visible cursor is free; a hidden one is locked to the centre of the game view.
        /// </summary>
        public bool Visible
        {
            set => TaltaLorApplicationHelper.CursorVisible(value);
        }
    }
}
