using UnityEngine;

/// <summary>
/// Picks the warriors of a dino: villagers dragged onto its slots.
/// </summary>
public class WarriorSelectionDialog : UIIcon
{
	public Transform scrollAdder;
	public BoxCollider2D slot1;
	public BoxCollider2D slot2;
	public WarriorDropArea dropArea1;
	public bool isDragging;

	public bool isDraggingItem()
	{
		return isDragging;
	}
}
