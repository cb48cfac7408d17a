using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// UI references for one cash game lobby row, wired in the inspector.
/// </summary>
public class CashGameRow : MonoBehaviour {
    public Text bet,players,round,pId,unjoin;
    public GameObject join,joined,cancel,play;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
