/*
 * Binds a key code to a parameterless action that runs when Execute is called.
 */
using System;
using UnityEngine;

namespace QConsole
{
    [Serializable]
    public class HotkeyCommand
    {
        public KeyCode              KeyCode     { get; set; }
        /// <summary>
        /// Only the key code is public; the action stays private and runs only through the internal
        /// Execute.
        /// </summary>
        Action                      action      { get; set; }

        public HotkeyCommand(KeyCode keyCode, Action action)
        {
            KeyCode = keyCode;
            this.action = action;

            if( action == null )
            {
				Debug.LogError("HotkeyCommand " + keyCode + " has no method");
            }
        }

        internal void Execute()
        {
            this.action();
        }

        public override string ToString()
        {
            // Produces a label such as "Space: MethodName" from the key code and the action's
            // method name.
            return KeyCode + ": " + this.action.Method.Name;
        }
    }
}
