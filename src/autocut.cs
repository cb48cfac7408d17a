/*
 * Marks ticket cells whose numbers have been called, on three tickets, once per frame. The current
 * GAME_TYPE picks the drawn list: NetworkUtility's randomNumberAL for cash games,
 * randomNumberTournamentAL for tournaments, or BallMove.num_array for practice. Each non-empty
 * cell's label is parsed, and on a match the cell is tagged "matched" and its Image turned white.
 * Marks are only added here, never cleared, so a cell stays marked once matched. get_val applies
 * the same tag and color when a cell is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class autocut : MonoBehaviour
{
    public Transform _game_parent;
    public Button btn1, btn2, btn3, btn4, btn5, btn6;
    /// <summary>
    /// Cleared to false in Start.
    /// </summary>
    public bool ff, tl, ml, bl, fc, fh;
    /// <summary>
    /// Each ticket's direct children are its cells; a cell's first child carries the Text label,
    /// which is blank for an empty cell.
    /// </summary>
    public GameObject _ticket1_parent, _ticket2_parent, _ticket3_parent;
    /// <summary>
    /// Five-slot arrays; Update does not read them.
    /// </summary>
    public int[] array = new int[5];
    public int[] array1 = new int[5];
    // Start is called before the first frame update
    void Start()
    {
        ff = false;
        tl = false;
        ml = false;
        bl = false;
        fc = false;
        fh = false;

    }

    // Update is called once per frame
    void Update()
    {
        // GAME_TYPE is read from PlayerPrefs every frame, so a change of mode takes effect on the
        // next Update.
        if (PlayerPrefs.GetString("GAME_TYPE") == "cashgame")
        {
            // Work per frame is cells times drawn numbers for each ticket; for example, 15 filled
            // cells against 40 draws is 600 comparisons per ticket.
            for (int i = 0; i < _ticket1_parent.transform.childCount; i++)
            {
                // Blank cells are skipped because int.Parse throws on an empty string; any other
                // non-numeric label would still throw and stop this Update.
                if (_ticket1_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket1_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < NetworkUtility.Instance.randomNumberAL.Count; j++)
                    {
                        // All entries are checked with no break, so a duplicate in the list just
                        // marks the cell again.
                        if (temp.Equals(NetworkUtility.Instance.randomNumberAL[j]))
                        {
                            // Tag and color are set together, the same pair get_val sets when a
                            // cell is pressed.
                            _ticket1_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket1_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
            // Same cell scan for the second ticket.
            for (int i = 0; i < _ticket2_parent.transform.childCount; i++)
            {
                if (_ticket2_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket2_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < NetworkUtility.Instance.randomNumberAL.Count; j++)
                    {
                        if (temp.Equals(NetworkUtility.Instance.randomNumberAL[j]))
                        {
                            _ticket2_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket2_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
            // Same cell scan for the third ticket.
            for (int i = 0; i < _ticket3_parent.transform.childCount; i++)
            {
                if (_ticket3_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket3_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < NetworkUtility.Instance.randomNumberAL.Count; j++)
                    {
                        if (temp.Equals(NetworkUtility.Instance.randomNumberAL[j]))
                        {
                            _ticket3_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket3_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                } 
            }
        }
        else if (PlayerPrefs.GetString("GAME_TYPE") == "tournament")
        {
            // Same scans as the cash branch, but against the tournament list.
            for (int i = 0; i < _ticket1_parent.transform.childCount; i++)
            {
                if (_ticket1_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket1_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < NetworkUtility.Instance.randomNumberTournamentAL.Count; j++)
                    {
                        if (temp.Equals(NetworkUtility.Instance.randomNumberTournamentAL[j]))
                        {
                            _ticket1_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket1_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
            // Second ticket, tournament list.
            for (int i = 0; i < _ticket2_parent.transform.childCount; i++)
            {
                if (_ticket2_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket2_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < NetworkUtility.Instance.randomNumberTournamentAL.Count; j++)
                    {
                        if (temp.Equals(NetworkUtility.Instance.randomNumberTournamentAL[j]))
                        {
                            _ticket2_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket2_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
            // Third ticket, tournament list.
            for (int i = 0; i < _ticket3_parent.transform.childCount; i++)
            {
                if (_ticket3_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket3_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < NetworkUtility.Instance.randomNumberTournamentAL.Count; j++)
                    {
                        if (temp.Equals(NetworkUtility.Instance.randomNumberTournamentAL[j]))
                        {
                            _ticket3_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket3_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
        }
        else if (PlayerPrefs.GetString("GAME_TYPE") == "practice")
        {
            // Practice compares each cell against all 90 slots of num_array. Slots not yet drawn
            // hold 0, so a cell matches only once BallMove has recorded its number.
            for (int i = 0; i < _ticket1_parent.transform.childCount; i++)
            {
                if (_ticket1_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket1_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    // Uses == on ints here, because num_array is a plain int array.
                    for (int j = 0; j < BallMove.num_array.Length; j++)
                    {
                        if (temp == BallMove.num_array[j])
                        {
                            _ticket1_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket1_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
            // Second ticket, practice draws.
            for (int i = 0; i < _ticket2_parent.transform.childCount; i++)
            {
                if (_ticket2_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket2_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < BallMove.num_array.Length; j++)
                    {
                        if (temp == BallMove.num_array[j])
                        {
                            _ticket2_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket2_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
            // Third ticket, practice draws.
            for (int i = 0; i < _ticket3_parent.transform.childCount; i++)
            {
                if (_ticket3_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    int temp = int.Parse(_ticket3_parent.transform.GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text);
                    for (int j = 0; j < BallMove.num_array.Length; j++)
                    {
                        if (temp == BallMove.num_array[j])
                        {
                            _ticket3_parent.transform.GetChild(i).gameObject.tag = "matched";
                            _ticket3_parent.transform.GetChild(i).gameObject.GetComponent<Image>().color = Color.white;
                        }
                    }
                }
            }
        }
    }
}
