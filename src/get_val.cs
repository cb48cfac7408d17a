/*
 * Lets a player mark one ticket cell by pressing it. _bnt_click reads the cell's number and looks
 * it up in the drawn list for the current GAME_TYPE. On a match it plays table_num's match sound,
 * tags the cell "matched" and turns it white.
 */
using UnityEngine;
using UnityEngine.UI;

public class get_val : MonoBehaviour
{
    /// <summary>
    /// Number of the most recently pressed cell; it is static, so all cells share one value.
    /// </summary>
    public static int num;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void _bnt_click()
    {
        // int.Parse throws on an empty or non-numeric label, ending the click before any lookup.
        num = int.Parse(gameObject.transform.GetChild(0).GetComponent<Text>().text);
        if (PlayerPrefs.GetString("GAME_TYPE") == "cashgame")
        {
            for (int i = 0; i < NetworkUtility.Instance.randomNumberAL.Count; i++)
            {
                // Each entry is turned to text and parsed, so the comparison works on its numeric
                // value.
                string temp = string.Empty + NetworkUtility.Instance.randomNumberAL[i];
                if (num == int.Parse(temp))
                {
                    table_num.instance.matchsound.Play();
                    gameObject.tag = "matched";
                    gameObject.GetComponent<Image>().color = Color.white;
                    // Stops at the first match, so the sound plays once per press; a number not
                    // yet called leaves the cell unchanged.
                    break;
                }
            }
        }
        else if (PlayerPrefs.GetString("GAME_TYPE") == "tournament")
        {
            for (int i = 0; i < NetworkUtility.Instance.randomNumberTournamentAL.Count; i++)
            {
                string temp = string.Empty + NetworkUtility.Instance.randomNumberTournamentAL[i];
                if (num == int.Parse(temp))
                {
                    table_num.instance.matchsound.Play();
                    gameObject.tag = "matched";
                    gameObject.GetComponent<Image>().color = Color.white;
                    break;
                }
            }
        }
        else if (PlayerPrefs.GetString("GAME_TYPE") == "practice")
        {
            for (int i = 0; i < BallMove.num_array.Length; i++)
            {
                // Undrawn slots hold 0, so only numbers BallMove has recorded can match.
                if (num == BallMove.num_array[i])
                {
                    table_num.instance.matchsound.Play();
                    gameObject.tag = "matched";
                    gameObject.GetComponent<Image>().color = Color.white;
                    break;
                }
            }
        }

    }
}
