/// <summary>
/// Receives the A and B button presses that ButtonEvent forwards from a tk2dButton or the Z/X keys.
/// </summary>
public interface ButtonEventListener {
	
	void AButtonDownEvent();
	
	void AButtonUpEvent();
	
	void BButtonDownEvent();
	
	void BButtonUpEvent();
}
