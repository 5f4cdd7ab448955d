/*
 * Two ways of hanging while climbing: a free hang or a braced hang.
 */
namespace Solbetor.Locomotion.System.V1
{
    public enum YuLsClimbHangType
    {
        FreeHang = 0,
        BracedHang = 1,
    }
}
