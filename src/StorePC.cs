using UnityEngine;

public class StorePC : MonoBehaviour {

	/// <summary>
	/// Start and Update are empty, so this component has no behaviour.
	/// </summary>
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
