/*
 * Runs a 90-number board screen: Start builds 90 numbered cells, resets static counters shared
 * with tickets and BallMove, then runs _WAIT. _WAIT shows one to three ticket panels based on the
 * "cash_ticket" preference and applies the auto-cut setting. Outside practice, it then copies each
 * ticket's numbers into string arrays before calling NetworkUtility.sendGameData. Update polls
 * cell colours every frame: an enabled red cell starts _wait, which turns it black 2.5 seconds
 * later. Once all 90 cells are black or pfh is 1, the round ends through the loader panel, or
 * through a local result row in practice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class table_num : MonoBehaviour
{

    /// <summary>
    /// Static handle assigned in Start before any coroutine starts; Update and the coroutines reach
    /// the board through it.
    /// </summary>
    public static table_num instance;
    public Transform _table_parent;
    public GameObject _table_prefabs;
    public string countdown_num;
    public GameObject btn_on, btn_off;
    /// <summary>
    /// While true, Update skips the red-cell scan; _wait clears it after recolouring a red cell.
    /// </summary>
    public bool on;
    public GameObject ticket_panel1, ticket_panel2, ticket_panel3;
    /// <summary>
    /// Each array gets 27 entries from _WAIT, one per ticket cell, with "0" standing for a blank
    /// cell.
    /// </summary>
    public string[] ticket1Array;
    public string[] ticket2Array;
    public string[] ticket3Array;
    /// <summary>
    /// Once set, Update no longer checks for the end of the round, so the end sequence runs a
    /// single time.
    /// </summary>
    public bool stop;
    /// <summary>
    /// Count of black cells, rebuilt by Update each frame; it is reset to 0 while the round runs
    /// and pinned at 90 once stop is set.
    /// </summary>
    public int check_count;
    public Image tick1, tick2, tick3;
    public Sprite ticket_img;
    public autocut autocutscript1, autocutscript2, autocutscript3;
    public GameObject exit_page;
    public GameObject autocutoff, autocuton;
    public GameObject Over_popup;
    public int ticket_array1, ticket_array2, ticket_array3;
    public GameObject users_parent;
    public GameObject user_prefab;
    public AudioSource audio, matchsound;
    public GameObject result_parent;
    public GameObject result_prefab;
    public bool ff, tl, ml, bl, fc, fh;
    public GameObject balls;
    public Text LoserText, LoserText2, SuccessText, SuccessText2, Username;
    public GameObject img, Loader_panel;
    /// <summary>
    /// A value of 1 marks a prize; pfh equal to 1 ends the round early, and all six pick the prize
    /// names in the practice result row.
    /// </summary>
    public int pff, ptl, pml, pbl, pfc, pfh;
    public Text ShowClaim;
    public Image userImage;
    public GameObject resultImage;
    public GameObject InternetErrorPanel;

    public Text T1EfPercent,T1TlPercent,T1MlPercent,T1BlPercent,T1FcPercent,T1FhPercent;
    public Text T2EfPercent,T2TlPercent,T2MlPercent,T2BlPercent,T2FcPercent,T2FhPercent;
    public Text T3EfPercent,T3TlPercent,T3MlPercent,T3BlPercent,T3FcPercent,T3FhPercent;

    public GameObject ScrollDownT1,ScrollDownT2;

    // Use this for initialization
    //<-- Defines Table Numbers, initializes tickets and claim variables

    public void Start()
    {
        GameObject.Find("music").GetComponent<AudioSource>().enabled = false;

        Username.text = PlayerPrefs.GetString("first_name");
        ticket1Array = new string[27];
        ticket2Array = new string[27];
        ticket3Array = new string[27];
        ff = false;
        tl = false;
        ml = false;
        bl = false;
        fc = false;
        fh = false;
        stop = false;
        NetworkUtility.Instance.Userlist = false;
        NetworkUtility.Instance.UserlistCall = false;
        // These counters and BallMove.num_array are static, so they keep their values across scene
        // loads and must be reset here for each new round.
        tickets.array_val = 0;
        BallMove.array_val = 0;
        System.Array.Clear(BallMove.num_array, 0, BallMove.num_array.Length);
        instance = this;
        // Creates exactly 90 cells labelled 1 to 90 through the Text on each cell's first child;
        // Update and _wait index children 0 to 89 and rely on this count.
        for (int i = 1; i <= 90; i++)
        {
            GameObject instantiated_table = Instantiate(_table_prefabs);
            instantiated_table.transform.SetParent(_table_parent, false);

            instantiated_table.transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + i;
        }
        // Started by name as a string, so renaming _WAIT would break this call without a compile
        // error.
        StartCoroutine("_WAIT");
    }
    
    /// <summary>
    /// Display Tickets
    /// </summary>
    public IEnumerator _WAIT()
    {

        // With three tickets the panels appear after 1, 2 and 4 seconds; WaitForSeconds uses
        // scaled time, so a pause with Time.timeScale = 0 also freezes this reveal.
        if (PlayerPrefs.GetInt("cash_ticket") == 1)
        {
            yield return new WaitForSeconds(1);
            ticket_panel1.SetActive(true);
            tick1.sprite = ticket_img;
            tick1.gameObject.SetActive(true);
           
        }

        if (PlayerPrefs.GetInt("cash_ticket") == 2)
        {
            ScrollDownT1.SetActive(true);
            yield return new WaitForSeconds(1);
            tick1.sprite = ticket_img;
            ticket_panel1.SetActive(true);

            tick1.gameObject.SetActive(true);
            tick2.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            ticket_panel2.SetActive(true);
            tick2.sprite = ticket_img;
           
        }

        if (PlayerPrefs.GetInt("cash_ticket") == 3)
        {

            ScrollDownT1.SetActive(true);
            ScrollDownT2.SetActive(true);
            yield return new WaitForSeconds(1);
            ticket_panel1.SetActive(true);
            tick1.sprite = ticket_img;

            tick1.gameObject.SetActive(true);
            tick2.gameObject.SetActive(true);
            tick3.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            tick2.sprite = ticket_img;
            ticket_panel2.SetActive(true);

            yield return new WaitForSeconds(2f);
            tick3.sprite = ticket_img;
            ticket_panel3.SetActive(true);

           
        }

        // Any non-zero "Auto" value enables the three autocut components and shows the on
        // indicator; 0 disables them.
        if (PlayerPrefs.GetInt("Auto") == 0)
        {
            autocutscript1.enabled = false;
            autocutscript2.enabled = false;
            autocutscript3.enabled = false;
            autocutoff.SetActive(true);
            autocuton.SetActive(false);
        }
        else
        {
            autocutscript1.enabled = true;
            autocutscript2.enabled = true;
            autocutscript3.enabled = true;
            autocutoff.SetActive(false);
            autocuton.SetActive(true);
        }


        // Outside practice each cell's label goes to the matching array slot, so a cell showing
        // "42" stores "42" and an empty one stores "0"; all three panels are read whatever the
        // ticket count.
        if (PlayerPrefs.GetString("GAME_TYPE") != "practice")
        {
            for (int i = 0; i < ticket_panel1.transform.GetChild(0).GetChild(0).childCount; i++)
            {
                if (ticket_panel1.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    ticket1Array[i] = ticket_panel1.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text;
                }
                else
                {
                    ticket1Array[i] = "0";
                }

            }
            for (int i = 0; i < ticket_panel2.transform.GetChild(0).GetChild(0).childCount; i++)
            {
                if (ticket_panel2.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    ticket2Array[i] = ticket_panel2.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text;
                }
                else
                {
                    ticket2Array[i] = "0";
                }

            }
            for (int i = 0; i < ticket_panel3.transform.GetChild(0).GetChild(0).childCount; i++)
            {
                if (ticket_panel3.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text != string.Empty)
                {
                    ticket3Array[i] = ticket_panel3.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).gameObject.GetComponent<Text>().text;
                }
                else
                {
                    ticket3Array[i] = "0";
                }
            }
            yield return new WaitForSeconds(1);

            NetworkUtility.Instance.sendGameData();
        }
       
       
      
    }



    // Update is called once per frame
    void Update()
    {
        // Turns img 5 degrees about the z axis per frame, so its speed follows the frame rate.
        img.transform.Rotate(-1 * Vector3.back * (5f));
        // Re-reads the preference every frame, so a change from _SoundOn or _SoundOff shows on the
        // next frame.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            btn_off.SetActive(true);
            btn_on.SetActive(false);
          
        }
        else
        {
            btn_off.SetActive(false);
            btn_on.SetActive(true);
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Input.GetKey(KeyCode.Escape))
        {
            // Pausing with a zero time scale also halts the waits in _wait, Delay and _WAIT until
            // an exit handler sets it back to 1.
            Time.timeScale = 0;
            exit_page.SetActive(true);
        }
       
        if (instance._table_parent.transform.childCount > 0)
        {
            if (!on)
            {
                // Each enabled red cell found sets on and starts a _wait; later frames skip this
                // scan until _wait clears on.
                for (int i = 0; i < 90; i++)
                {
                    if (instance._table_parent.transform.GetChild(i).GetComponent<Image>().color == Color.red
                        && instance._table_parent.transform.GetChild(i).GetComponent<Image>().enabled)
                    {
                        on = true;
                        StartCoroutine("_wait");

                    }
                }
            }
            // check_count is only added to here; the branches below reset it to 0 or hold it at
            // 90, so while the round runs it counts black cells of this frame only.
            for (int i = 0; i < 90; i++)
            {
                if (instance._table_parent.transform.GetChild(i).GetComponent<Image>().color == Color.black)
                {
                    check_count++;
                }
            }

            if (!stop)
            {
                // The round ends when all 90 cells are black or the full-house flag pfh is 1.
                if ((check_count >= 90) || pfh == 1)
                {
                    Debug.Log("typeeeeee" + PlayerPrefs.GetString("GAME_TYPE"));
                    // Outside practice the end goes to Delay, which shows the loader panel two
                    // seconds later.
                    if (PlayerPrefs.GetString("GAME_TYPE") != "practice")
                    {
                        stop = true;
                        StartCoroutine(Delay());
                    }
                    else
                    {
                        Debug.Log("ewrewewrw");
                        Over_popup.SetActive(true);
                        stop = true;
                        // In practice one result row is built: child 1 gets the player name, child
                        // 3 a label and child 2 the prize list.
                        GameObject newCreated_user = Instantiate(result_prefab);
                        newCreated_user.transform.SetParent(result_parent.transform, false);
                        resultImage = newCreated_user.transform.GetChild(0).GetChild(0).gameObject;
                        newCreated_user.transform.GetChild(1).gameObject.GetComponent<Text>().text = PlayerPrefs.GetString("first_name");
                        newCreated_user.transform.GetChild(3).gameObject.GetComponent<Text>().text = "Completed :";
                        // Prize names are appended in fixed order, each with a trailing space; pff
                        // = 1 and pfh = 1 give "Early Five Full House ".
                        string prizes = string.Empty;
                        if (pff == 1)
                        {
                            prizes += "Early Five ";
                        }
                        if (ptl == 1)
                        {
                            prizes += "Top Line ";
                        }
                        if (pml == 1)
                        {
                            prizes += "Middle Line ";
                        }
                        if (pbl == 1)
                        {
                            prizes += "Bottom Line ";
                        }
                        if (pfc == 1)
                        {
                            prizes += "Four Corner ";
                        }
                        if (pfh == 1)
                        {
                            prizes += "Full House ";

                        }
                        newCreated_user.transform.GetChild(2).gameObject.GetComponent<Text>().text = prizes;



                    }

                }
                else
                {
                    check_count = 0;
                }
            }
            else
            {
                check_count = 90;
            }

            // Copies userImage's sprite into the result row every frame, so a sprite set later
            // still reaches the row.
            if (resultImage != null)
            {
                resultImage.GetComponent<Image>().sprite = userImage.sprite;
            }

        }
    }

    public void backScreen()
    {
        Time.timeScale = 0;
        exit_page.SetActive(true);

    }
    /// <summary>
    /// Waits 2.5 seconds, then turns every enabled red cell black and clears on so Update can look
    /// for the next red cell.
    /// </summary>
    public IEnumerator _wait()
    {
        yield return new WaitForSeconds(2.5f);
        for (int i = 0; i < 90; i++)
        {
            if (instance._table_parent.transform.GetChild(i).GetComponent<Image>().color == Color.red
                      && instance._table_parent.transform.GetChild(i).GetComponent<Image>().enabled)
            {
                instance._table_parent.transform.GetChild(i).GetComponent<Image>().color = Color.black;
                on = false;
            }
        }
    }
    public IEnumerator Delay()
    {
        yield return new WaitForSeconds(2F);

        instance.Loader_panel.SetActive(true);
    }
    public void _Exit_yes()
    {
        // Restores the time scale first, since Escape or backScreen set it to 0 and a zero value
        // would carry into the loaded scene.
        Time.timeScale = 1;
        // Only cash games and tournaments leave a room; any other type goes straight to
        // "MenuScene".
        if (PlayerPrefs.GetString("GAME_TYPE") == "cashgame")
        {
            NetworkUtility.Instance.ExitRoom();
        }
        else if (PlayerPrefs.GetString("GAME_TYPE") == "tournament")
        {
            NetworkUtility.Instance.ExitRoomTournament();
        }

        SceneManager.LoadScene("MenuScene");
    }
    public void _Practice_Exit_yes()
    {
        Time.timeScale = 1;
        
        SceneManager.LoadScene("StartScene");
    }
    public void _Exit_no()
    {
        // Only resumes time; exit_page is not hidden here.
        Time.timeScale = 1;
    }
    public void _close()
    {

    }
    public void _SoundOn()
    {
        // A sound value of 1 makes Update show btn_off and hide btn_on.
        PlayerPrefs.SetInt("sound", 1);
    }
    public void _SoundOff()
    {
        PlayerPrefs.SetInt("sound", 0);
    }
    public void RateNow()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier + "&hl=en");
    }
    public void UpdateChips()
    {
        NetworkUtility.Instance.GetChips();
    }

    public void RetryConnection()
    {
        // When still offline nothing happens and the error panel stays; when online the panel is
        // hidden, the connection is redone and the menu reloads.
        if (NetworkUtility.Instance.isConnectedtoInternet())
        {
            InternetErrorPanel.SetActive(false);
            NetworkUtility.Instance.ConnectToSfs();
            SceneManager.LoadScene("MenuScene");
        }
    }
 

}
