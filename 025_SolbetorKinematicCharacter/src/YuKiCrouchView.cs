/*
 * Squashes its transform to half height on crouch and restores it on uncrouch, listening to the
 * parent YuKiCharacter's CrouchModule events only while enabled.
 */
using UnityEngine;
using Solbetor.Core;

namespace Solbetor.Kinematic.Character
{
    public class YuKiCrouchView : TaltaLorMonoBehaviour
    {
        private YuKiCharacter _character;

        private void Awake()
        {
            // Searches this object and its parents. If none is found, subscribing and
            // unsubscribing do nothing.
            _character = GetComponentInParent<YuKiCharacter>();
        }

        private void OnEnable()
        {
            if (_character == null)
            {
                return;
            }
            _character.CrouchModule.OnCrouch += CrouchModuleOnOnCrouch;
            _character.CrouchModule.OnUncrouch += CrouchModuleOnOnUncrouch;
        }
        
        private void OnDisable()
        {
            if (_character == null)
            {
                return;
            }
            _character.CrouchModule.OnCrouch -= CrouchModuleOnOnCrouch;
            _character.CrouchModule.OnUncrouch -= CrouchModuleOnOnUncrouch;
        }

        private void CrouchModuleOnOnCrouch()
        {
            // Sets an absolute scale, so any earlier scale on this transform is lost.
            transform.localScale = new Vector3(1f, 0.5f, 1f);
        }

        private void CrouchModuleOnOnUncrouch()
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }
}
