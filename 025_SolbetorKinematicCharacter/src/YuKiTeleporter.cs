/*
 * Moves a motor that enters this trigger to the linked teleporter's pose and raises
 * OnCharacterTeleport with it. The destination's IsBeingTeleportedTo flag makes it ignore that
 * trigger entry and then clears, so a pair of teleporters does not send the motor straight back.
 */
using UnityEngine;
using Solbetor.Core;
using Solbetor.Kinematic.Character;
using Solbetor.Kinematic.Engine;

namespace Solbetor.Kinematic.Character
{
    public class YuKiTeleporter : TaltaLorMonoBehaviour
    {
        public YuKiTeleporter teleportTo;
        public UnityEngine.Events.UnityAction<IYuKiMotorGetter> OnCharacterTeleport;

        public bool IsBeingTeleportedTo { get; set; } = false;

        private void OnTriggerEnter(Collider other)
        {
            if (!IsBeingTeleportedTo)
            {
                if (other.GetComponent<IYuKiMotorGetter>() is { } cc)
                {
                    cc.Motor.SetTransformPositionAndRotation(teleportTo.transform.position, teleportTo.transform.rotation, true);
                    OnCharacterTeleport?.Invoke(cc);
                    teleportTo.IsBeingTeleportedTo = true;
                }
            }
            // Cleared on every entry, so the flag suppresses only the first trigger entry after a
            // teleport.
            IsBeingTeleportedTo = false;
        }
    }
}
