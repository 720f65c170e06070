// A stand-in for Unity's Input System package, not the package: actions read from the keyboard stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;
    }

    public class InputActionAsset
    {
        readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();

        public void Add(InputAction action)
        {
            actions[action.name] = action;
        }

        public InputAction this[string actionNameOrId] => actions.TryGetValue(actionNameOrId, out var action) ? action
            : throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}'");
    }

    /// <summary>
    /// A 2D composite of four keys, normalized on the diagonal.
    /// </summary>
    public class InputAction
    {
        readonly KeyCode up, down, left, right;

        public InputAction(string name, KeyCode up, KeyCode down, KeyCode left, KeyCode right)
        {
            this.name = name;
            this.up = up;
            this.down = down;
            this.left = left;
            this.right = right;
        }

        public string name { get; }

        /// <summary>
        /// This stub reads the keys whenever it is called and has no enabled state, whereas a real
        /// InputAction returns the default value until it is enabled.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            var value = new Vector2(Axis(right, left), Axis(up, down));
            return (TValue)(object)(value.x != 0 && value.y != 0 ? value * (1 / MathF.Sqrt(2)) : value);
        }

        static float Axis(KeyCode plus, KeyCode minus) => (Input.GetKey(plus) ? 1 : 0) - (Input.GetKey(minus) ? 1 : 0);
    }
}
