/*
 * Camera view identifiers; PlayerAim and AimCameraView share Aim's value.
 */
namespace Solbetor.ExtCamera
{
    public enum YuCaCameraView
    {
        Default = 0,
        Aim = 10,
        PlayerAim = Aim,
        AimCameraView = Aim,
        Death = 20,
        FirstPerson = 30,
        Temporary = 999,
    }
}
