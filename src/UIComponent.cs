using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of UI with a size, in world units.
/// </summary>
public class UIComponent : MonoBehaviour
{
	public float width = 1f;
	public float height = 1f;

	// 바로 아래의 UI 조각들
	public List<UIComponent> children {
		get {
			var list = new List<UIComponent>();
			foreach (Transform child in transform)
				list.AddRange(child.gameObject.GetComponents<UIComponent>());
			return list;
		}
	}
}
