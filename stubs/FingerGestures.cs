// Stand-in for the FingerGestures input library: the drag and swipe gestures PageView receives as OnDrag/OnSwipe messages, their enums, and the FingerGestures component.
using UnityEngine;

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
}

/// <summary>
/// One step of a drag: TotalMove is measured from where the drag started, DeltaMove since the
/// previous step (screen pixels).
/// </summary>
public class DragGesture
{
	public ContinuousGesturePhase Phase;
	public Vector2 TotalMove;
	public Vector2 DeltaMove;

	public DragGesture()
	{
	}

	public DragGesture(ContinuousGesturePhase phase, Vector2 totalMove, Vector2 deltaMove)
	{
		Phase = phase;
		TotalMove = totalMove;
		DeltaMove = deltaMove;
	}
}

public class SwipeGesture
{
	public FingerGestures.SwipeDirection Direction;

	public SwipeGesture()
	{
	}

	public SwipeGesture(FingerGestures.SwipeDirection direction)
	{
		Direction = direction;
	}
}

/// <summary>
/// The library's component; the gestures are delivered to the object that holds it.
/// </summary>
public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down,
	}
}
