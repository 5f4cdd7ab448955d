namespace Solbetor.ExtInput
{
    /// <summary>
    /// 고정된 위치의 조이스틱
    /// </summary>
    public class YuInFixedJoystick : YuInBaseJoystick
    {
    }
}
