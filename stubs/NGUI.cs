// Stand-in for the NGUI joystick control: its position is the stick's deflection, each axis
// from -1 to 1, set by the start or a test.
public class UIJoystick : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector2 position;
}
