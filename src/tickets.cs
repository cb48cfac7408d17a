/*
 * Start creates 27 cells under _game_parent and treats them as three rows of nine (indices 0–8,
 * 9–17, 18–26). It picks five cells per row, tags each with its column number 1 to 9, and gives
 * each a value from that column's band of ten. Every value is distinct from all values in the
 * static num_array, and values rise from the top row to the bottom. Update disables the six claim
 * buttons under this object as the matching table_num.instance flags turn true. OnButtonClick
 * checks the cells tagged "matched" against the clicked pattern, then either sends a claim through
 * NetworkUtility or, in practice mode, records it on table_num.instance.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class tickets : MonoBehaviour {

	/// <summary>
	/// Child index encodes position: indices 0–8, 9–17 and 18–26 are the three rows, and index % 9
	/// + 1 is the column tag.
	/// </summary>
	public Transform _game_parent;
	public GameObject _game_prefabs;
	public int randomNumber;
	public int r;
	/// <summary>
	/// Static, so it is shared by every tickets instance and is not cleared here; it gathers all
	/// values drawn so far, which keeps values distinct across tickets. At 15 draws per ticket, its
	/// 45 slots fill after three tickets.
	/// </summary>
	public static int[] num_array = new int[45];
	public int count;
	public static int array_val;
	/// <summary>
	/// Set when the drawn cell's row already has five tags; Start then repeats the same draw slot.
	/// </summary>
	public bool val;
	public bool val1;
	public int[] numbers = new int[15];
	/// <summary>
	/// In FourCorners, array1 gets the bottom row's five tagged cell indices and array below gets
	/// the top row's, in left-to-right order.
	/// </summary>
	public int[] array1 = new int[5];
	public int[] array = new int[5];
	/// <summary>
	/// Each pN holds up to three values for column N, one per tagged cell in that column; unused
	/// slots stay 0 and sort to the end, where they are never read.
	/// </summary>
	public int[] p1 = new int[3]; //For Column 1st Tag
	public int[] p2 = new int[3]; //For Column  2nd Tag
	public int[] p3 = new int[3]; //For Column 3rd Tag
	public int[] p4 = new int[3]; //For Column 4th Tag
	public int[] p5 = new int[3]; //For Column 5th Tag
	public int[] p6 = new int[3]; //For Column 6th Tag
	public int[] p7 = new int[3]; //For Column 7th Tag
	public int[] p8 = new int[3]; //For Column 8th Tag
	public int[] p9 = new int[3]; //For Column 9th Tag
	
	void Start () {
		for (int c = 0; c < 27;c++){
			GameObject Game_obj = Instantiate(_game_prefabs);
			
			Game_obj.transform.SetParent(_game_parent,false);
		}
		// Dash-delimited record of drawn indices, e.g. "-3-17-"; searching for "-1-" cannot match
		// inside "-17-", so no index is accepted twice.
		string no_match = "-";
		for (int a = 0; a < 15; a++) {
			randomNumber = UnityEngine.Random.Range (0,27);
			
			while (no_match.Contains ("-" + randomNumber.ToString () + "-")) {
				randomNumber = UnityEngine.Random.Range (0,27);
			}
			
			// The index is recorded even if its row turns out to be full, so a rejected cell is
			// never drawn again.
			no_match = no_match + randomNumber.ToString () + "-";
			
			numbers [a] = randomNumber;
		
			// A cell is tagged only while its row has fewer than five tags. Since each row takes
			// at most five and 15 cells are accepted, every row ends with exactly five.
			if (randomNumber < 9) { //Column 1
				int p = 0;
				for (int i = 0; i < 9; i++) {
					if (_game_parent.GetChild (i).gameObject.tag != "Untagged") {
						p++;
					}
				}
				if (p < 5) {
						// The loop finds m = randomNumber + 1, the column, and uses it as the tag,
						// so index 4 gets "5"; row 2 offsets by 9 and row 3 by 18. Tags "1" to "9"
						// must exist in the project's tag list, because Unity rejects undefined
						// tags.
						for (int m = 1; m <= 9; m++) { //Column 1
							if (randomNumber + 1 == m) {
								_game_parent.GetChild (randomNumber).gameObject.tag = string.Empty + m;
							}
						}
				}else
				{
					val = true;
				}
			}
				if (randomNumber >= 9 && randomNumber < 18) { //Column 2
				int	h =0;
				for (int v = 9; v <18; v++) { 
					if (_game_parent.GetChild (v).gameObject.tag != "Untagged") {
						h++;
					}
				}
				if (h < 5) {
						for (int l = 1; l <= 9; l++) { //Column 2
							if (randomNumber + 1 == l + 9) {
								_game_parent.GetChild (randomNumber).gameObject.tag = string.Empty + l;
							}
						}
				}else
				{
					val = true;
				}
			}
				if (randomNumber >= 18 && randomNumber < 27) { //Column 3
				int k =0;
				for (int s =18; s < 27; s++) { 
					if (_game_parent.GetChild (s).gameObject.tag != "Untagged") {
						k++;
					}
				}
				if (k < 5) {
						for (int r = 1; r <= 9; r++) { //Column 3
							if (randomNumber + 1 == r + 9 + 9) {
								_game_parent.GetChild (randomNumber).gameObject.tag = string.Empty + r;
							}
						}
				}else
				{
					val = true;
				}
			}
			if(val)
			{
				// Stepping a back makes the loop overwrite numbers[a] with a new draw, so numbers
				// ends up holding only accepted cells.
				a--;
				val = false;
			}
		}
		
		// This second pass goes column by column: each chosen cell tagged q gets a value from band
		// q, from 1–10 for q = 1 up to 81–90 for q = 9, because Random.Range's int upper bound is
		// exclusive. Values land in pq in the order their cells appear in numbers.
		for (int q = 1; q < 10; q++) {
			int j = 0;
				
				for (int t = 0; t < 15; t++) {
						
					if (_game_parent.GetChild (numbers [t]).gameObject.tag == string.Empty + q) {
					
						if (q == 1) {
							int rand1 = UnityEngine.Random.Range (1, 11); //Range for all cloumns
							count =0;
							// Count reaches the length of num_array only when rand1 appears nowhere
							// in it. Empty slots hold 0, and 0 is never drawn.
							for(int e =0; e< num_array.Length;e++)
							{	if(num_array[e] != rand1)
								{
									count ++;
								}
							}
							// A value is stored only if no num_array slot holds it; otherwise t--
							// revisits the same cell and draws again.
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand1;
								array_val++;
									p1 [j] = rand1; 
								j++;
							}
							else
							{
								t--;
							}
						}
						
						if (q == 2) {
				
							int rand2 = UnityEngine.Random.Range (11, 21);//Range for all cloumns
							count =0;
							for(int z =0; z< num_array.Length;z++)
							{	if(num_array[z] != rand2)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand2;
								array_val++;
									p2 [j] = rand2; 
								j++;
							}
							else
							{
								t--;
							}
						}
						
						if (q == 3) {
					
							int rand3 = UnityEngine.Random.Range (21, 31);//Range for all cloumns
							count =0;
							for(int u =0; u< num_array.Length;u++)
							{	if(num_array[u] != rand3)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand3;
								array_val++;
									p3 [j] = rand3; 	
								j++;
							}
							else
							{
								t--;
							}
						}
						if (q == 4) {

							int rand4 = UnityEngine.Random.Range (31, 41);//Range for all cloumns
							count =0;
							for(int aa =0; aa< num_array.Length;aa++)
							{	if(num_array[aa] != rand4)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand4;
								array_val++;
									p4 [j] = rand4; 
								j++;
							}
							else
							{
								t--;
							}
						}
						if (q == 5) {
			
							int rand5 = UnityEngine.Random.Range (41, 51);//Range for all cloumns
							count  =0;
							for(int bb =0; bb< num_array.Length;bb++)
							{	if(num_array[bb] != rand5)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand5;
								array_val++;
									p5 [j] = rand5; 
								j++;
							}
							else
							{
								t--;
							}
						}
						if (q == 6) {

							int rand6 = UnityEngine.Random.Range (51, 61);//Range for all cloumns
							count =0;
							for(int cc =0; cc< num_array.Length;cc++)
							{	if(num_array[cc] != rand6)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand6;
								array_val++;
									p6 [j] = rand6; 
								j++;
							}
							else
							{
								t--;
							}
						}
						if (q == 7) {
						
							int rand7 = UnityEngine.Random.Range (61, 71);//Range for all cloumns
							count =0;
							for(int dd =0; dd< num_array.Length;dd++)
							{	if(num_array[dd] != rand7)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand7;
								array_val++;
									p7 [j] = rand7; 
								j++;
							}
							else
							{
								t--;
							}
						}
						if (q == 8) {
					
							int rand8 = UnityEngine.Random.Range (71, 81);//Range for all cloumns
							count =0;
							for(int ee =0; ee< num_array.Length;ee++)
							{	if(num_array[ee] != rand8)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand8;
								array_val++;
									p8 [j] = rand8; 
								j++;
							}
							else
							{
								t--;
							}
						}
						if (q == 9) {
			
							int rand9 = UnityEngine.Random.Range (81, 91);//Range for all cloumns
							count =0;
							for(int ff =0; ff< num_array.Length;ff++)
							{	if(num_array[ff] != rand9)
								{
									count ++;
								}
							}
							if(count >=num_array.Length)
							{
								num_array[array_val] = rand9;
								array_val++;
									p9 [j] = rand9; 
								j++;
							}
							else
							{
								t--;
							}							
						}
					}
				}
		}	
		
		// Sort followed by Reverse leaves each array in descending order and moves unused zeros to
		// the end.
		Array.Sort(p1);
		Array.Reverse(p1);
		Array.Sort(p2);
		Array.Reverse(p2);
		Array.Sort(p3);
		Array.Reverse(p3);
		Array.Sort(p4);
		Array.Reverse(p4);
		Array.Sort(p5);
		Array.Reverse(p5);
		Array.Sort(p6);
		Array.Reverse(p6);
		Array.Sort(p7);
		Array.Reverse(p7);
		Array.Sort(p8);
		Array.Reverse(p8);
		Array.Sort(p9);
		Array.Reverse(p9);
		Array.Sort(numbers);
		Array.Reverse(numbers);

		// Because numbers is now descending, bottom-row cells are met first, and the g-th cell met
		// in column a1 takes the g-th largest value, so values rise from top to bottom. Example:
		// column 1 cells 0 and 18 with p1 {7, 3, 0} give cell 18 the value 7 and cell 0 the value
		// 3.
		for (int a1 = 1; a1 < 10;a1++)
			{
			int g = 0;
			for(int y  = 0;y < 15; y++) 
				{
					if(_game_parent.GetChild(numbers[y]).gameObject.tag == string.Empty+a1)
					{
						if (a1 == 1) {
							r = p1 [g];
						}
						else if (a1 == 2) {
						r = p2 [g];
					}
						else if (a1 == 3) {
						r = p3 [g];  
					}
						else if (a1 == 4) {
						r = p4 [g];
					}
					else if (a1 == 5) {
						r = p5 [g];
					}
					else if (a1 == 6) {
						r = p6 [g];
					}
					else if (a1 == 7) {
						r = p7 [g];
					}
					else if (a1 == 8) {
						r = p8 [g];
					}
					else if (a1 == 9) {
						r = p9 [g];
					}
							_game_parent.GetChild(numbers[y]).GetChild(0).GetComponent<Text>().text = string.Empty +r;	
							_game_parent.GetChild(numbers[y]).GetComponent<Button>().interactable = true;
							g++;
				}
			}
		}
	}
	/// <summary>
	/// Each frame, every true flag disables one button among this object's children, shows that
	/// button's child 2 and hides its child 3. The mapping is ff → child 1, tl → 2, ml → 3, bl → 4,
	/// fc → 5, fh → 6. Nothing here undoes this when a flag turns false.
	/// </summary>
	void Update()
	{
		if (table_num.instance.ff == true) {
			transform.GetChild(1).GetComponent<Button> ().interactable = false;
			transform.GetChild(1).GetChild(2).gameObject.SetActive (true);
			transform.GetChild (1).GetChild (3).gameObject.SetActive (false);
		}
		if (table_num.instance.tl == true) {
			transform.GetChild(2).GetComponent<Button> ().interactable = false;
			transform.GetChild(2).GetChild(2).gameObject.SetActive (true);
			transform.GetChild (2).GetChild (3).gameObject.SetActive (false);
		}
		if (table_num.instance.ml == true) {
			transform.GetChild(3).GetComponent<Button> ().interactable = false;
			transform.GetChild(3).GetChild(2).gameObject.SetActive (true);
			transform.GetChild (3).GetChild (3).gameObject.SetActive (false);
		}
		if (table_num.instance.bl == true) {
			transform.GetChild(4).GetComponent<Button> ().interactable = false;
			transform.GetChild(4).GetChild(2).gameObject.SetActive (true);
			transform.GetChild (4).GetChild (3).gameObject.SetActive (false);
		}
		if (table_num.instance.fc == true) {
			transform.GetChild(5).GetComponent<Button> ().interactable = false;
			transform.GetChild(5).GetChild(2).gameObject.SetActive (true);
			transform.GetChild (5).GetChild (3).gameObject.SetActive (false);
		}
		if (table_num.instance.fh == true) {
			transform.GetChild(6).GetComponent<Button> ().interactable = false;
			transform.GetChild(6).GetChild(2).gameObject.SetActive (true);
			transform.GetChild (6).GetChild (3).gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Dispatches on the clicked button's GameObject name; any name outside the six cases does
	/// nothing. Outside practice mode, a passing check shows btn child 3, plays the sound and calls
	/// NetworkUtility.Instance.Claim, leaving the button enabled. In practice mode it shows child
	/// 2, disables the button and sets the matching table_num.instance flag to 1, which UserDetails
	/// reads.
	/// </summary>
	public void OnButtonClick(Button btn)
	{
		string btnName = btn.name;
		int match_count = 0;
		switch (btnName) {
				case "EarlyFive": 
					// Five matches anywhere on the ticket pass the check, and break stops the scan
					// at the fifth.
					for (int n = 0; n < _game_parent.childCount; n++) {

						if (_game_parent.GetChild(n).gameObject.tag == "matched") {
							match_count ++;
							if (match_count > 4) {
							if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
								{
								btn.transform.GetChild(3).gameObject.SetActive (true);
								table_num.instance.audio.Play();
								NetworkUtility.Instance.Claim("ff");
								}
							else
								{
								btn.transform.GetChild(2).gameObject.SetActive (true);
								btn.interactable = false;
								table_num.instance.audio.Play();
								table_num.instance.pff = 1;
								}
						break;
							}
						}			
					}
					break;
					case "TopLine": 
						// Each row has exactly five numbered cells, so five matches among indices
						// 0–8 means the whole top row; the middle and bottom cases use 9–17 and
						// 18–26.
						for (int n = 0; n < 9; n++) {
					if (_game_parent.GetChild(n).gameObject.tag == "matched") {
						match_count ++;
						if (match_count > 4) {
							if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
							{
							btn.transform.GetChild(3).gameObject.SetActive (true);
								table_num.instance.audio.Play();
								NetworkUtility.Instance.Claim("tl");
							}
							else
							{
							btn.transform.GetChild(2).gameObject.SetActive (true);
							table_num.instance.audio.Play();
							btn.interactable = false;
							table_num.instance.ptl = 1;
							}
						break;
							}
						}
					}
				break;
					case "BottomLine": 
						for (int n = 18; n < 27; n++) {
					if (_game_parent.GetChild(n).gameObject.tag == "matched") {
						match_count ++;
						if (match_count > 4) {
							if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
							{
							btn.transform.GetChild(3).gameObject.SetActive (true);
								table_num.instance.audio.Play();
								NetworkUtility.Instance.Claim("bl");
							}else
							{
							btn.transform.GetChild(2).gameObject.SetActive (true);
							table_num.instance.audio.Play();
							btn.interactable = false;
							table_num.instance.pbl = 1;
							}
						break;
							}
						}
					}
				break;
					case "MiddleLine": 
						for (int n = 9; n < 18; n++) {
					if (_game_parent.GetChild(n).gameObject.tag == "matched") {
						match_count ++;
						if (match_count > 4) {
							if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
							{
							btn.transform.GetChild(3).gameObject.SetActive (true);
								table_num.instance.audio.Play();
								NetworkUtility.Instance.Claim("ml");
							}
							else
							{
							btn.transform.GetChild(2).gameObject.SetActive (true);
							table_num.instance.audio.Play();
							btn.interactable = false;
							table_num.instance.pml = 1;
							}
						break;
							}
						}
					}
				break;
					
			case "FullHouse": 
				for (int n = 0; n < _game_parent.childCount; n++) {
					if (_game_parent.GetChild(n).gameObject.tag == "matched") {
						match_count ++;
						// Passing needs more than 14 matches. This case has no break, so the scan
						// continues after passing; outside practice mode it also sets
						// table_num.instance.stop.
						if (match_count > 14) {
							if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
							{
							btn.transform.GetChild(3).gameObject.SetActive (true);
								table_num.instance.audio.Play();
							table_num.instance.stop = true;
								NetworkUtility.Instance.Claim("fh");
							}
							else
							{
							btn.transform.GetChild(2).gameObject.SetActive (true);
							table_num.instance.audio.Play();
							btn.interactable = false;
							table_num.instance.pfh = 1;
							}
						}
					}	
				}
				break;
		case "FourCorners":
			// Collects the five tagged cells of the top row into array and those of the bottom row
			// into array1, in left-to-right order; a "matched" cell is not Untagged, so it still
			// counts.
			int j = 0;
			for (int i = 0; i <9; i++) {
				if (_game_parent.GetChild (i).gameObject.tag != "Untagged") {
					array [j] = i; 
					j++;
				}
			}
			int l = 0;
			for (int k =18; k < 27; k++) {
				if (_game_parent.GetChild (k).gameObject.tag != "Untagged") {
					array1 [l] = k; 
					l++;
				}
			}
				// The corners are the first and last numbered cells of the top and bottom rows,
				// e.g. cells 1, 8, 19 and 25, and all four must be "matched".
				if (_game_parent.GetChild (array [0]).gameObject.tag == "matched" && _game_parent.GetChild (array [4]).gameObject.tag == "matched" && _game_parent.GetChild (array1 [0]).gameObject.tag == "matched" && _game_parent.GetChild (array1 [4]).gameObject.tag == "matched") {
					if(PlayerPrefs.GetString("GAME_TYPE")!="practice")
						{
						table_num.instance.audio.Play();
						NetworkUtility.Instance.Claim("fc");
					btn.transform.GetChild (3).gameObject.SetActive (true);
						}
					else 
						{
						btn.transform.GetChild(2).gameObject.SetActive (true);
						table_num.instance.audio.Play();
						btn.interactable = false;
						table_num.instance.pfc = 1;
						}
					
				}
			break;
		}	
	}
}
