/// <summary>
/// Receives the stick moves that JoystickEvent forwards from the on-screen joystick or the arrow keys.
/// </summary>
public interface JoystickEventListener {
	
	void InputEvent(float moveX, float moveY);
	
	void InputStartEvent();
	
	void InputEndEvent();
}
