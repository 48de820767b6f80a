using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The project's own button: raises ButtonDown when it is pressed down, not on release.
/// </summary>
public class Button : MonoBehaviour, IPointerDownHandler {
	public event Action<Button> ButtonDown;

	public void OnPointerDown(PointerEventData eventData) {
		if (ButtonDown != null) {
			ButtonDown(this);
		}
	}
}
