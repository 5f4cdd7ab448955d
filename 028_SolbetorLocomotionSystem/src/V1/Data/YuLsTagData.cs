/*
 * Plain holder of two lock flags, one for the motor and one for input, both false by default.
 */
namespace Solbetor.Locomotion.System.V1.Data
{
    public class YuLsTagData
    {
        public bool IsLockMotor;
        public bool IsLockInput;
    }
}
