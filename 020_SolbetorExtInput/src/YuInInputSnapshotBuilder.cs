/*
 * Mutable staging area for one frame of player input: move, look and zoom values plus, for each
 * action, a pressed-this-frame Down flag and a held Hold flag. One Load overload copies every
 * field from an existing InputSnapshot, so a snapshot can be edited and rebuilt; the other samples
 * the live actions of a YuInPlayerInput. Build passes the builder itself to the InputSnapshot
 * constructor, so the snapshot is formed from whatever the builder holds at that call. Both Load
 * overloads return the builder, allowing a chain such as new
 * YuInInputSnapshotBuilder().Load(player).Build().
 */
using UnityEngine;

namespace Solbetor.ExtInput
{
    public sealed class YuInInputSnapshotBuilder
    {
        /// <summary>
        /// Analog values stay at their defaults (zero vectors, 0f) until a Load call or the caller
        /// sets them.
        /// </summary>
        public Vector2 MoveVector { get; set; }
        public Vector2 LookVector { get; set; }
        public float ZoomAxis { get; set; }
        /// <summary>
        /// Separate from AimCameraHold below: the live Load fills this from the player's own
        /// IsAimCameraHold and AimCameraHold from the AimCamera action, so the two can differ.
        /// </summary>
        public bool IsAimCameraHold { get; set; }

        /// <summary>
        /// In the live Load, Down comes from WasPressedThisFrame and Hold from IsPressed; holding a
        /// button for three frames gives Down true, false, false and Hold true, true, true.
        /// </summary>
        public bool PrimaryAttackDown { get; set; }
        public bool PrimaryAttackHold { get; set; }

        public bool InteractDown { get; set; }
        public bool InteractHold { get; set; }

        public bool CrouchDown { get; set; }
        public bool CrouchHold { get; set; }

        public bool JumpDown { get; set; }
        public bool JumpHold { get; set; }

        public bool SelectLeftDown { get; set; }
        public bool SelectLeftHold { get; set; }

        /// <summary>
        /// Direction name Down followed by the pressed-this-frame suffix Down; SelectDownHold is
        /// the held flag for the same direction.
        /// </summary>
        public bool SelectDownDown { get; set; }
        public bool SelectDownHold { get; set; }

        public bool SelectUpDown { get; set; }
        public bool SelectUpHold { get; set; }

        public bool SelectRightDown { get; set; }
        public bool SelectRightHold { get; set; }

        public bool WalkDown { get; set; }
        public bool WalkHold { get; set; }

        public bool SprintDown { get; set; }
        public bool SprintHold { get; set; }

        public bool VehicleBrakeDown { get; set; }
        public bool VehicleBrakeHold { get; set; }

        public bool AimCameraDown { get; set; }
        public bool AimCameraHold { get; set; }

        public bool FreeCameraDown { get; set; }
        public bool FreeCameraHold { get; set; }

        public bool FreeCameraResetDown { get; set; }
        public bool FreeCameraResetHold { get; set; }

        /// <summary>
        /// The live Load fills both pause flags from one of two actions, picked by whether the
        /// player map is enabled.
        /// </summary>
        public bool PauseDown { get; set; }
        public bool PauseHold { get; set; }

        public bool F1Down { get; set; }
        public bool F1Hold { get; set; }

        public bool F2Down { get; set; }
        public bool F2Hold { get; set; }

        public bool F3Down { get; set; }
        public bool F3Hold { get; set; }

        public bool F4Down { get; set; }
        public bool F4Hold { get; set; }

        public bool F5Down { get; set; }
        public bool F5Hold { get; set; }

        public bool F6Down { get; set; }
        public bool F6Hold { get; set; }

        public bool F7Down { get; set; }
        public bool F7Hold { get; set; }

        public bool F8Down { get; set; }
        public bool F8Hold { get; set; }

        public bool F9Down { get; set; }
        public bool F9Hold { get; set; }

        public bool F10Down { get; set; }
        public bool F10Hold { get; set; }

        public bool BackspaceDown { get; set; }
        public bool BackspaceHold { get; set; }

        public bool DeleteDown { get; set; }
        public bool DeleteHold { get; set; }

        public bool EnterDown { get; set; }
        public bool EnterHold { get; set; }

        /// <summary>
        /// The UI flags are read from the player's UI map in the live Load, not from direct action
        /// properties.
        /// </summary>
        public bool UiSubmitDown { get; set; }
        public bool UiSubmitHold { get; set; }

        public bool UiCancelDown { get; set; }
        public bool UiCancelHold { get; set; }

        public bool UiClickDown { get; set; }
        public bool UiClickHold { get; set; }

        public bool UiRightClickDown { get; set; }
        public bool UiRightClickHold { get; set; }

        public bool UiMiddleClickDown { get; set; }
        public bool UiMiddleClickHold { get; set; }

        /// <summary>
        /// The snapshot's contents depend on the builder's state at this moment, so set or load
        /// every field first.
        /// </summary>
        public YuInPlayerInput.InputSnapshot Build()
            => new YuInPlayerInput.InputSnapshot(this);

        /// <summary>
        /// Copies each field one-to-one; a property added to the builder must also be added here,
        /// in the live Load and in InputSnapshot, or it keeps whatever value the builder held
        /// before.
        /// </summary>
        public YuInInputSnapshotBuilder Load(YuInPlayerInput.InputSnapshot inputSnapshot)
        {
            MoveVector = inputSnapshot.MoveVector;
            LookVector = inputSnapshot.LookVector;
            ZoomAxis = inputSnapshot.ZoomAxis;
            // Copied on its own because the snapshot keeps it apart from AimCameraHold.
            IsAimCameraHold = inputSnapshot.IsAimCameraHold;

            PrimaryAttackDown = inputSnapshot.PrimaryAttackDown;
            PrimaryAttackHold = inputSnapshot.PrimaryAttackHold;

            InteractDown = inputSnapshot.InteractDown;
            InteractHold = inputSnapshot.InteractHold;

            CrouchDown = inputSnapshot.CrouchDown;
            CrouchHold = inputSnapshot.CrouchHold;

            JumpDown = inputSnapshot.JumpDown;
            JumpHold = inputSnapshot.JumpHold;

            SelectLeftDown = inputSnapshot.SelectLeftDown;
            SelectLeftHold = inputSnapshot.SelectLeftHold;

            SelectDownDown = inputSnapshot.SelectDownDown;
            SelectDownHold = inputSnapshot.SelectDownHold;

            SelectUpDown = inputSnapshot.SelectUpDown;
            SelectUpHold = inputSnapshot.SelectUpHold;

            SelectRightDown = inputSnapshot.SelectRightDown;
            SelectRightHold = inputSnapshot.SelectRightHold;

            WalkDown = inputSnapshot.WalkDown;
            WalkHold = inputSnapshot.WalkHold;

            SprintDown = inputSnapshot.SprintDown;
            SprintHold = inputSnapshot.SprintHold;

            VehicleBrakeDown = inputSnapshot.VehicleBrakeDown;
            VehicleBrakeHold = inputSnapshot.VehicleBrakeHold;

            AimCameraDown = inputSnapshot.AimCameraDown;
            AimCameraHold = inputSnapshot.AimCameraHold;

            FreeCameraDown = inputSnapshot.FreeCameraDown;
            FreeCameraHold = inputSnapshot.FreeCameraHold;

            FreeCameraResetDown = inputSnapshot.FreeCameraResetDown;
            FreeCameraResetHold = inputSnapshot.FreeCameraResetHold;

            PauseDown = inputSnapshot.PauseDown;
            PauseHold = inputSnapshot.PauseHold;

            F1Down = inputSnapshot.F1Down;
            F1Hold = inputSnapshot.F1Hold;

            F2Down = inputSnapshot.F2Down;
            F2Hold = inputSnapshot.F2Hold;

            F3Down = inputSnapshot.F3Down;
            F3Hold = inputSnapshot.F3Hold;

            F4Down = inputSnapshot.F4Down;
            F4Hold = inputSnapshot.F4Hold;

            F5Down = inputSnapshot.F5Down;
            F5Hold = inputSnapshot.F5Hold;

            F6Down = inputSnapshot.F6Down;
            F6Hold = inputSnapshot.F6Hold;

            F7Down = inputSnapshot.F7Down;
            F7Hold = inputSnapshot.F7Hold;

            F8Down = inputSnapshot.F8Down;
            F8Hold = inputSnapshot.F8Hold;

            F9Down = inputSnapshot.F9Down;
            F9Hold = inputSnapshot.F9Hold;

            F10Down = inputSnapshot.F10Down;
            F10Hold = inputSnapshot.F10Hold;

            BackspaceDown = inputSnapshot.BackspaceDown;
            BackspaceHold = inputSnapshot.BackspaceHold;

            DeleteDown = inputSnapshot.DeleteDown;
            DeleteHold = inputSnapshot.DeleteHold;

            EnterDown = inputSnapshot.EnterDown;
            EnterHold = inputSnapshot.EnterHold;

            UiSubmitDown = inputSnapshot.UiSubmitDown;
            UiSubmitHold = inputSnapshot.UiSubmitHold;

            UiCancelDown = inputSnapshot.UiCancelDown;
            UiCancelHold = inputSnapshot.UiCancelHold;

            UiClickDown = inputSnapshot.UiClickDown;
            UiClickHold = inputSnapshot.UiClickHold;

            UiRightClickDown = inputSnapshot.UiRightClickDown;
            UiRightClickHold = inputSnapshot.UiRightClickHold;

            UiMiddleClickDown = inputSnapshot.UiMiddleClickDown;
            UiMiddleClickHold = inputSnapshot.UiMiddleClickHold;

            return this;
        }

        /// <summary>
        /// Samples live actions, so it must run in the frame being captured, since
        /// WasPressedThisFrame is frame-relative; every listed field is overwritten on each call
        /// and nothing is reset beforehand.
        /// </summary>
        public YuInInputSnapshotBuilder Load(YuInPlayerInput input)
        {
            MoveVector = input.MoveVector;
            LookVector = input.LookVector;
            ZoomAxis = input.ZoomAxis;
            IsAimCameraHold = input.IsAimCameraHold;

            // These two Down flags come from the player's own IsJumpDown and IsInteractDown, while
            // their Hold flags read the Jump and Interact actions, so Down and Hold for these
            // actions have different sources.
            JumpDown = input.IsJumpDown;
            InteractDown = input.IsInteractDown;

            // Down and Hold for the same action are read back to back in the same call, so both
            // reflect the same frame.
            PrimaryAttackDown = input.PrimaryAttack.WasPressedThisFrame();
            PrimaryAttackHold = input.PrimaryAttack.IsPressed();

            InteractHold = input.Interact.IsPressed();

            // Crouch is reached through the Player map, unlike the other actions, which the player
            // exposes as direct properties.
            CrouchDown = input.Player.Crouch.WasPressedThisFrame();
            CrouchHold = input.Player.Crouch.IsPressed();

            JumpHold = input.Jump.IsPressed();

            SelectLeftDown = input.SelectLeft.WasPressedThisFrame();
            SelectLeftHold = input.SelectLeft.IsPressed();

            SelectDownDown = input.SelectDown.WasPressedThisFrame();
            SelectDownHold = input.SelectDown.IsPressed();

            SelectUpDown = input.SelectUp.WasPressedThisFrame();
            SelectUpHold = input.SelectUp.IsPressed();

            SelectRightDown = input.SelectRight.WasPressedThisFrame();
            SelectRightHold = input.SelectRight.IsPressed();

            WalkDown = input.Walk.WasPressedThisFrame();
            WalkHold = input.Walk.IsPressed();

            SprintDown = input.Sprint.WasPressedThisFrame();
            SprintHold = input.Sprint.IsPressed();

            VehicleBrakeDown = input.VehicleBrake.WasPressedThisFrame();
            VehicleBrakeHold = input.VehicleBrake.IsPressed();

            AimCameraDown = input.AimCamera.WasPressedThisFrame();
            AimCameraHold = input.AimCamera.IsPressed();

            FreeCameraDown = input.FreeCamera.WasPressedThisFrame();
            FreeCameraHold = input.FreeCamera.IsPressed();

            FreeCameraResetDown = input.FreeCameraReset.WasPressedThisFrame();
            FreeCameraResetHold = input.FreeCameraReset.IsPressed();

            // When IsPlayerInputEnabled is true PauseInPlayer drives both flags; when it is false
            // PauseInUi is read instead, so pause registers under either map while only one action
            // is consulted per call.
            var pauseAction = input.IsPlayerInputEnabled ? input.PauseInPlayer : input.PauseInUi;
            PauseDown = pauseAction.WasPressedThisFrame();
            PauseHold = pauseAction.IsPressed();

            F1Down = input.F1.WasPressedThisFrame();
            F1Hold = input.F1.IsPressed();

            F2Down = input.F2.WasPressedThisFrame();
            F2Hold = input.F2.IsPressed();

            F3Down = input.F3.WasPressedThisFrame();
            F3Hold = input.F3.IsPressed();

            F4Down = input.F4.WasPressedThisFrame();
            F4Hold = input.F4.IsPressed();

            F5Down = input.F5.WasPressedThisFrame();
            F5Hold = input.F5.IsPressed();

            F6Down = input.F6.WasPressedThisFrame();
            F6Hold = input.F6.IsPressed();

            F7Down = input.F7.WasPressedThisFrame();
            F7Hold = input.F7.IsPressed();

            F8Down = input.F8.WasPressedThisFrame();
            F8Hold = input.F8.IsPressed();

            F9Down = input.F9.WasPressedThisFrame();
            F9Hold = input.F9.IsPressed();

            F10Down = input.F10.WasPressedThisFrame();
            F10Hold = input.F10.IsPressed();

            BackspaceDown = input.Backspace.WasPressedThisFrame();
            BackspaceHold = input.Backspace.IsPressed();

            DeleteDown = input.Delete.WasPressedThisFrame();
            DeleteHold = input.Delete.IsPressed();

            EnterDown = input.Enter.WasPressedThisFrame();
            EnterHold = input.Enter.IsPressed();

            // Read through input.UI regardless of which branch was taken for pause above.
            UiSubmitDown = input.UI.Submit.WasPressedThisFrame();
            UiSubmitHold = input.UI.Submit.IsPressed();

            UiCancelDown = input.UI.Cancel.WasPressedThisFrame();
            UiCancelHold = input.UI.Cancel.IsPressed();

            UiClickDown = input.UI.Click.WasPressedThisFrame();
            UiClickHold = input.UI.Click.IsPressed();

            UiRightClickDown = input.UI.RightClick.WasPressedThisFrame();
            UiRightClickHold = input.UI.RightClick.IsPressed();

            UiMiddleClickDown = input.UI.MiddleClick.WasPressedThisFrame();
            UiMiddleClickHold = input.UI.MiddleClick.IsPressed();

            // Returning the builder lets Build be chained straight after sampling.
            return this;
        }
    }
}
