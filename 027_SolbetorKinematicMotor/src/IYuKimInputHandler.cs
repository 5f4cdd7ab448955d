/*
 * Receives the cached motor input and a stop flag by reference, so its changes reach the caller.
 */
namespace Solbetor.Kinematic.Motor
{
    public interface IYuKimInputHandler
    {
        void OnInputHandler(ref YuKimMotorInputs cachedMotorInput, ref bool stopNextInputHandlers);
    }
}
