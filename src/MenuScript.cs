/*
 * Drives the main menu. It initializes the Facebook SDK, copies the stored first name and chip
 * count into labels every frame, and routes button presses to NetworkUtility requests for games,
 * scores, chip plans, transactions and withdrawals. PlayerPrefs is the shared state: first_name,
 * chips, sound and wds are read here, and only first_name is also written here. A withdrawal takes
 * three calls in order: PayPal or Paytm validates the amount and sets wd_type, PayPalSubmit or
 * PaytmSubmit records wd_id, and WidrawSubmit sends both. GenerateFilterPanel rebuilds the
 * transaction filter's dropdowns and FilterOk reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so scripts that read it before this object's Start see null.
    /// </summary>
    public static MenuScript Instance;
	public GameObject exit_page;
    public GameObject canvas;
    public string img_url;
    public string id;
    public string first_name;
    public Text user_name,user_name1,user_name2,user_name4;
    public InputField user_name3;
    public GameObject CashGamePanel, TournamentGamePanel;
    public Button CashGameButton, TournamentGameButton, AddChips, BuyChips;
    public GameObject response_popup, reward_popup;
    public Text reward_text;
    public GameObject thanks_for_downloading_popup;
    public Text response_text;
    public GameObject JoinedpPanel;
    public GameObject menu_off;
    public GameObject TransactionParent;
    public GameObject TransactionPrefab;
    public GameObject TransactionDatePicker;
    public GameObject LoaderPopup;
    public GameObject img;
    public InputField wd_phone, wd_chips, wd_email;
    public string wd_type, wd_id;
    public GameObject PayPalPanel, PaytmPanel, PaytmConfirm, PaypalConfirm;
    public GameObject TransactionHistoryMain;
    public InputField userName;

    public GameObject CashScorePopup;
    public Text ff,fc,tl,ml,bl,fh, g_wc, g_p, chips, widrawchipstext, menuscenechipstext, Luckrating;

    public GameObject TournamentScorePopup;
    public Text tff, tfc, ttl, tml, tbl, tfh, tg_wc, tg_p, tchips;
    public InputField user_name_tour;
    public Text tLuckrating;

    public GameObject UserScorePopup;
    public Text uff, ufc, utl, uml, ubl, ufh, ug_wc, ug_p, uchips;
    public InputField user_name_profile;
    public Text uLuckrating;

    public Dropdown SDay, SMonth, SYear, EDay, EMonth, EYear;

    public GameObject InternetErrorPanel;

    /// <summary>
    /// When the SDK is already initialized, a later load of this scene skips Init and only calls
    /// ActivateApp.
    /// </summary>
    void Awake()//here we need to connect with facebook backend
    {
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallBack, OnHideUnity);
        }
        else {
            FB.ActivateApp();
        }
    }

    private void InitCallBack()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else {
            Debug.Log("Failed to initialize FB Sdk");
        }
    }

    /// <summary>
    /// The SDK calls this when it hides or shows the game. A timeScale of 0 freezes scaled waits,
    /// such as the one in _wait, until the game is shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }
    }

    void Start()
    {
        // Turns the music source back on only when it is inactive and the sound preference is 0.
        if (!GameObject.Find("music").GetComponent<AudioSource>().isActiveAndEnabled && PlayerPrefs.GetInt("sound") == 0) { GameObject.Find("music").GetComponent<AudioSource>().enabled = true; }

        Instance = this;

        // NetworkUtility.Instance must already exist here, since its methods are bound directly as
        // click listeners.
        CashGameButton.onClick.AddListener(NetworkUtility.Instance.GetCashGameData);
        TournamentGameButton.onClick.AddListener(NetworkUtility.Instance.GetTournamentData);
        AddChips.onClick.AddListener(NetworkUtility.Instance.GetChipsPlanData);
        BuyChips.onClick.AddListener(NetworkUtility.Instance.GetChipsPlanData);

        user_name.text = PlayerPrefs.GetString("first_name");
        user_name1.text = PlayerPrefs.GetString("first_name");
        user_name2.text = PlayerPrefs.GetString("first_name");
        user_name3.text = PlayerPrefs.GetString("first_name");
        user_name4.text = PlayerPrefs.GetString("first_name");
        user_name_tour.text = PlayerPrefs.GetString("first_name");
        // user_name_profile is set only here. Update refreshes the other name fields every frame,
        // but not this one.
        user_name_profile.text = PlayerPrefs.GetString("first_name");

        img_url = PlayerPrefs.GetString("profile_pic");
        id = PlayerPrefs.GetString("fbid");
        first_name = PlayerPrefs.GetString("first_name");
    }

    public void GenerateFilterPanel()
    {
        // Keeps option 0 (no choice) and drops the options of the last opening.
        foreach (Dropdown date in new Dropdown[] { SDay, SMonth, SYear, EDay, EMonth, EYear }) { date.options.RemoveRange(1, date.options.Count - 1); }
        StartDateGenerater();
        EndDateGenerater();
    }

    public void UpdateProfile()
    {
        // The name is stored before the sign-up call, and Update copies it into the name labels on
        // the next frame.
        PlayerPrefs.SetString("first_name", userName.text);

        NetworkUtility.Instance.SfsCustomSignUp("android");

    }

    void Update()
    {
        first_name = PlayerPrefs.GetString("first_name");
        user_name.text = PlayerPrefs.GetString("first_name");
        user_name1.text = PlayerPrefs.GetString("first_name");
        user_name2.text = PlayerPrefs.GetString("first_name");
        user_name3.text = PlayerPrefs.GetString("first_name");
        user_name4.text = PlayerPrefs.GetString("first_name");
        user_name_tour.text = PlayerPrefs.GetString("first_name");
        // Vector3.back * -5 is (0, 0, 5), which turns the image 5 degrees per frame, so its spin
        // speed follows the frame rate.
        img.transform.Rotate(Vector3.back * -5);
        widrawchipstext.text = "" + PlayerPrefs.GetInt("chips");
        menuscenechipstext.text = "" + PlayerPrefs.GetInt("chips");

        #region ////screen not sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        #endregion
    	// The number of active canvas children decides what Escape does. If only one is active,
    	// the exit page opens. Otherwise every child from index 1 up is hidden, together with
    	// menu_off, and child 0 stays. For example, with child 0 and one panel active, Escape
    	// hides the panel.
    	if (Input.GetKeyDown(KeyCode.Escape))
        {
            int count = 0;
            for (int i = 0; i < canvas.transform.childCount; i++)
            {
                if (canvas.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    count++;
                }
            }
            if (count == 1)
            {
                exit_page.SetActive(true);
                count = 0;
            }
            else
            {
                count = 0;
                for (int i = 1; i < canvas.transform.childCount; i++)
				{
					canvas.transform.GetChild(i).gameObject.SetActive(false);
  					menu_off.SetActive(false);
				}
            }
        }
    }

    /// <summary>
    /// Same counting logic as the Escape branch in Update, for an on-screen back button.
    /// </summary>
    public void backScreen()
    {
        int count = 0;
        for (int i = 0; i < canvas.transform.childCount; i++)
        {
            if (canvas.transform.GetChild(i).gameObject.activeInHierarchy)
            {
                count++;
            }
        }
        if (count == 1)
        {
            exit_page.SetActive(true);
            count = 0;
        }
        else
        {
            count = 0;
            for (int i = 1; i < canvas.transform.childCount; i++)
			{
				canvas.transform.GetChild(i).gameObject.SetActive(false);
  				menu_off.SetActive(false);
			}
        }

    }

    public void CashGameActivate()
    {
        CashGamePanel.SetActive(true);
    }

    public void TournamentGameActivate()
    {
        TournamentGamePanel.SetActive(true);
    }

    public void Settings()
    {
        SceneManager.LoadScene("SettingScene");
    }

    public void Logout()
    {
        NetworkUtility.Instance.LogoutSfs();
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lornevex.tambolawagger&hl=en");
    }

    public void AppInvite()
    {
        FB.Mobile.AppInvite(
            new System.Uri("https://fb.me/APP_LINK_ID"),
            new System.Uri("https://lh3.googleusercontent.com/SUaNG8iAmOgPVObTjnh-5xf-4qtHNlBksAlV1Nder0xQQe6ZjLH8FaxPgzJEkfd2Pe0=w300-rw"),
            AppInviteCallback);
    }

    /// <summary>
    /// A cancel or an error returns early and a success falls through, so no path acts on the
    /// result.
    /// </summary>
    public void AppInviteCallback(IAppInviteResult result)
    {
        if (result.Cancelled)
        {
            return;
        }
        else if (!String.IsNullOrEmpty(result.Error))
        {
            return;
        }

    }

    public void _purchase()
    {
        Application.OpenURL("https://www.google.com");
    }

    public void _Exit_yes()
    {
        Application.Quit();
    }
    
    public void UserScore()
    {
        NetworkUtility.Instance.GetUserData();
    }

    public void CashUserScore()
    {
        NetworkUtility.Instance.GetCashUserData();
        // The flag is checked right after the request is issued, so the popup opens only if
        // ProfilePopup is already true at that moment.
        if (NetworkUtility.Instance.ProfilePopup)
        {
            CashScorePopup.SetActive(true);
        }
    }

    public void TournamentUserScore()
    {
        NetworkUtility.Instance.GetUserTournamentData();
    }

    public void PayPal()
    {
        // Checks run in this order: wds must be the string "true", then the amount must be at
        // least 500 and no more than the stored chips. For example, 600 with 450 chips is rejected
        // as insufficient. An empty field is below the minimum; int.Parse throws on a non-numeric one.
        if (PlayerPrefs.GetString("wds")== "true")
        {
            // The empty check runs first, so int.Parse is never given an empty field here.
            if (wd_chips.text != string.Empty && int.Parse(wd_chips.text) >= 500)
            {
                if (int.Parse(wd_chips.text) <= PlayerPrefs.GetInt("chips"))
                {
                    wd_type = "pp";
                    PayPalPanel.SetActive(true);
                }
                else {
                    response_popup.SetActive(true);
                    response_text.text = "Insufficent Amount";
                    StartCoroutine("_wait");
                }
            }
            else {
                response_popup.SetActive(true);
                response_text.text = "Minimum amount must be 500";
                StartCoroutine("_wait");
            }
        }
        else {
            response_popup.SetActive(true);
            response_text.text = "Withdrawl Facility is not available at this time !";
            StartCoroutine("_wait");
        }

    }

    public void Paytm()
    {
        // Same checks and messages as PayPal, but it marks the withdrawal type as "pt" and opens
        // PaytmPanel.
        if (PlayerPrefs.GetString("wds") == "true")
        {
            if (wd_chips.text != string.Empty && int.Parse(wd_chips.text) >= 500)
            {
                if (int.Parse(wd_chips.text) <= PlayerPrefs.GetInt("chips"))
                {
                    wd_type = "pt";
                    PaytmPanel.SetActive(true);
                }
                else
                {
                    response_popup.SetActive(true);
                    response_text.text = "Insufficent Amount";
                    StartCoroutine("_wait");
                }
            }
            else
            {
                response_popup.SetActive(true);
                response_text.text = "Minimum amount must be 500";
                StartCoroutine("_wait");
            }
        }
        else
        {
            response_popup.SetActive(true);
            response_text.text = "Withdrawl Facility is not available at this time !";
            StartCoroutine("_wait");
        }
    }

    public void WidrawSubmit()
    {
        // Uses wd_id from PayPalSubmit or PaytmSubmit and wd_type from PayPal or Paytm. int.Parse
        // throws if the chips field is not numeric.
        NetworkUtility.Instance.Widraw(wd_id, wd_type, int.Parse(wd_chips.text));
    }

    /// <summary>
    /// Started by name, so the method must keep the name _wait. After 2 scaled seconds it hides the
    /// response popup and clears its text.
    /// </summary>
    public IEnumerator _wait()
    {
        yield return new WaitForSeconds(2f);
        response_popup.SetActive(false);
        response_text.text = string.Empty;
    }

    public void PayPalSubmit()
    {
        // An empty email leaves wd_id unchanged and opens no confirmation.
        if (wd_email.text != string.Empty) { PaypalConfirm.SetActive(true); wd_id = wd_email.text;Debug.Log(wd_id); }
    }

    public void PaytmSubmit()
    {
        if (wd_phone.text != string.Empty) { PaytmConfirm.SetActive(true); wd_id = wd_phone.text; Debug.Log(wd_id); }
    }

    public void FilterOk()
    {
        // Value 0 is the placeholder option that GenerateFilterPanel keeps, so all six dropdowns
        // need a real choice before a request is sent.
        if (SDay.value != 0 && SMonth.value != 0 && SYear.value != 0 && EDay.value != 0 && EMonth.value != 0 && EYear.value != 0)
        {           
            // Reads the caption label in child 0, not the option list. Numbers are not
            // zero-padded, so a start on day 5 of month 3 gives "Y-3-5 00:00:00".
            string stD = SDay.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            string stM = SMonth.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            string stY = SYear.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;

            string startdate = stY + "-" + stM + "-" + stD + " 00:00:00";


            string enD = EDay.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            string enM = EMonth.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;
            string enY = EYear.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text;

            string enddate = enY + "-" + enM + "-" + enD + " 23:59:59";

            NetworkUtility.Instance.TransactionHistory(startdate, enddate);
        }
        else {
            response_popup.SetActive(true);
            response_text.text = "Please Enter Start And End Date !";
            StartCoroutine("_wait");
        }
    }

    public void Transaction()
    {
        // Sends empty strings in place of a start and end date.
        NetworkUtility.Instance.TransactionHistory("","");
    }
    
    /// <summary>
    /// Options are appended after those GenerateFilterPanel keeps. Years run from 1980
    /// to 2050.
    /// </summary>
    public void StartDateGenerater()
    {
        // Lists 31 days and 12 months whichever month is picked.
        for (int i = 1; i <= 31; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData("" + i );
            SDay.options.Add(data);
        }

        for (int i = 1; i <= 12; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData("" +i);
            SMonth.options.Add(data);
        }

        for (int i = 1980; i <= 2050; i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData("" + i);
            SYear.options.Add(data);
        }
    }

    public void EndDateGenerater()
    {
        // Invariant culture fixes the digits and slash separators. In the else branch, day, month
        // and year sit at positions 0–1, 3–4 and 6–9.
        string now = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        string m, d, y;
        if (now.Length == 20)
        {
            d = now.Substring(0, 1);
            m = now.Substring(2, 2);
            y = now.Substring(5, 4);
        }
        else
        {
            d = now.Substring(0, 2);
            m = now.Substring(3, 2);
            y = now.Substring(6, 4);
        }


        // The lists stop at today. On day 5 of month 3, the end-day list gets 1 to 5 and the month
        // list 1 to 3, and the years run from 1980 to the current year.
        for (int i = 1; i <= int.Parse(d); i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData("" + i);
            EDay.options.Add(data);
        }

        for (int i = 1; i <= int.Parse(m); i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData("" + i);
            EMonth.options.Add(data);
        }

        for (int i = 1980; i <= int.Parse(y); i++)
        {
            Dropdown.OptionData data = new Dropdown.OptionData("" + i);
            EYear.options.Add(data);
        }
    }

    public void RetryConnection()
    {
        // Hides the error panel and reconnects only when the connection check passes; otherwise
        // the panel stays open.
        if(NetworkUtility.Instance.isConnectedtoInternet())
        {
            InternetErrorPanel.SetActive(false);
            NetworkUtility.Instance.ConnectToSfs();
        }
    }
}
