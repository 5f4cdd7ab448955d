// Stand-in for UnityEngine.InputSystem.Users.InputUser: users, the devices paired with them, and their actions.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem.Users
{
    /// <summary>A handle: copies refer to the same user. The default value is no user (not valid).</summary>
    public readonly struct InputUser
    {
        private static readonly Dictionary<int, List<InputDevice>> Paired = new();
        private static int _lastId;

        private readonly int _id;

        private InputUser(int id) => _id = id;

        public bool valid => Paired.ContainsKey(_id);

        /// <summary>A copy: unpairing while going through it is safe.</summary>
        public IReadOnlyList<InputDevice> pairedDevices => valid ? Paired[_id].ToArray() : System.Array.Empty<InputDevice>();

        public static InputUser CreateUserWithoutPairedDevices()
        {
            var user = new InputUser(++_lastId);
            Paired[user._id] = new List<InputDevice>();
            return user;
        }

        /// <summary>Pairs the device with the user, or with a new user when the given one is not valid.</summary>
        public static InputUser PerformPairingWithDevice(InputDevice device, InputUser user = default)
        {
            if (!user.valid) user = CreateUserWithoutPairedDevices();
            if (!Paired[user._id].Contains(device)) Paired[user._id].Add(device);
            return user;
        }

        public void UnpairDevice(InputDevice device)
        {
            if (valid) Paired[_id].Remove(device);
        }

        /// <summary>A removed device leaves every user it was paired with (the engine keeps it as a lost device).</summary>
        internal static void UnpairFromAll(InputDevice device)
        {
            foreach (var devices in Paired.Values) devices.Remove(device);
        }

        /// <summary>From now on only this user's paired devices drive the asset's actions.</summary>
        public void AssociateActionsWithUser(InputActionAsset actions)
        {
            if (actions != null) actions.User = this;
        }

        /// <summary>Control schemes select bindings, and the stand-in has none: the user's devices stay as paired.</summary>
        public void ActivateControlScheme(string schemeName) { }

        public override string ToString() => valid ? $"User #{_id}" : "<Invalid>";
    }
}
