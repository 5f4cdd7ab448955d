/*
 * Turns player input into motion. SetMotorInput passes each frame's inputs on, and the helpers
 * derive reference axes from a target position and world move and facing directions from 2D input.
 * YuKimCharacter implements it.
 */
using UnityEngine;

namespace Solbetor.Kinematic.Motor
{
    /// <summary>
    /// Contract of input handles
    /// </summary>
    public interface IYuKimInputs
    {
        void SetMotorInput(ref YuKimMotorInputs motorInputStruct, float deltaTime);

        Vector3 ReferenceForwardFromTarget(Vector3 targetPosition);
        Vector3 ReferenceRightFromTarget(Vector3 targetPosition);
        Vector3 CalculateMoveDirection(Vector3 forwardReference, Vector2 moveInput);
        Vector3 CalculateRotateDirection(Vector3 forwardReference, Vector3 moveDirection);
    }
}
