/*
 * Builds one detail row for each player row under users_parent and keeps the two lists in step. In
 * practice mode, Start first adds the local player's own row to table_num.instance.users_parent,
 * using the name in PlayerPrefs and a picture fetched by LoadUsersImage. After ten seconds,
 * showDetails copies each player row's picture, name and ticket label into a new
 * usersdetail_prefab instance and totals the tickets. Update then re-copies pictures every frame
 * and enables the result buttons at children 3 to 8, pairing rows by child index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 


public class UserDetails : MonoBehaviour {
	/// <summary>
	/// Rows are paired by child index: child j of users_parent feeds child j of usersdetail_parent,
	/// so both must keep the same order.
	/// </summary>
	public GameObject usersdetail_parent,usersdetail_prefab,users_parent;
	/// <summary>
	/// Reset only in Start, and added to by showDetails from each row's ticket_no.
	/// </summary>
	public int total_tickets;
	public Text totalTicketsText;
	// Use this for initialization
	 public IEnumerator Start () {
		// Start returns IEnumerator, so Unity runs it as a coroutine and the wait below does not
		// freeze the frame.
		total_tickets = 0;
		// The new row follows the layout that showDetails reads: the picture Image at child 0 →
		// child 0 and the name Text at child 1.
		if (PlayerPrefs.GetString ("GAME_TYPE") == "practice"){
			GameObject demo = Instantiate(table_num.instance.user_prefab);
			demo.transform.SetParent(table_num.instance.users_parent.transform,false);
			// Started as its own coroutine so Start goes on without waiting for the download.
			StartCoroutine(LoadUsersImage(PlayerPrefs.GetString("profile_pic"),demo.transform.GetChild(0).GetChild(0).gameObject));
			demo.transform.GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetString("first_name");
		}
		// showDetails runs only once, after this wait, so player rows added later get no detail
		// row.
		yield return new WaitForSeconds(10);
		showDetails ();
	}

	/// <summary>
	/// Downloads ImageUrl with WWW and sets Pic's Image sprite to the whole texture, with a (0, 0)
	/// bottom-left pivot; the using block disposes of the request afterwards.
	/// </summary>
	public IEnumerator LoadUsersImage(string ImageUrl,GameObject Pic)
		{
		using (WWW www = new WWW(ImageUrl)) {

        // Yielding the WWW object suspends the coroutine until the download finishes.
        yield return www;
		
		Pic.GetComponent<Image>().sprite = Sprite.Create (www.texture, new Rect (0, 0,www.texture.width, www.texture.height), new Vector2 (0, 0));
		}
		}
	
	// Update is called once per frame
	void Update () {
		// Both branches only ever switch buttons on; nothing here turns one off. Example: 4 player
		// rows and 3 detail rows visit j = 0, 1, 2, and with no detail rows yet the guard below
		// skips everything.
		if(PlayerPrefs.GetString ("GAME_TYPE") != "practice"){
			if (users_parent.transform.childCount > 0 && usersdetail_parent.transform.childCount > 0) {
				for (int j = 0; j < Mathf.Min (users_parent.transform.childCount, usersdetail_parent.transform.childCount); j++) {
					// Copied every frame, so a picture that loads after showDetails still reaches
					// the detail row.
					usersdetail_parent.transform.GetChild (j).GetChild (0).GetChild (0).GetComponent<Image> ().sprite = users_parent.transform.GetChild (j).GetChild (0).GetChild (0).gameObject.GetComponent<Image> ().sprite;
					// Flags map to children as follows: early_five → 3, top_line → 4, middle_line
					// → 5, bottom_line → 6, four_corners → 7, full_house → 8; only the value 1
					// enables a button.
					if (users_parent.transform.GetChild (j).gameObject.GetComponent<UsersData> ().early_five == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (3).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (users_parent.transform.GetChild (j).gameObject.GetComponent<UsersData> ().top_line == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (4).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (users_parent.transform.GetChild (j).gameObject.GetComponent<UsersData> ().middle_line == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (5).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (users_parent.transform.GetChild (j).gameObject.GetComponent<UsersData> ().bottom_line == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (6).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (users_parent.transform.GetChild (j).gameObject.GetComponent<UsersData> ().four_corners == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (7).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (users_parent.transform.GetChild (j).gameObject.GetComponent<UsersData> ().full_house == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (8).gameObject.GetComponent<Button> ().interactable = true;

					}
				}
			}
		}else{
			// In practice mode every detail row reads the same table_num.instance flags, using the
			// child mapping pff → 3, ptl → 4, pml → 5, pbl → 6, pfc → 7, pfh → 8.
			if (users_parent.transform.childCount > 0 && usersdetail_parent.transform.childCount > 0) {
				for (int j = 0; j < Mathf.Min (users_parent.transform.childCount, usersdetail_parent.transform.childCount); j++) {
					usersdetail_parent.transform.GetChild (j).GetChild (0).GetChild (0).GetComponent<Image> ().sprite = users_parent.transform.GetChild (j).GetChild (0).GetChild (0).gameObject.GetComponent<Image> ().sprite;
					if (table_num.instance.pff == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (3).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (table_num.instance.ptl == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (4).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (table_num.instance.pml == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (5).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (table_num.instance.pbl == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (6).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (table_num.instance.pfc == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (7).gameObject.GetComponent<Button> ().interactable = true;

					}
					if (table_num.instance.pfh == 1) {
						usersdetail_parent.transform.GetChild (j).GetChild (8).gameObject.GetComponent<Button> ().interactable = true;

					}
				}
			}
		}
		
	}
	/// <summary>
	/// Creates detail rows in users_parent's child order, which is what lets Update pair rows by
	/// index. Outside practice mode it reads flags and ticket_no from each row's UsersData; in
	/// practice mode it uses the shared table_num.instance flags and fixed labels.
	/// </summary>
	public void showDetails(){
		if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
		{
				foreach (Transform child in users_parent.transform) {
				GameObject usersdetail_obj = Instantiate(usersdetail_prefab);
				usersdetail_obj.transform.SetParent(usersdetail_parent.transform,false);
				usersdetail_obj.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = child.GetChild(0).GetChild(0).gameObject.GetComponent<Image>().sprite;
				usersdetail_obj.transform.GetChild(1).GetComponent<Text>().text = child.GetChild(1).gameObject.GetComponent<Text>().text;
				usersdetail_obj.transform.GetChild(2).GetComponent<Text>().text = "Ticket " + child.gameObject.GetComponent<UsersData>().ticket_no;
				if (child.gameObject.GetComponent<UsersData>().early_five == 1) {
					usersdetail_obj.transform.GetChild(3).gameObject.GetComponent<Button>().interactable = true;
				}
				if (child.gameObject.GetComponent<UsersData>().top_line == 1) {
					usersdetail_obj.transform.GetChild(4).gameObject.GetComponent<Button>().interactable = true;
				}
				if (child.gameObject.GetComponent<UsersData>().middle_line == 1) {
					usersdetail_obj.transform.GetChild(5).gameObject.GetComponent<Button>().interactable = true;
				}
				if (child.gameObject.GetComponent<UsersData>().bottom_line == 1) {
					usersdetail_obj.transform.GetChild(6).gameObject.GetComponent<Button>().interactable = true;
				}
				if (child.gameObject.GetComponent<UsersData>().four_corners == 1) {
					usersdetail_obj.transform.GetChild(7).gameObject.GetComponent<Button>().interactable = true;
				}
				if (child.gameObject.GetComponent<UsersData>().full_house == 1) {
					usersdetail_obj.transform.GetChild(8).gameObject.GetComponent<Button>().interactable = true;
				}
				// int.Parse throws FormatException on a non-numeric ticket_no, which ends
				// showDetails before the total is written. Example: rows with "2" and "3" give
				// total_tickets 5 and the text "5 Tickets".
				total_tickets = total_tickets + int.Parse(child.gameObject.GetComponent<UsersData>().ticket_no);
			}
				totalTicketsText.text = total_tickets + " Tickets";

		}else{
				foreach (Transform child in users_parent.transform) {
				GameObject usersdetail_obj1 = Instantiate(usersdetail_prefab);
				usersdetail_obj1.transform.SetParent(usersdetail_parent.transform,false);
				usersdetail_obj1.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = child.GetChild(0).GetChild(0).gameObject.GetComponent<Image>().sprite;
				usersdetail_obj1.transform.GetChild(1).GetComponent<Text>().text = child.GetChild(1).gameObject.GetComponent<Text>().text;
				// Practice rows are all labelled as one ticket and are not added to total_tickets.
				usersdetail_obj1.transform.GetChild(2).GetComponent<Text>().text = "Ticket 1";
				if (table_num.instance.pff == 1) {
					usersdetail_obj1.transform.GetChild(3).gameObject.GetComponent<Button>().interactable = true;
				}
				if (table_num.instance.ptl == 1) {
					usersdetail_obj1.transform.GetChild(4).gameObject.GetComponent<Button>().interactable = true;
				}
				if (table_num.instance.pml == 1) {
					usersdetail_obj1.transform.GetChild(5).gameObject.GetComponent<Button>().interactable = true;
				}
				if (table_num.instance.pbl == 1) {
					usersdetail_obj1.transform.GetChild(6).gameObject.GetComponent<Button>().interactable = true;
				}
				if (table_num.instance.pfc == 1) {
					usersdetail_obj1.transform.GetChild(7).gameObject.GetComponent<Button>().interactable = true;
				}
				if (table_num.instance.pfh == 1) {
					usersdetail_obj1.transform.GetChild(8).gameObject.GetComponent<Button>().interactable = true;
				}
				
			}
			totalTicketsText.text = "1 Ticket";
		}
	}
}
