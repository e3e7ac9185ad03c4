// Stand-in for the CnControls on-screen joystick package: named axes whose values the host sets.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        // The axis value the host last set, 0 for an axis never set.
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // Host API: what the joystick behind this axis reports until set again.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }
}
