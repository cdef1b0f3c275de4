// A stand-in for the touch-joystick package: the controller that Player reads, and a joystick whose
// Horizontal and Vertical axes are the drag that the example sets, as a finger would.
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
	public abstract float GetAxis (string axisName);
}

public class CNJoystick : CNAbstractController
{
	public Vector2 drag;

	public override float GetAxis (string axisName)
	{
		return axisName == "Horizontal" ? drag.x : axisName == "Vertical" ? drag.y : 0;
	}
}
