/*
 * Contract for one climbing sub-state: it names its YuLsClimbState, handles and ticks motor input,
 * gets enter and exit calls, and reports its successor through CanSelfExit.
 */
using Solbetor.Kinematic.Motor;

namespace Solbetor.Locomotion.System.V1
{
    public interface IYuLsClimbState
    {
        YuLsClimbState Type { get; }
        bool OnInputHandler(ref YuKimMotorInputs input, ref bool stopNextInputHandlers);
        void OnEnter();
        void Tick(ref YuKimMotorInputs input, ref bool stopNextInputHandlers);
        bool CanSelfExit(out YuLsClimbState nextState);
        void OnExit();
    }
}
