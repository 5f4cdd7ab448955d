// Stand-in for UnityEngine.InputSystem.InputActionMap and InputActionAsset: named groups of actions enabled together.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Users;

namespace UnityEngine.InputSystem
{
    public sealed class InputActionMap
    {
        private readonly List<InputAction> _actions = new();

        public InputActionMap(string name = null) => this.name = name;

        public string name { get; }
        public InputActionAsset asset { get; internal set; }
        /// <summary>True while any of its actions is enabled (one may be enabled on its own).</summary>
        public bool enabled => _actions.Any(a => a.enabled);

        /// <summary>
        /// The layout is ignored; unlike the Input System, this accepts an empty or duplicate name
        /// and adding to an enabled map. FindAction then gives the first of equal names.
        /// </summary>
        public InputAction AddAction(string name, InputActionType type = default, string expectedControlLayout = null)
        {
            var action = new InputAction(name, type) { actionMap = this };
            _actions.Add(action);
            return action;
        }

        /// <summary>
        /// Matches names only, ignoring case; the library's FindAction also takes an action's id.
        /// </summary>
        public InputAction FindAction(string actionNameOrId) =>
            _actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase));

        public void Enable()
        {
            foreach (var a in _actions) a.Enable();
        }

        public void Disable()
        {
            foreach (var a in _actions) a.Disable();
        }
    }

    public class InputActionAsset : ScriptableObject
    {
        private readonly List<InputActionMap> _maps = new();

        /// <summary>The user whose paired devices alone drive these actions (InputUser.AssociateActionsWithUser).</summary>
        internal InputUser User { get; set; }

        /// <summary>An action by name ("Jump") or by map and name ("Player/Jump"), in any map.</summary>
        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException($"No action '{actionNameOrId}' in {name}.");

        public InputActionMap AddActionMap(string name)
        {
            var map = new InputActionMap(name) { asset = this };
            _maps.Add(map);
            return map;
        }

        public InputActionMap FindActionMap(string nameOrId) =>
            _maps.FirstOrDefault(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase));

        public InputAction FindAction(string actionNameOrId)
        {
            var slash = actionNameOrId.IndexOf('/');
            if (slash >= 0) return FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            return _maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a != null);
        }

        public void Enable()
        {
            foreach (var m in _maps) m.Enable();
        }

        public void Disable()
        {
            foreach (var m in _maps) m.Disable();
        }
    }
}
