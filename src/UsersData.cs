using UnityEngine;

/// <summary>
/// One player's row data. A prize field equal to 1 means that prize is won; any other value means
/// it is not.
/// </summary>
public class UsersData : MonoBehaviour {
    public string uid, lname,ticket_no;
    public int early_five, top_line, middle_line, bottom_line, four_corners, full_house;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
