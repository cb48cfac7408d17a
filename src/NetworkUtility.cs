/*
 * Turns each client action into a SmartFox extension request with its own command name, most
 * tagged with a kind of cash, tournament or user. ConnectToSfs opens the connection. A successful
 * connection logs in with the stored fbid, and the login event then sends the signup profile.
 * Update pumps the SmartFox event queue each frame, and all answers go through
 * OnExtensionResponse. That method copies chips into PlayerPrefs, shows errors, and dispatches by
 * command to the lists, lobby rows, score popups and table UI of whichever scene is loaded. Join
 * and unjoin remember the lobby row they act on, and their answers later toggle that row.
 */
using System.Collections;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Client of the game server (SmartFoxServer 2X). One instance is kept across scenes; every online job
/// sends its request through here, and ProcessSfsRequest hands the answers to the open scene.
/// </summary>
public class NetworkUtility : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so scripts reading it from their own Start, such as IAPManager, find it
    /// already assigned.
    /// </summary>
    public static NetworkUtility Instance;
    public string ServerIP;
    public int ServerPort = 9933;
    public string Zone = "Bingo";
    /// <summary>
    /// Rebuilt from scratch by every cash "list" answer with CashGameModel items. tournamentDataAl
    /// is filled the same way and also holds CashGameModel.
    /// </summary>
    public ArrayList cashGameDataAl = new ArrayList();
    public ArrayList tournamentDataAl = new ArrayList();
    /// <summary>
    /// ChipPlanModel items from the chipplans answer; IAPManager registers their p_id values as
    /// store products.
    /// </summary>
    public ArrayList chipPlanDataAl = new ArrayList();
    // Draws of the current cash or tournament game, as ints; j is the last one.
    public ArrayList randomNumberAL = new ArrayList();
    /// <summary>
    /// Tournament counterpart of randomNumberAL; the draw handler picks between them by the
    /// PlayerPrefs GAME_TYPE string.
    /// </summary>
    public ArrayList randomNumberTournamentAL = new ArrayList();
    public int j;
    /// <summary>
    /// UserlistCall is set when the userlist request goes out, and Userlist when the users are
    /// shown. This class only ever sets them to true.
    /// </summary>
    public bool Userlist, UserlistCall;
    /// <summary>
    /// Set when a cash scores answer arrives; nothing in this class reads it.
    /// </summary>
    public bool ProfilePopup;
    /// <summary>
    /// Null before ConnectToSfs and again after OnLogout, which is what ProcessSfsRequest and Send
    /// check.
    /// </summary>
    private SmartFox sfs;
    // The lobby row being joined or unjoined: its join button and the group shown once joined.
    private GameObject joinButton, joinedGroup;
    /// <summary>
    /// Plan id that JoinCashGame and JoinTournamentGame send, taken from the last PassJoinGameData
    /// call.
    /// </summary>
    private string joinPId;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        ProcessSfsRequest();
    }

    public void ConnectToSfs()
    {
        // The old client's listeners are removed before it disconnects, so its closing events
        // cannot reach the handlers below and raise the internet error panel.
        if (sfs != null)
        {
            sfs.RemoveAllEventListeners();
            sfs.Disconnect();
        }
        sfs = new SmartFox();
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        // Connect returns before the outcome is known; OnConnection receives it later, when Update
        // calls ProcessEvents.
        sfs.Connect(ServerIP, ServerPort);
    }

    public void ProcessSfsRequest()
    {
        if (sfs != null)
        {
            // The SmartFox client queues its events until ProcessEvents, so every handler here
            // runs on Unity's main thread inside Update and may touch scene objects.
            sfs.ProcessEvents();
        }
    }

    public bool isConnectedtoInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public void LogoutSfs()
    {
        // Needs a client from ConnectToSfs. The server's answer arrives in OnLogout, which tears
        // the client down.
        sfs.Send(new LogoutRequest());
    }

    private void OnConnection(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            // The fbid doubles as the login name, with an empty password.
            sfs.Send(new LoginRequest(PlayerPrefs.GetString("fbid"), string.Empty, Zone));
        }
        else
        {
            ShowInternetError();
        }
    }

    private void OnConnectionLost(BaseEvent evt)
    {
        ShowInternetError();
    }

    /// <summary>
    /// The table scene's panel takes priority over the menu's; when neither scene object exists,
    /// nothing is shown.
    /// </summary>
    private void ShowInternetError()
    {
        if (table_num.instance != null)
        {
            table_num.instance.InternetErrorPanel.SetActive(true);
        }
        else if (MenuScript.Instance != null)
        {
            MenuScript.Instance.InternetErrorPanel.SetActive(true);
        }
    }

    private void OnLogin(BaseEvent evt)
    {
        SfsCustomSignUp("android");
    }

    private void OnLogout(BaseEvent evt)
    {
        // Clearing sfs stops ProcessSfsRequest from pumping a closed client and lets the next
        // ConnectToSfs start fresh.
        sfs.RemoveAllEventListeners();
        sfs.Disconnect();
        sfs = null;
        SceneManager.LoadScene("StartScene");
    }

    private void Send(string cmd, SFSObject data)
    {
        // A request made while disconnected is dropped without an error or a retry.
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Send(new ExtensionRequest(cmd, data));
        }
    }

    /// <summary>
    /// Starts a payload with "kind", which lets one command such as list, join or scores serve cash
    /// games, tournaments and the user totals.
    /// </summary>
    private SFSObject Request(string kind)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("kind", kind);
        return data;
    }

    /// <summary>
    /// Sends the profile that the login set; the answer sets user_id, chips and wds.
    /// </summary>
    public void SfsCustomSignUp(string platform)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("first_name", PlayerPrefs.GetString("first_name"));
        data.PutUtfString("fbid", PlayerPrefs.GetString("fbid"));
        data.PutUtfString("profile_pic", PlayerPrefs.GetString("profile_pic"));
        data.PutUtfString("platform", platform);
        Send("signup", data);
    }

    public void GetChips()
    {
        Send("chips", new SFSObject());
    }

    public void GetCashGameData()
    {
        Send("list", Request("cash"));
    }

    public void GetTournamentData()
    {
        Send("list", Request("tournament"));
    }

    /// <summary>
    /// gbet is not used. The row stays stored until the join or unjoin answer toggles it, so this
    /// must precede the matching join call.
    /// </summary>
    public void PassJoinGameData(int gbet, string p_id, GameObject a, GameObject b)
    {
        joinPId = p_id;
        joinButton = a;
        joinedGroup = b;
    }

    public void PassJoinTournamentGameData(int gbet, string p_id, GameObject a, GameObject b)
    {
        PassJoinGameData(gbet, p_id, a, b);
    }

    /// <summary>
    /// Joins the row passed last with the ticket count chosen in the ticket panel.
    /// </summary>
    public void JoinCashGame()
    {
        SFSObject data = Request("cash");
        data.PutUtfString("p_id", joinPId);
        // The ticket count comes from the cash_ticket preference; PlayerPrefs.GetInt gives 0 when
        // it was never set.
        data.PutInt("tickets", PlayerPrefs.GetInt("cash_ticket"));
        Send("join", data);
    }

    public void JoinTournamentGame()
    {
        SFSObject data = Request("tournament");
        data.PutUtfString("p_id", joinPId);
        // Tournaments always join with a single ticket.
        data.PutInt("tickets", 1);
        Send("join", data);
    }

    public void UnJoinCashGame(string p_id, GameObject a, GameObject b)
    {
        // Stores the row first, so the unjoin answer can bring back its join button.
        PassJoinGameData(0, p_id, a, b);
        SFSObject data = Request("cash");
        data.PutUtfString("p_id", p_id);
        Send("unjoin", data);
    }

    public void UnJoinTournamentGame(string p_id, GameObject a, GameObject b)
    {
        PassJoinGameData(0, p_id, a, b);
        SFSObject data = Request("tournament");
        data.PutUtfString("p_id", p_id);
        Send("unjoin", data);
    }

    public void GamePlayStart(string g_id, string p_id, string user_id)
    {
        // user_id is not sent. Clearing the draws makes the new game start with none. Enter then
        // joins the room by its g_id.
        randomNumberAL.Clear();
        Enter(g_id, p_id);
    }

    public void GamePlayTournamentStart(string g_id, string p_id, string user_id)
    {
        // Same as GamePlayStart, but clears the tournament draw list.
        randomNumberTournamentAL.Clear();
        Enter(g_id, p_id);
    }

    private void Enter(string g_id, string p_id)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("g_id", g_id);
        data.PutUtfString("p_id", p_id);
        Send("enter", data);
    }

    public void GetChipsPlanData()
    {
        Send("chipplans", new SFSObject());
    }

    /// <summary>
    /// Asks the server to credit a chip plan that the store has been paid for.
    /// </summary>
    public void PurchaseChips(string p_id)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("p_id", p_id);
        Send("buychips", data);
    }

    public void GetUserData()
    {
        Send("scores", Request("user"));
    }

    public void GetCashUserData()
    {
        Send("scores", Request("cash"));
    }

    public void GetUserTournamentData()
    {
        Send("scores", Request("tournament"));
    }

    public void Widraw(string id, string type, int chips)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("id", id);
        data.PutUtfString("type", type);
        data.PutInt("chips", chips);
        Send("withdraw", data);
    }

    /// <summary>
    /// "" and "" ask for every transaction, else those between the two dates.
    /// </summary>
    public void TransactionHistory(string start, string end)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("start", start);
        data.PutUtfString("end", end);
        Send("transactions", data);
    }

    /// <summary>
    /// Sends the tickets of the game in PlayerPrefs g_id/p_id; the server starts drawing once it has them.
    /// </summary>
    public void sendGameData()
    {
        // Reads the three ticket arrays from table_num.instance, so this only works while the
        // table scene is loaded.
        SFSObject data = new SFSObject();
        data.PutUtfString("g_id", PlayerPrefs.GetString("g_id"));
        data.PutUtfString("p_id", PlayerPrefs.GetString("p_id"));
        data.PutUtfStringArray("ticket1", table_num.instance.ticket1Array);
        data.PutUtfStringArray("ticket2", table_num.instance.ticket2Array);
        data.PutUtfStringArray("ticket3", table_num.instance.ticket3Array);
        Send("gamedata", data);
    }

    public void Claim(string type)
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("g_id", PlayerPrefs.GetString("g_id"));
        data.PutUtfString("type", type);
        Send("claim", data);
    }

    public void ExitRoom()
    {
        SFSObject data = new SFSObject();
        data.PutUtfString("g_id", PlayerPrefs.GetString("g_id"));
        Send("exit", data);
    }

    public void ExitRoomTournament()
    {
        // Tournament rooms leave with the same exit request as cash rooms.
        ExitRoom();
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        SFSObject data = (SFSObject)evt.Params["params"];
        // A scores answer's chips value is a statistic for ShowScore, and a claim's belongs to
        // whoever claimed, so only other answers overwrite the stored balance.
        if (data.ContainsKey("chips") && cmd != "scores" && cmd != "claim")
        {
            PlayerPrefs.SetInt("chips", data.GetInt("chips"));
        }
        // In the table scene MenuScript.Instance is null, so an error there is only logged.
        // Returning skips the command switch entirely.
        if (data.ContainsKey("error") && cmd != "claim")
        {
            Debug.Log(cmd + ": " + data.GetUtfString("error"));
            if (MenuScript.Instance != null)
            {
                MenuScript.Instance.LoaderPopup.SetActive(false);
                ShowResponse(data.GetUtfString("error"));
            }
            return;
        }
        switch (cmd)
        {
            case "signup":
                PlayerPrefs.SetString("user_id", data.GetUtfString("user_id"));
                PlayerPrefs.SetString("wds", data.GetUtfString("wds"));
                break;
            case "list":
                SFSArray games = data.GetSFSArray("games");
                // Kind "cash" rebuilds cashGameDataAl. Any other kind rebuilds tournamentDataAl,
                // and the reference check below picks the screen to refresh.
                ArrayList list = data.GetUtfString("kind") == "cash" ? cashGameDataAl : tournamentDataAl;
                list.Clear();
                for (int i = 0; i < games.Size(); i++)
                {
                    SFSObject game = games.GetSFSObject(i);
                    CashGameModel item = new CashGameModel();
                    item.p_id = game.GetUtfString("p_id");
                    item.gbet = game.GetInt("gbet");
                    item.cgtot_users = game.GetInt("cgtot_users");
                    item.cgmplayer = game.GetInt("cgmplayer");
                    item.cground = game.GetInt("cground");
                    item.ujs = game.GetInt("ujs");
                    item.ugs = game.GetInt("ugs");
                    item.gid = game.GetUtfString("gid");
                    item.ticketno = game.GetUtfString("ticketno");
                    list.Add(item);
                }
                if (list == cashGameDataAl)
                {
                    cash_game.Instance.SetCashGameData();
                }
                else
                {
                    tournament.Instance.SetTournamentData();
                }
                break;
            case "join":
                // Both the cash ticket panel and the tournament confirmation are hidden whatever
                // the kind. The row toggled is the one stored by the last PassJoinGameData.
                MenuScript.Instance.LoaderPopup.SetActive(false);
                cash_game.Instance.TicketPanel.SetActive(false);
                tournament.Instance.panelTournamentConfirmation.SetActive(false);
                joinButton.SetActive(false);
                joinedGroup.SetActive(true);
                break;
            case "unjoin":
                joinButton.SetActive(true);
                joinedGroup.SetActive(false);
                break;
            case "chipplans":
                SFSArray plans = data.GetSFSArray("plans");
                // The old plans are cleared first, so a repeated answer does not duplicate them.
                chipPlanDataAl.Clear();
                for (int i = 0; i < plans.Size(); i++)
                {
                    ChipPlanModel plan = new ChipPlanModel();
                    plan.p_id = plans.GetSFSObject(i).GetUtfString("p_id");
                    plan.chips = plans.GetSFSObject(i).GetInt("chips");
                    plan.price = plans.GetSFSObject(i).GetUtfString("price");
                    chipPlanDataAl.Add(plan);
                }
                cash_game.Instance.SetChipsPlanData();
                break;
            case "buychips":
            case "withdraw":
                // Both commands show the server's own text line in the menu popup.
                ShowResponse(data.GetUtfString("text"));
                break;
            case "scores":
                MenuScript m = MenuScript.Instance;
                string kind = data.GetUtfString("kind");
                // "user" fills the combined popup and "cash" the cash popup; every other kind
                // falls through to the tournament popup.
                if (kind == "user")
                {
                    ShowScore(data, m.UserScorePopup, m.uff, m.utl, m.uml, m.ubl, m.ufc, m.ufh, m.ug_wc, m.ug_p, m.uchips, m.uLuckrating);
                }
                else if (kind == "cash")
                {
                    ProfilePopup = true;
                    ShowScore(data, m.CashScorePopup, m.ff, m.tl, m.ml, m.bl, m.fc, m.fh, m.g_wc, m.g_p, m.chips, m.Luckrating);
                }
                else
                {
                    ShowScore(data, m.TournamentScorePopup, m.tff, m.ttl, m.tml, m.tbl, m.tfc, m.tfh, m.tg_wc, m.tg_p, m.tchips, m.tLuckrating);
                }
                break;
            case "transactions":
                ShowTransactions(data.GetSFSArray("transactions"));
                break;
            case "gamedata":
                // The room's players are asked for once a game.
                if (!UserlistCall)
                {
                    UserlistCall = true;
                    SFSObject ask = new SFSObject();
                    ask.PutUtfString("g_id", PlayerPrefs.GetString("g_id"));
                    Send("userlist", ask);
                }
                break;
            case "userlist":
                // Shows the room's players at most once, and only while the table scene exists.
                if (!Userlist && table_num.instance != null)
                {
                    Userlist = true;
                    ShowUsers(data.GetSFSArray("users"));
                }
                break;
            case "draw":
                // Each draw is appended to the list of the current game type. BallMove, when
                // present, animates it.
                j = data.GetInt("num");
                if (PlayerPrefs.GetString("GAME_TYPE") == "tournament")
                {
                    randomNumberTournamentAL.Add(j);
                }
                else
                {
                    randomNumberAL.Add(j);
                }
                if (BallMove.Instance != null)
                {
                    BallMove.Instance.Call(j);
                }
                break;
            case "claim":
                // Claims arriving after the table scene has closed are ignored.
                if (table_num.instance != null)
                {
                    ShowClaim(data);
                }
                break;
            case "result":
                if (table_num.instance != null)
                {
                    ShowResult(data.GetSFSArray("players"));
                }
                break;
        }
    }

    private void ShowResponse(string text)
    {
        MenuScript.Instance.response_popup.SetActive(true);
        MenuScript.Instance.response_text.text = text;
        MenuScript.Instance.StartCoroutine("_wait");
    }

    private void ShowScore(SFSObject data, GameObject popup, Text ff, Text tl, Text ml, Text bl, Text fc, Text fh, Text wc, Text p, Text chips, Text luck)
    {
        // Each integer field goes to its own label; "won" and "played" fill the wc and p labels.
        // Luck is shown as a percent, so 40 becomes "40%".
        ff.text = "" + data.GetInt("ff");
        tl.text = "" + data.GetInt("tl");
        ml.text = "" + data.GetInt("ml");
        bl.text = "" + data.GetInt("bl");
        fc.text = "" + data.GetInt("fc");
        fh.text = "" + data.GetInt("fh");
        wc.text = "" + data.GetInt("won");
        p.text = "" + data.GetInt("played");
        chips.text = "" + data.GetInt("chips");
        luck.text = data.GetInt("luck") + "%";
        popup.SetActive(true);
    }

    private void ShowTransactions(SFSArray rows)
    {
        MenuScript m = MenuScript.Instance;
        m.TransactionHistoryMain.SetActive(true);
        // Old rows are removed first; Unity's Destroy takes effect at the end of the frame, before
        // the new rows render.
        foreach (Transform child in m.TransactionParent.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < rows.Size(); i++)
        {
            GameObject row = Instantiate(m.TransactionPrefab);
            // Passing false keeps the prefab's local layout under the new parent instead of its
            // world position.
            row.transform.SetParent(m.TransactionParent.transform, false);
            // The prefab's first three children hold date, text and chips, in that order.
            row.transform.GetChild(0).GetComponent<Text>().text = rows.GetSFSObject(i).GetUtfString("date");
            row.transform.GetChild(1).GetComponent<Text>().text = rows.GetSFSObject(i).GetUtfString("text");
            row.transform.GetChild(2).GetComponent<Text>().text = "" + rows.GetSFSObject(i).GetInt("chips");
        }
    }

    private void ShowUsers(SFSArray users)
    {
        for (int i = 0; i < users.Size(); i++)
        {
            SFSObject user = users.GetSFSObject(i);
            GameObject row = Instantiate(table_num.instance.user_prefab);
            row.transform.SetParent(table_num.instance.users_parent.transform, false);
            // The uid stored here is what ShowClaim matches against a claim's user_id to find the
            // winner's row.
            UsersData data = row.GetComponent<UsersData>();
            data.uid = user.GetUtfString("user_id");
            data.lname = user.GetUtfString("name");
            data.ticket_no = user.GetUtfString("tickets");
            row.transform.GetChild(1).GetComponent<Text>().text = data.lname;
        }
    }

    /// <summary>
    /// A prize won in the room: its flag on table_num, the winner's row, ShowClaim and the winner's chips.
    /// A claim for a prize already won is only told in ShowClaim.
    /// </summary>
    private void ShowClaim(SFSObject data)
    {
        table_num t = table_num.instance;
        if (data.ContainsKey("error"))
        {
            // A claim for a prize already taken arrives with an error, so no flag or balance
            // changes.
            t.ShowClaim.text = data.GetUtfString("error");
            return;
        }
        UsersData winner = null;
        // The loop does not stop at a match, so if two rows share a uid the last one is used; with
        // no match, winner stays null and only the flags change.
        foreach (Transform user in t.users_parent.transform)
        {
            if (user.GetComponent<UsersData>().uid == data.GetUtfString("user_id"))
            {
                winner = user.GetComponent<UsersData>();
            }
        }
        switch (data.GetUtfString("type"))
        {
            // The flag on table_num marks the prize as taken in this room, and the winner's row
            // records a 1 for it. Unknown types change nothing.
            case "ff": t.ff = true; if (winner != null) winner.early_five = 1; break;
            case "tl": t.tl = true; if (winner != null) winner.top_line = 1; break;
            case "ml": t.ml = true; if (winner != null) winner.middle_line = 1; break;
            case "bl": t.bl = true; if (winner != null) winner.bottom_line = 1; break;
            case "fc": t.fc = true; if (winner != null) winner.four_corners = 1; break;
            case "fh": t.fh = true; if (winner != null) winner.full_house = 1; break;
        }
        t.ShowClaim.text = data.GetUtfString("text");
        // A claim by user 2 seen by user 1 updates only the claim text; the balance changes only
        // for one's own claim.
        if (data.GetUtfString("user_id") == PlayerPrefs.GetString("user_id"))
        {
            PlayerPrefs.SetInt("chips", data.GetInt("chips"));
        }
    }

    /// <summary>
    /// The round's result: a row a player with the prizes won. stop keeps table_num from waiting for it.
    /// </summary>
    private void ShowResult(SFSArray players)
    {
        table_num t = table_num.instance;
        t.stop = true;
        t.Over_popup.SetActive(true);
        t.Loader_panel.SetActive(false);
        // Rows are added after any already under result_parent. Children 1 to 3 receive the name,
        // the prizes and the fixed "Completed :" label.
        for (int i = 0; i < players.Size(); i++)
        {
            GameObject row = Instantiate(t.result_prefab);
            row.transform.SetParent(t.result_parent.transform, false);
            row.transform.GetChild(1).GetComponent<Text>().text = players.GetSFSObject(i).GetUtfString("name");
            row.transform.GetChild(2).GetComponent<Text>().text = players.GetSFSObject(i).GetUtfString("prizes");
            row.transform.GetChild(3).GetComponent<Text>().text = "Completed :";
        }
    }
}
