using UnityEngine;

/// <summary>
/// If you have a game where you can place items into containers, you will need a DragDropRoot script on a root that
/// will contain all the drag-dropped items. This is necessary to get around a Unity 3.5 bug puts dragged objects
/// into whichever panel they are currently under. Once there, the UIPanel no longer affects the dragged widget.
/// Parenting the dragged object onto DragDropRoot and changing its depth to (depthOfTheContainer) + 1 should solve
/// the problem.
/// </summary>

public class DragDropRoot : MonoBehaviour
{
	/// <summary>
	/// Static, so the most recently awakened DragDropRoot wins. It is null until one has awakened.
	/// </summary>
	static public Transform root;
	
	protected virtual void Awake () { root = transform; }
}
