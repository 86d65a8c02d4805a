// Stand-in for the CN Controls joystick plug-in: with no on-screen joystick in this project, an axis
// is the engine's axis of that name.
namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => UnityEngine.Input.GetAxis(axisName);
    }
}
