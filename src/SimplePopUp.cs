using UnityEngine;

public class SimplePopUp : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Only hides the popup, so the same instance can be shown again later.
	/// </summary>
	public void OkButton()
	{
		gameObject.SetActive(false);
	}
}
