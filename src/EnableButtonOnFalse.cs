/*
 * Makes the linked button clickable again whenever this component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableButtonOnFalse : MonoBehaviour {
	public Button relatedButton;

	void OnDisable () {
		relatedButton.interactable=true;
	}
}
