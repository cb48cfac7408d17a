using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Resizes the grid cells every frame so they follow resolution changes; a 1920-wide screen gives
/// cells about 536 px wide.
/// </summary>
public class userdetailgridcontroller : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		gameObject.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (Screen.width/3.58f , Screen.height/3.05f);

	}
}
