// Written by hand in the shape of the Input System's generated class for YuIn_Input_InputSystem_Actions.inputactions:
// a Player map of 34 actions and a UI map of 6, with no bindings (the device side sets the values).
using UnityEngine;
using UnityEngine.InputSystem;

namespace Solbetor.ExtInput
{
    public partial class YuIn_Input_InputSystem_Actions
    {
        /// <summary>
        /// Set once, in the constructor, and never replaced, so every map and action reached
        /// through this wrapper lives in this one asset.
        /// </summary>
        public InputActionAsset asset { get; }

        /// <summary>
        /// Each construction builds a fresh asset, so two wrappers hold separate actions that are
        /// enabled and read independently of each other.
        /// </summary>
        public YuIn_Input_InputSystem_Actions()
        {
            // CreateInstance makes an in-memory asset rather than loading one from the project,
            // which is why every map and action has to be added by code below.
            asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.name = "YuIn_Input_InputSystem_Actions";

            // Player
            m_Player = asset.AddActionMap("Player");
            // Move and Look expect a Vector2 control and are meant to be read with
            // ReadValue<Vector2>; Zoom, LookHorizontal and LookVertical expect Axis and are read
            // as float.
            m_Player_Move = m_Player.AddAction("Move", InputActionType.Value, expectedControlLayout: "Vector2");
            m_Player_Look = m_Player.AddAction("Look", InputActionType.Value, expectedControlLayout: "Vector2");
            m_Player_Zoom = m_Player.AddAction("Zoom", InputActionType.Value, expectedControlLayout: "Axis");
            m_Player_LookHorizontal = m_Player.AddAction("LookHorizontal", InputActionType.Value, expectedControlLayout: "Axis");
            m_Player_LookVertical = m_Player.AddAction("LookVertical", InputActionType.Value, expectedControlLayout: "Axis");
            // Button actions are meant to be read as pressed or released, for example with
            // IsPressed or WasPressedThisFrame, rather than as a continuous value.
            m_Player_Jump = m_Player.AddAction("Jump", InputActionType.Button);
            m_Player_Crouch = m_Player.AddAction("Crouch", InputActionType.Button);
            m_Player_Sprint = m_Player.AddAction("Sprint", InputActionType.Button);
            m_Player_Walk = m_Player.AddAction("Walk", InputActionType.Button);
            m_Player_Interact = m_Player.AddAction("Interact", InputActionType.Button);
            m_Player_PrimaryAttack = m_Player.AddAction("PrimaryAttack", InputActionType.Button);
            m_Player_AimCamera = m_Player.AddAction("AimCamera", InputActionType.Button);
            m_Player_FreeCamera = m_Player.AddAction("FreeCamera", InputActionType.Button);
            m_Player_FreeCameraReset = m_Player.AddAction("FreeCameraReset", InputActionType.Button);
            m_Player_VehicleBrake = m_Player.AddAction("VehicleBrake", InputActionType.Button);
            m_Player_SelectLeft = m_Player.AddAction("SelectLeft", InputActionType.Button);
            m_Player_SelectRight = m_Player.AddAction("SelectRight", InputActionType.Button);
            m_Player_SelectUp = m_Player.AddAction("SelectUp", InputActionType.Button);
            m_Player_SelectDown = m_Player.AddAction("SelectDown", InputActionType.Button);
            // The F1 to F10, KeyP, Backspace, Delete and Enter actions are named after keys, but
            // nothing here ties them to those keys; only the names tell them apart.
            m_Player_F1 = m_Player.AddAction("F1", InputActionType.Button);
            m_Player_F2 = m_Player.AddAction("F2", InputActionType.Button);
            m_Player_F3 = m_Player.AddAction("F3", InputActionType.Button);
            m_Player_F4 = m_Player.AddAction("F4", InputActionType.Button);
            m_Player_F5 = m_Player.AddAction("F5", InputActionType.Button);
            m_Player_F6 = m_Player.AddAction("F6", InputActionType.Button);
            m_Player_F7 = m_Player.AddAction("F7", InputActionType.Button);
            m_Player_F8 = m_Player.AddAction("F8", InputActionType.Button);
            m_Player_F9 = m_Player.AddAction("F9", InputActionType.Button);
            m_Player_F10 = m_Player.AddAction("F10", InputActionType.Button);
            m_Player_KeyP = m_Player.AddAction("KeyP", InputActionType.Button);
            m_Player_Backspace = m_Player.AddAction("Backspace", InputActionType.Button);
            m_Player_Delete = m_Player.AddAction("Delete", InputActionType.Button);
            m_Player_Enter = m_Player.AddAction("Enter", InputActionType.Button);
            // Action names need only be unique within a map, so this Pause and the UI map's Pause
            // are separate actions with separate state; enabling one map leaves the other's Pause
            // silent.
            m_Player_Pause = m_Player.AddAction("Pause", InputActionType.Button);

            // UI
            m_UI = asset.AddActionMap("UI");
            // Pause, Submit, Cancel and the three clicks form a second map that is enabled and
            // disabled on its own through UIActions.
            m_UI_Pause = m_UI.AddAction("Pause", InputActionType.Button);
            m_UI_Submit = m_UI.AddAction("Submit", InputActionType.Button);
            m_UI_Cancel = m_UI.AddAction("Cancel", InputActionType.Button);
            m_UI_Click = m_UI.AddAction("Click", InputActionType.Button);
            m_UI_RightClick = m_UI.AddAction("RightClick", InputActionType.Button);
            m_UI_MiddleClick = m_UI.AddAction("MiddleClick", InputActionType.Button);
        }

        /// <summary>
        /// Enabling the asset enables both maps at once; to have only one active, use Player.Enable
        /// or UI.Enable instead.
        /// </summary>
        public void Enable()
        {
            asset.Enable();
        }

        /// <summary>
        /// Disables every action in both maps, so the next read returns default values until they
        /// are enabled again.
        /// </summary>
        public void Disable()
        {
            asset.Disable();
        }

        // Player
        private readonly InputActionMap m_Player;
        /// <summary>
        /// Readonly fields assigned once in the constructor; the struct views below hand out these
        /// same action objects, so a callback added through one view is seen through any other.
        /// </summary>
        private readonly InputAction m_Player_Move;
        private readonly InputAction m_Player_Look;
        private readonly InputAction m_Player_Zoom;
        private readonly InputAction m_Player_LookHorizontal;
        private readonly InputAction m_Player_LookVertical;
        private readonly InputAction m_Player_Jump;
        private readonly InputAction m_Player_Crouch;
        private readonly InputAction m_Player_Sprint;
        private readonly InputAction m_Player_Walk;
        private readonly InputAction m_Player_Interact;
        private readonly InputAction m_Player_PrimaryAttack;
        private readonly InputAction m_Player_AimCamera;
        private readonly InputAction m_Player_FreeCamera;
        private readonly InputAction m_Player_FreeCameraReset;
        private readonly InputAction m_Player_VehicleBrake;
        private readonly InputAction m_Player_SelectLeft;
        private readonly InputAction m_Player_SelectRight;
        private readonly InputAction m_Player_SelectUp;
        private readonly InputAction m_Player_SelectDown;
        private readonly InputAction m_Player_F1;
        private readonly InputAction m_Player_F2;
        private readonly InputAction m_Player_F3;
        private readonly InputAction m_Player_F4;
        private readonly InputAction m_Player_F5;
        private readonly InputAction m_Player_F6;
        private readonly InputAction m_Player_F7;
        private readonly InputAction m_Player_F8;
        private readonly InputAction m_Player_F9;
        private readonly InputAction m_Player_F10;
        private readonly InputAction m_Player_KeyP;
        private readonly InputAction m_Player_Backspace;
        private readonly InputAction m_Player_Delete;
        private readonly InputAction m_Player_Enter;
        private readonly InputAction m_Player_Pause;

        /// <summary>
        /// A light view that holds only the wrapper reference; creating one on every access
        /// allocates nothing on the heap, and all copies point at the same actions.
        /// </summary>
        public struct PlayerActions
        {
            private YuIn_Input_InputSystem_Actions m_Wrapper;

            public PlayerActions(YuIn_Input_InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
            public InputAction @Move => m_Wrapper.m_Player_Move;
            public InputAction @Look => m_Wrapper.m_Player_Look;
            public InputAction @Zoom => m_Wrapper.m_Player_Zoom;
            public InputAction @LookHorizontal => m_Wrapper.m_Player_LookHorizontal;
            public InputAction @LookVertical => m_Wrapper.m_Player_LookVertical;
            public InputAction @Jump => m_Wrapper.m_Player_Jump;
            public InputAction @Crouch => m_Wrapper.m_Player_Crouch;
            public InputAction @Sprint => m_Wrapper.m_Player_Sprint;
            public InputAction @Walk => m_Wrapper.m_Player_Walk;
            public InputAction @Interact => m_Wrapper.m_Player_Interact;
            public InputAction @PrimaryAttack => m_Wrapper.m_Player_PrimaryAttack;
            public InputAction @AimCamera => m_Wrapper.m_Player_AimCamera;
            public InputAction @FreeCamera => m_Wrapper.m_Player_FreeCamera;
            public InputAction @FreeCameraReset => m_Wrapper.m_Player_FreeCameraReset;
            public InputAction @VehicleBrake => m_Wrapper.m_Player_VehicleBrake;
            public InputAction @SelectLeft => m_Wrapper.m_Player_SelectLeft;
            public InputAction @SelectRight => m_Wrapper.m_Player_SelectRight;
            public InputAction @SelectUp => m_Wrapper.m_Player_SelectUp;
            public InputAction @SelectDown => m_Wrapper.m_Player_SelectDown;
            public InputAction @F1 => m_Wrapper.m_Player_F1;
            public InputAction @F2 => m_Wrapper.m_Player_F2;
            public InputAction @F3 => m_Wrapper.m_Player_F3;
            public InputAction @F4 => m_Wrapper.m_Player_F4;
            public InputAction @F5 => m_Wrapper.m_Player_F5;
            public InputAction @F6 => m_Wrapper.m_Player_F6;
            public InputAction @F7 => m_Wrapper.m_Player_F7;
            public InputAction @F8 => m_Wrapper.m_Player_F8;
            public InputAction @F9 => m_Wrapper.m_Player_F9;
            public InputAction @F10 => m_Wrapper.m_Player_F10;
            public InputAction @KeyP => m_Wrapper.m_Player_KeyP;
            public InputAction @Backspace => m_Wrapper.m_Player_Backspace;
            public InputAction @Delete => m_Wrapper.m_Player_Delete;
            public InputAction @Enter => m_Wrapper.m_Player_Enter;
            public InputAction @Pause => m_Wrapper.m_Player_Pause;
            /// <summary>
            /// Returns the Player map itself, so Enable, Disable and enabled below act on this map
            /// alone and leave UI untouched.
            /// </summary>
            public InputActionMap Get() { return m_Wrapper.m_Player; }
            public void Enable() { Get().Enable(); }
            public void Disable() { Get().Disable(); }
            /// <summary>
            /// Reflects the map's own enabled state, which is true only when the map has been
            /// enabled, either directly or through the asset.
            /// </summary>
            public bool enabled => Get().enabled;
            /// <summary>
            /// Lets a PlayerActions value be passed wherever an InputActionMap is expected, by way
            /// of Get.
            /// </summary>
            public static implicit operator InputActionMap(PlayerActions set) { return set.Get(); }
        }

        /// <summary>
        /// Builds a new view on each access; this is cheap because the view holds nothing but the
        /// reference to this wrapper.
        /// </summary>
        public PlayerActions @Player => new PlayerActions(this);

        // UI
        private readonly InputActionMap m_UI;
        private readonly InputAction m_UI_Pause;
        private readonly InputAction m_UI_Submit;
        private readonly InputAction m_UI_Cancel;
        private readonly InputAction m_UI_Click;
        private readonly InputAction m_UI_RightClick;
        private readonly InputAction m_UI_MiddleClick;

        /// <summary>
        /// Mirrors PlayerActions for the UI map, with the same rules: a default value has no
        /// wrapper, and every copy shares the same actions.
        /// </summary>
        public struct UIActions
        {
            private YuIn_Input_InputSystem_Actions m_Wrapper;

            public UIActions(YuIn_Input_InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
            public InputAction @Pause => m_Wrapper.m_UI_Pause;
            public InputAction @Submit => m_Wrapper.m_UI_Submit;
            public InputAction @Cancel => m_Wrapper.m_UI_Cancel;
            public InputAction @Click => m_Wrapper.m_UI_Click;
            public InputAction @RightClick => m_Wrapper.m_UI_RightClick;
            public InputAction @MiddleClick => m_Wrapper.m_UI_MiddleClick;
            /// <summary>
            /// Returns the UI map, so Enable and Disable here affect only its six actions.
            /// </summary>
            public InputActionMap Get() { return m_Wrapper.m_UI; }
            public void Enable() { Get().Enable(); }
            public void Disable() { Get().Disable(); }
            public bool enabled => Get().enabled;
            /// <summary>
            /// Lets a UIActions value stand wherever an InputActionMap is expected.
            /// </summary>
            public static implicit operator InputActionMap(UIActions set) { return set.Get(); }
        }

        /// <summary>
        /// A fresh view on each access, pointing at the same UI map every time.
        /// </summary>
        public UIActions @UI => new UIActions(this);
    }
}
