namespace Solbetor.Core
{
    /// <summary>
    /// Instance wrappers around TaltaLorApplicationHelper. Each member forwards its arguments and
    /// return value unchanged, so these calls are available wherever a singleton instance is
    /// referenced.
    /// </summary>
    public class TaltaLorApplicationSingleton : TaltaLorSingleton<TaltaLorApplicationSingleton>
    {
        public void QuitBuildAndEditor()
        {
            TaltaLorApplicationHelper.QuitBuildAndEditor();
        }

        public void OpenURL(string url)
        {
            TaltaLorApplicationHelper.OpenURL(url);
        }

        public void PauseByTimeScale()
        {
            TaltaLorApplicationHelper.PauseByTimeScale();
        }
        
        public void ResumeByTimeScale()
        {
            TaltaLorApplicationHelper.ResumeByTimeScale();
        }
        
        public void HideCursor()
        {
            TaltaLorApplicationHelper.HideCursor();
        }
        
        public void ShowCursor()
        {
            TaltaLorApplicationHelper.ShowCursor();
        }

        public void CursorVisible(bool value)
        {
            TaltaLorApplicationHelper.CursorVisible(value);
        }

        public int GetUnscaledFps()
        {
            return TaltaLorApplicationHelper.GetUnscaledFps();
        }
    }
}
