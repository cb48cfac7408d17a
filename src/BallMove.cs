/*
 * Shows called bingo balls as a short row of animated UI balls and highlights called numbers on
 * the 90-cell board held by table_num. In practice mode Start launches a coroutine that draws
 * numbers 1 to 90 without repeats every four seconds and records them in the static num_array,
 * which autocut and get_val read. In other modes a ball is added only when Call is invoked. Both
 * paths run MoveToNext before adding the new ball as first child, so child 0 is the newest ball
 * and higher indices are older ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BallMove : MonoBehaviour
{
    /// <summary>
    /// Container for the ball row; a ball's child index is its position in the row, 0 being the
    /// newest.
    /// </summary>
    public Transform BallParent;
    public GameObject BallPrefab;

    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static BallMove Instance;

    /// <summary>
    /// Practice-mode draw history shared with autocut and get_val. Slot k holds the (k+1)th drawn
    /// number; unfilled slots stay 0, which no draw in 1 to 90 can equal.
    /// </summary>
    public static int[] num_array = new int[90];
    /// <summary>
    /// Next free slot in num_array; it goes up by one for each accepted practice draw.
    /// </summary>
    public static int array_val;
    /// <summary>
    /// Candidate number being tested for repeats in the practice coroutine.
    /// </summary>
    public int r;
    /// <summary>
    /// Running count of num_array slots that did not match r during the repeat check.
    /// </summary>
    public int count ;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        // Only practice mode draws numbers locally.
        if (PlayerPrefs.GetString("GAME_TYPE") == "practice")
        {
            StartCoroutine(BallMovementForPracticeGame());
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Adds ball num to the row. For cash and tournament games it then re-highlights the board from
    /// the full drawn list kept by NetworkUtility. The whole list is rescanned on each call, so
    /// every number drawn so far stays lit, not just num.
    /// </summary>
    public void Call(int num)
    {
        MoveToNext();
        GameObject temp = Instantiate(BallPrefab);
        temp.transform.SetParent(BallParent, false);
        temp.transform.SetAsFirstSibling();
        temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty + num;
        temp.GetComponent<Animator>().Play("BingoBallAppearance");
        // The clip name is built from NetworkUtility.Instance.j rather than num; Resources.Load
        // returns null when no clip has that name.
        temp.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("AudioBingoBalls/translate_tts (" + NetworkUtility.Instance.j + ")");
        temp.GetComponent<AudioSource>().Play();
        Debug.Log("Working");

        if (PlayerPrefs.GetString("GAME_TYPE") == "cashgame")
        {
            // A board cell is matched by comparing its label text with the number's text, so the
            // board needs at least 90 children.
            for (int l = 0; l < 90; l++)
            {
                for (int m = 0; m < NetworkUtility.Instance.randomNumberAL.Count; m++)
                {
                    if (table_num.instance._table_parent.transform.GetChild(l).GetChild(0).GetComponent<Text>().text == string.Empty + NetworkUtility.Instance.randomNumberAL[m])
                    {
                        table_num.instance._table_parent.transform.GetChild(l).GetComponent<Image>().enabled = true;
                    }
                }
            }
        }
        else if (PlayerPrefs.GetString("GAME_TYPE") == "tournament")
        {
            for (int i = 0; i < 90; i++)
            {
                for (int j = 0; j < NetworkUtility.Instance.randomNumberTournamentAL.Count ; j++)
                {
                    if (table_num.instance._table_parent.transform.GetChild(i).GetChild(0).GetComponent<Text>().text == string.Empty + NetworkUtility.Instance.randomNumberTournamentAL[j])
                    {
                        table_num.instance._table_parent.transform.GetChild(i).GetComponent<Image>().enabled = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts the slide animation for each existing ball, child i playing the i-to-i+1 clip, and
    /// trims the row. Destroy only takes effect at the end of the frame, so childCount stays the
    /// same across these checks and only one branch runs.
    /// </summary>
    public void MoveToNext()
    {
        if (BallParent.childCount == 1)
        {
            BallParent.GetChild(0).GetComponent<Animator>().Play("BingoBallFrom0to1");
        }

        if (BallParent.childCount == 2)
        {

            BallParent.GetChild(0).GetComponent<Animator>().Play("BingoBallFrom0to1");
            BallParent.GetChild(1).GetComponent<Animator>().Play("BingoBallFrom1to2");
        }
        
        if (BallParent.childCount == 3)
        {
            BallParent.GetChild(0).GetComponent<Animator>().Play("BingoBallFrom0to1");
            BallParent.GetChild(1).GetComponent<Animator>().Play("BingoBallFrom1to2");
            BallParent.GetChild(2).GetComponent<Animator>().Play("BingoBallFrom2to3");
        }
        if (BallParent.childCount == 4)
        {

            BallParent.GetChild(0).GetComponent<Animator>().Play("BingoBallFrom0to1");
            BallParent.GetChild(1).GetComponent<Animator>().Play("BingoBallFrom1to2");
            BallParent.GetChild(2).GetComponent<Animator>().Play("BingoBallFrom2to3");
            BallParent.GetChild(3).GetComponent<Animator>().Play("BingoBallFrom3to4");
        }
        // Example: with 5 balls, all five animate and child 4 is destroyed; the caller then adds
        // the new ball, so after the frame the row again holds 5.
        if (BallParent.childCount >= 5)
        {
            BallParent.GetChild(0).GetComponent<Animator>().Play("BingoBallFrom0to1");
            BallParent.GetChild(1).GetComponent<Animator>().Play("BingoBallFrom1to2");
            BallParent.GetChild(2).GetComponent<Animator>().Play("BingoBallFrom2to3");
            BallParent.GetChild(3).GetComponent<Animator>().Play("BingoBallFrom3to4");
            BallParent.GetChild(4).GetComponent<Animator>().Play("BingoBallFrom4to5");

            for (int i = 4; i < BallParent.childCount; i++)
            {
                Destroy(BallParent.GetChild(i).gameObject);
            }

        }
    }
    /// <summary>
    /// Runs at most 90 rounds, one per possible number, each waiting four seconds before its draw.
    /// </summary>
    public IEnumerator BallMovementForPracticeGame()
    {
        for (int i = 0; i < 90; i++)
        {
            // stop is read before the wait, so a round that is already waiting still draws; once
            // stop is set, the next round ends the coroutine.
            if (!table_num.instance.stop)
            {
                yield return new WaitForSeconds(4);
                // Random.Range with int arguments excludes the upper bound, giving 1 to 90.
                r = Random.Range(1, 91);
                for (int j = 0; j < num_array.Length; j++)
                {
                    if (num_array[j] != r)
                    {
                        count++;
                    }
                    else
                    {
                        r = Random.Range(1, 91);
                        count = 0;
                        // On a repeat, r is drawn again and the scan restarts at slot 0, because
                        // the loop increment turns -1 into 0; the loop ends only after a pass
                        // finds no slot equal to r.
                        j = -1;
                    }
                }
                // count reaches the length of num_array only after a full pass with no match, which
                // means r has not been drawn yet.
                if (count >= num_array.Length)
                {
                    count = 0;
                    // Passes the new number to table_num as text.
                    table_num.instance.countdown_num = string.Empty + r;
                    MoveToNext();
                    GameObject temp = Instantiate(BallPrefab);
                    temp.transform.SetParent(BallParent, false);
                    temp.transform.SetAsFirstSibling();
                    temp.transform.GetChild(0).GetComponent<Text>().text = string.Empty + r;
                    temp.GetComponent<Animator>().Play("BingoBallAppearance");
                    temp.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("AudioBingoBalls/translate_tts (" + r + ")");
                    temp.GetComponent<AudioSource>().Play();
                    // This record is what autocut and get_val test tickets against in practice
                    // mode.
                    num_array[array_val] = r;
                    array_val++;
                    for (int l = 0; l < 90; l++)
                    {
                        // Only the cell for r is lit here, since earlier draws were lit in their
                        // own rounds.
                        if (table_num.instance._table_parent.transform.GetChild(l).GetChild(0).GetComponent<Text>().text == string.Empty + r)
                        {
                            table_num.instance._table_parent.transform.GetChild(l).GetComponent<Image>().enabled = true;
                        }
                    }
                }

            }
            else
            {
                break;
            }
        }
    }

}
