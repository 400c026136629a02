// Stand-in for the Safe Area helper asset (Crystal.SafeArea): the device whose safe area the editor simulates.
using UnityEngine;

namespace Crystal
{
    public class SafeArea
    {
        public enum SimDevice { None, iPhoneX, iPhoneXsMax, Pixel3XL_LSL, Pixel3XL_LSR }

        public static SimDevice Sim = SimDevice.None;

        static SafeArea()
        {
            EngineHost.Resetting += () => Sim = SimDevice.None;
        }
    }
}
