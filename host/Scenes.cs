/*
 * Builds each scene's objects in code and registers the builders in Engine.Scenes, so
 * SceneManager.LoadScene runs the matching method. StartScene creates the NetworkUtility and music
 * objects that persist across scenes, plus a Login that stores the player prefs, connects and
 * loads MenuScene. MenuScene and GameScene wire the scripts' public fields to new objects and
 * their buttons to handlers, and PayScene adds a single Pay component. Small builders make named
 * children under a parent, and Fill uses reflection to give each still-empty public UI field its
 * own object. Scripts index some children by position, so the order of builder calls is part of
 * the layout.
 */
using System;
using System.Reflection;
using BrilliantBingo.Code.Scripts;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The scenes as their files would hold them, built in code. Objects are named after the field
/// that holds them, buttons after the handler they call; the objects whose children the code
/// indexes follow the child orders that the scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The name the missing Facebook login would have given.
    /// </summary>
    public static string FirstName = "Player";

    /// <summary>
    /// These are parallel arrays indexed by claim. Claims names a ticket's claim buttons in child
    /// order, ClaimCodes builds table_num's percent field names, and Prizes names the prize buttons
    /// shown for each player. For example, index 1 gives the button TopLine, the field T2TlPercent
    /// on ticket 2, and the prize button top_line.
    /// </summary>
    static readonly string[] Claims = { "EarlyFive", "TopLine", "MiddleLine", "BottomLine", "FourCorners", "FullHouse" };
    static readonly string[] ClaimCodes = { "Ef", "Tl", "Ml", "Bl", "Fc", "Fh" };
    static readonly string[] Prizes = { "early_five", "top_line", "middle_line", "bottom_line", "four_corners", "full_house" };

    /// <summary>
    /// Must run before the first LoadScene. Calling it again simply reassigns the same four
    /// entries.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["StartScene"] = StartScene;
        Engine.Scenes["MenuScene"] = MenuScene;
        Engine.Scenes["BrilliantBingoScene"] = GameScene;
        Engine.Scenes["Pay"] = PayScene;
    }

    // ---- StartScene: the login scene's part ----

    static void StartScene()
    {
        // One NetworkUtility and one music source live across scenes; a second visit reuses them.
        if (NetworkUtility.Instance == null)
        {
            // DontDestroyOnLoad keeps both objects through later scene loads. That is why the
            // Instance check guards their creation: without it, a second StartScene would create a
            // second pair.
            GameObject network = Obj("NetworkUtility", null);
            network.AddComponent<NetworkUtility>().ServerIP = "127.0.0.1";
            UnityEngine.Object.DontDestroyOnLoad(network);
            GameObject music = Obj("music", null);
            music.AddComponent<AudioSource>();
            UnityEngine.Object.DontDestroyOnLoad(music);
        }
        // Signs in once NetworkUtility's Awake has run.
        Obj("Login", null).AddComponent<Login>();
    }

    // ---- MenuScene ----

    static void MenuScene()
    {
        // MenuScript, cash_game, tournament and IAPManager each sit on their own root. The canvas
        // root holds every panel, and the order of its children is what the comments below rely
        // on.
        MenuScript menu = Obj("MenuScript", null).AddComponent<MenuScript>();
        cash_game cash = Obj("cash_game", null).AddComponent<cash_game>();
        tournament tour = Obj("tournament", null).AddComponent<tournament>();
        Obj("IAPManager", null).AddComponent<IAPManager>();
        GameObject canvas = Obj("canvas", null);
        menu.canvas = canvas;
        UnityAction back = menu.backScreen;
        // These are declared up front so that the chips, Faq, HowToPlay and Privacy lambdas can
        // capture them. They are assigned further down, before any click can run.
        GameObject chipsPanel = null, faq = null, htp = null, privacy = null;

        // Child 0, the main menu, is never closed by back.
        GameObject main = Obj("MainMenu", canvas);
        menu.user_name = Txt("user_name", main);
        menu.userName = Field("userName", main);
        Btn("UpdateProfile", main, menu.UpdateProfile);
        menu.menuscenechipstext = Txt("menuscenechipstext", main);
        // MenuScript.Start adds the NetworkUtility calls to these four.
        menu.CashGameButton = Btn("CashGameButton", main, menu.CashGameActivate);
        menu.TournamentGameButton = Btn("TournamentGameButton", main, menu.TournamentGameActivate);
        // AddChips and BuyChips both just show ChipsPlanPanel through the captured variable.
        menu.AddChips = Btn("AddChips", main, () => chipsPanel.SetActive(true));
        menu.BuyChips = Btn("BuyChips", main, () => chipsPanel.SetActive(true));
        Btn("_pratice", main, cash._pratice);
        Btn("UserScore", main, menu.UserScore);
        Btn("CashUserScore", main, menu.CashUserScore);
        Btn("TournamentUserScore", main, menu.TournamentUserScore);
        menu.widrawchipstext = Txt("widrawchipstext", main);
        menu.wd_chips = Field("wd_chips", main);
        Btn("PayPal", main, menu.PayPal);
        Btn("Paytm", main, menu.Paytm);
        // Listeners run in the order given, so menu.Transaction runs before the history panel is
        // shown.
        Btn("Transaction", main, menu.Transaction, () => menu.TransactionHistoryMain.SetActive(true));
        Btn("Settings", main, menu.Settings);
        Btn("Logout", main, menu.Logout);
        Btn("Rate", main, menu.Rate);
        Btn("AppInvite", main, menu.AppInvite);
        Btn("_purchase", main, menu._purchase);
        Btn("Faq", main, () => faq.SetActive(true));
        Btn("HowToPlay", main, () => htp.SetActive(true));
        Btn("Privacy", main, () => privacy.SetActive(true));

        // The other children are the panels and popups that back and Escape close.
        menu.exit_page = Panel("exit_page", canvas, back);
        Btn("_Exit_yes", menu.exit_page, menu._Exit_yes);

        menu.CashGamePanel = Panel("CashGamePanel", canvas, back);
        // cash_player is a row whose child order follows the description on CashRow.
        cash.cash_Parent = Grid<gridcontroller1>("cash_Parent", menu.CashGamePanel);
        cash.cash_player = CashRow();

        menu.TournamentGamePanel = Panel("TournamentGamePanel", canvas, back);
        tour.tournament_Parent = Grid<gridcontroller1>("tournament_Parent", menu.TournamentGamePanel);
        tour.tournament_player = TournamentRow();

        // A buy hides ChipsPlan_Parent.parent.parent.parent, the panel itself.
        chipsPanel = Panel("ChipsPlanPanel", canvas, back);
        GameObject viewport = Obj("Viewport", Obj("ScrollView", chipsPanel));
        cash.ChipsPlan_Parent = Grid<gridcontroller3>("ChipsPlan_Parent", viewport);
        GameObject plan = Engine.Prefab("ChipsPlan_player");
        plan.AddComponent<Button>();
        // A plan row holds a Button and then the id, chips and price texts, as children 0 to 2.
        Txt("id", plan);
        Txt("chips", plan);
        Txt("price", plan);
        cash.ChipsPlan_player = plan;

        cash.TicketPanel = Panel("TicketPanel", canvas, back);
        Btn("_ticket1", cash.TicketPanel, cash._ticket1);
        Btn("_ticket2", cash.TicketPanel, cash._ticket2);
        Btn("_ticket3", cash.TicketPanel, cash._ticket3);
        cash.ticket_text = Txt("ticket_text", cash.TicketPanel);
        cash.ticketCost = Txt("ticketCost", cash.TicketPanel);
        cash.totalTicketCost = Txt("totalTicketCost", cash.TicketPanel);
        Btn("JoinedCashGame", cash.TicketPanel, cash.JoinedCashGame);
        // Fill then adds, under TicketPanel, any cash_game UI field that is still null. Fields set
        // above keep their objects.
        Fill(cash, cash.TicketPanel);

        menu.PayPalPanel = Panel("PayPalPanel", canvas, back);
        menu.wd_email = Field("wd_email", menu.PayPalPanel);
        Btn("PayPalSubmit", menu.PayPalPanel, menu.PayPalSubmit);
        menu.PaypalConfirm = Panel("PaypalConfirm", canvas, back);
        // WidrawSubmit runs first, and then the confirm panel and its input panel are both hidden.
        // The name WidrawSubmit exists under both confirm panels, so a path has to go through the
        // right one.
        Btn("WidrawSubmit", menu.PaypalConfirm, menu.WidrawSubmit,
            () => menu.PaypalConfirm.SetActive(false), () => menu.PayPalPanel.SetActive(false));
        menu.PaytmPanel = Panel("PaytmPanel", canvas, back);
        menu.wd_phone = Field("wd_phone", menu.PaytmPanel);
        Btn("PaytmSubmit", menu.PaytmPanel, menu.PaytmSubmit);
        menu.PaytmConfirm = Panel("PaytmConfirm", canvas, back);
        Btn("WidrawSubmit", menu.PaytmConfirm, menu.WidrawSubmit,
            () => menu.PaytmConfirm.SetActive(false), () => menu.PaytmPanel.SetActive(false));

        menu.TransactionHistoryMain = Panel("TransactionHistoryMain", canvas, back);
        menu.TransactionParent = Grid<gridcontroller1>("TransactionParent", menu.TransactionHistoryMain);
        // GenerateFilterPanel runs first, and then the date picker is shown.
        Btn("GenerateFilterPanel", menu.TransactionHistoryMain, menu.GenerateFilterPanel,
            () => menu.TransactionDatePicker.SetActive(true));
        GameObject row = Engine.Prefab("TransactionPrefab");
        Txt("date", row);
        Txt("description", row);
        Txt("chips", row);
        menu.TransactionPrefab = row;

        menu.TransactionDatePicker = Panel("TransactionDatePicker", canvas, back);
        // The start date and the end date each get day, month and year dropdowns, which hold only
        // their placeholder option.
        menu.SDay = Date("SDay", menu.TransactionDatePicker, "Day");
        menu.SMonth = Date("SMonth", menu.TransactionDatePicker, "Month");
        menu.SYear = Date("SYear", menu.TransactionDatePicker, "Year");
        menu.EDay = Date("EDay", menu.TransactionDatePicker, "Day");
        menu.EMonth = Date("EMonth", menu.TransactionDatePicker, "Month");
        menu.EYear = Date("EYear", menu.TransactionDatePicker, "Year");
        Btn("FilterOk", menu.TransactionDatePicker, menu.FilterOk);

        menu.response_popup = Panel("response_popup", canvas, back);
        menu.response_text = Txt("response_text", menu.response_popup);
        menu.reward_popup = Panel("reward_popup", canvas, back);
        menu.reward_text = Txt("reward_text", menu.reward_popup);

        menu.UserScorePopup = Panel("UserScorePopup", canvas, back);
        // Only the listed fields are filled here, so each score popup gets its own texts. Fields
        // that are not listed are left for the catch-all Fill at the end.
        Fill(menu, menu.UserScorePopup, "user_name3", "user_name4", "user_name_profile",
            "uff", "ufc", "utl", "uml", "ubl", "ufh", "ug_wc", "ug_p", "uchips", "uLuckrating");
        menu.CashScorePopup = Panel("CashScorePopup", canvas, back);
        Fill(menu, menu.CashScorePopup, "user_name1",
            "ff", "fc", "tl", "ml", "bl", "fh", "g_wc", "g_p", "chips", "Luckrating");
        menu.TournamentScorePopup = Panel("TournamentScorePopup", canvas, back);
        Fill(menu, menu.TournamentScorePopup, "user_name2", "user_name_tour",
            "tff", "tfc", "ttl", "tml", "tbl", "tfh", "tg_wc", "tg_p", "tchips", "tLuckrating");

        // Hidden is used instead of Panel, so the loader and the internet error screen get no back
        // button.
        menu.LoaderPopup = Hidden("LoaderPopup", canvas);
        menu.img = Obj("img", menu.LoaderPopup);
        menu.InternetErrorPanel = Hidden("InternetErrorPanel", canvas);
        Btn("RetryConnection", menu.InternetErrorPanel, menu.RetryConnection);

        tour.panelTournamentConfirmation = Panel("panelTournamentConfirmation", canvas, back);
        tour.gbet = Txt("gbet", tour.panelTournamentConfirmation);
        // After JoinedTournamentGame runs, the confirmation panel is hidden.
        Btn("JoinedTournamentGame", tour.panelTournamentConfirmation, tour.JoinedTournamentGame,
            () => tour.panelTournamentConfirmation.SetActive(false));

        faq = Panel("FaqPanel", canvas, back);
        // Each of these grids gets its controller next to the GridLayoutGroup.
        Grid<Faqgridcontroller>("FaqGrid", faq);
        htp = Panel("HtpPanel", canvas, back);
        Grid<Htpgridcontroller>("HtpGrid", htp);
        privacy = Panel("PrivacyPanel", canvas, back);
        Grid<privacygrid>("PrivacyGrid", privacy);

        // What is left (thanks_for_downloading_popup, JoinedpPanel, menu_off): hidden popups.
        Fill(menu, canvas);
        // These two calls must come after every explicit assignment. Fill skips fields that are
        // already set and creates every field that is still null, so an earlier call would make
        // objects that later assignments replace, leaving stray children under the panels. The
        // tournament fields that remain go under TournamentGamePanel.
        Fill(tour, menu.TournamentGamePanel);
    }

    /// <summary>
    /// cash_game.cash_player: 0 bet, 1 players, 2 round, 3 pId, 4 unjoin; 5 play; 6 join;
    /// 7 a group of joined and cancel.
    /// </summary>
    static GameObject CashRow()
    {
        // Child indexes follow the summary above, so these builder calls must stay in this order.
        // play starts hidden, and joined and cancel sit inside a hidden group.
        GameObject row = Engine.Prefab("cash_player");
        CashGameRow cg = row.AddComponent<CashGameRow>();
        GameEnter enter = row.AddComponent<GameEnter>();
        cg.bet = Txt("bet", row);
        cg.players = Txt("players", row);
        cg.round = Txt("round", row);
        cg.pId = Txt("pId", row);
        cg.unjoin = Txt("unjoin", row);
        cg.play = Btn("play", row, enter.Enter).gameObject;
        cg.play.SetActive(false);
        cg.join = Obj("join", row);
        JoinCashGame join = cg.join.AddComponent<JoinCashGame>();
        // With a null parent, Fill makes root-level objects for JoinCashGame's empty fields rather
        // than children of the row, so the row's child order is unchanged.
        Fill(join, null);
        cg.join.AddComponent<Button>().onClick.AddListener(join.JoinGame);
        // enter gets the same JoinCashGame that the join button calls.
        enter.joinCashGame = join;
        GameObject group = Hidden("group", row);
        // joined starts with the text "Joined".
        cg.joined = Txt("joined", group, "Joined").gameObject;
        cg.cancel = Btn("cancel", group, join.UnJoinGame).gameObject;
        return row;
    }

    /// <summary>
    /// tournament.tournament_player: 0 p_id, 1 players, 2 bet, 3 round, 4 unjoin; 5 join;
    /// 6 a group of unjoin and enter.
    /// </summary>
    static GameObject TournamentRow()
    {
        GameObject row = Engine.Prefab("tournament_player");
        JoinTournamentGame join = row.AddComponent<JoinTournamentGame>();
        // As in CashRow, a null parent keeps the objects Fill creates out of the row's children.
        Fill(join, null);
        Txt("p_id", row);
        Txt("players", row);
        Txt("bet", row);
        Txt("round", row);
        Txt("unjoin", row);
        // unjoin appears twice: as the Text at index 4 and as a Button inside group. A path to the
        // button must therefore go through group.
        Btn("join", row, join.JoinGame);
        GameObject group = Hidden("group", row);
        Btn("unjoin", group, join.UnJoinGame);
        Btn("enter", group, join.Enter);
        return row;
    }

    // ---- BrilliantBingoScene ----

    static void GameScene()
    {
        // table_num first: its Start publishes instance, which the others read.
        table_num tn = Obj("table_num", null).AddComponent<table_num>();
        GameObject canvas = Obj("canvas", null);

        GameObject hud = Obj("hud", canvas);
        tn.Username = Txt("Username", hud);
        tn.ShowClaim = Txt("ShowClaim", hud);
        Btn("UpdateChips", hud, tn.UpdateChips);
        Btn("backScreen", hud, tn.backScreen);
        // The one shown switches to the other state: btn_on (sound 0) sets 1, btn_off sets 0.
        tn.btn_on = Obj("btn_on", hud);
        Btn("_SoundOn", tn.btn_on, tn._SoundOn);
        tn.btn_off = Obj("btn_off", hud);
        Btn("_SoundOff", tn.btn_off, tn._SoundOff);
        tn.audio = Obj("audio", hud).AddComponent<AudioSource>();
        tn.matchsound = Obj("matchsound", hud).AddComponent<AudioSource>();
        // The remaining listed hud fields are filled here. Fill makes UI components shown, which
        // is why the three ticks are hidden right after.
        Fill(tn, hud, "tick1", "tick2", "tick3", "userImage", "autocutoff", "autocuton", "balls",
            "ScrollDownT1", "ScrollDownT2");
        tn.tick1.gameObject.SetActive(false);
        tn.tick2.gameObject.SetActive(false);
        tn.tick3.gameObject.SetActive(false);

        // The board: 90 cells made by table_num.Start.
        tn._table_parent = Grid<gridcontroller>("_table_parent", canvas).transform;
        GameObject cell = Engine.Prefab("_table_prefabs");
        // The mark starts red and disabled, so Show lists a cell's color only once its mark has
        // been enabled.
        Image mark = cell.AddComponent<Image>();
        mark.color = Color.red;
        mark.enabled = false;
        Txt("Text", cell);
        tn._table_prefabs = cell;

        BallMove balls = Obj("BallMove", canvas).AddComponent<BallMove>();
        // The ball grid lives under BallMove's own object. The prefab gets an Animator, an
        // AudioSource, a BingoBallDisabler and a Text.
        balls.BallParent = Grid<game_num_gridcontroller2>("BallParent", balls.gameObject).transform;
        GameObject ball = Engine.Prefab("BallPrefab");
        ball.AddComponent<Animator>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<BingoBallDisabler>();
        Txt("Text", ball);
        balls.BallPrefab = ball;

        // A ticket cell: tickets.Start fills 15 of 27 and makes them interactable.
        GameObject ticketCell = Engine.Prefab("_game_prefabs");
        // Cells start non-interactable. A click on a cell goes to _bnt_click on that cell's own
        // get_val.
        Button tap = ticketCell.AddComponent<Button>();
        tap.interactable = false;
        ticketCell.AddComponent<Image>();
        tap.onClick.AddListener(ticketCell.AddComponent<get_val>()._bnt_click);
        Txt("Text", ticketCell);

        GameObject ticketPanels = Obj("ticket_panels", canvas);
        GameObject[] panels = new GameObject[3];
        GameObject[] grids = new GameObject[3];
        autocut[] cuts = new autocut[3];
        // Ticket runs for n = 1 to 3 and builds ticket_panel1 to ticket_panel3 in order under
        // ticket_panels. Each call hands back its grid and its autocut through the out parameters.
        for (int n = 1; n <= 3; n++)
        {
            panels[n - 1] = Ticket(tn, n, ticketPanels, ticketCell, out grids[n - 1], out cuts[n - 1]);
        }
        tn.ticket_panel1 = panels[0];
        tn.ticket_panel2 = panels[1];
        tn.ticket_panel3 = panels[2];
        tn.autocutscript1 = cuts[0];
        tn.autocutscript2 = cuts[1];
        tn.autocutscript3 = cuts[2];
        // This runs after the loop because every autocut is given all three ticket grids, not only
        // its own, and all three exist only once the loop is done.
        foreach (autocut cut in cuts)
        {
            cut._ticket1_parent = grids[0];
            cut._ticket2_parent = grids[1];
            cut._ticket3_parent = grids[2];
        }

        // Players: UsersData rows (one a player) and the panel UserDetails builds from them.
        GameObject players = Obj("players", canvas);
        tn.users_parent = Grid<clientgridcontroller>("users_parent", players);
        GameObject user = Engine.Prefab("user_prefab");
        // UsersData's empty fields are filled at the root, so child 0 of the row stays the picture
        // made by Picture.
        Fill(user.AddComponent<UsersData>(), null);
        Picture(user);
        Txt("name", user);
        tn.user_prefab = user;
        UserDetails details = Obj("UserDetails", players).AddComponent<UserDetails>();
        // UserDetails is given the same users_parent grid that table_num holds.
        details.users_parent = tn.users_parent;
        details.usersdetail_parent = Grid<userdetailgridcontroller>("usersdetail_parent", details.gameObject);
        details.totalTicketsText = Txt("totalTicketsText", details.gameObject);
        GameObject detail = Engine.Prefab("usersdetail_prefab");
        Picture(detail);
        Txt("name", detail);
        Txt("tickets", detail);
        foreach (string prize in Prizes)
        {
            // One prize button is added for each Prizes entry, in order, each starting
            // non-interactable. After pic, name and tickets at 0 to 2, prize i sits at child index
            // i + 3, so full_house is child 8.
            Btn(prize, detail).interactable = false;
        }
        details.usersdetail_prefab = detail;

        // Round end: a result row a player.
        tn.Over_popup = Hidden("Over_popup", canvas);
        tn.result_parent = Grid<resultgridcontroller>("result_parent", tn.Over_popup);
        GameObject result = Engine.Prefab("result_prefab");
        // result_prefab holds pic with its image, then name, prizes and label.
        Obj("image", Obj("pic", result)).AddComponent<Image>();
        Txt("name", result);
        Txt("prizes", result);
        Txt("label", result);
        tn.result_prefab = result;
        // Only these four Over_popup fields are filled here.
        Fill(tn, tn.Over_popup, "LoserText", "LoserText2", "SuccessText", "SuccessText2");
        Btn("_Exit_yes", tn.Over_popup, tn._Exit_yes);
        Btn("_Practice_Exit_yes", tn.Over_popup, tn._Practice_Exit_yes);

        tn.exit_page = Hidden("exit_page", canvas);
        Btn("_Exit_yes", tn.exit_page, tn._Exit_yes);
        Btn("_Practice_Exit_yes", tn.exit_page, tn._Practice_Exit_yes);
        // _Exit_no runs first, and then exit_page is hidden.
        Btn("_Exit_no", tn.exit_page, tn._Exit_no, () => tn.exit_page.SetActive(false));
        Btn("RateNow", tn.exit_page, tn.RateNow);

        // Like the menu's loader and error screens, these are hidden and get no back buttons.
        tn.Loader_panel = Hidden("Loader_panel", canvas);
        tn.img = Obj("img", tn.Loader_panel);
        tn.InternetErrorPanel = Hidden("InternetErrorPanel", canvas);
        Btn("RetryConnection", tn.InternetErrorPanel, tn.RetryConnection);
    }

    /// <summary>
    /// ticket_panelN (hidden) > 0 ticket (tickets, autocut) > 0 the grid of cells, 1..6 the
    /// claim buttons, each with 0 label, 1 its percent, 2 prize won, 3 claim sent.
    /// </summary>
    static GameObject Ticket(table_num tn, int n, GameObject parent, GameObject cell, out GameObject grid, out autocut cut)
    {
        // The panel starts hidden. The summary above gives the child indexes inside it.
        GameObject panel = Hidden("ticket_panel" + n, parent);
        GameObject ticket = Obj("ticket", panel);
        tickets t = ticket.AddComponent<tickets>();
        cut = ticket.AddComponent<autocut>();
        // Off until table_num._WAIT reads the Auto setting.
        cut.enabled = false;
        // The grid is child 0 of the ticket, so the claim buttons that follow become children 1 to
        // 6 in the order of Claims.
        grid = Grid<game_gridcontroller1>("_game_parent", ticket);
        t._game_parent = grid.transform;
        t._game_prefabs = cell;
        cut._game_parent = grid.transform;
        Button[] claims = new Button[6];
        for (int i = 0; i < 6; i++)
        {
            Button b = Btn(Claims[i], ticket);
            // b is declared inside the loop, so each listener captures its own button.
            b.onClick.AddListener(() => t.OnButtonClick(b));
            Txt("label", b.gameObject, Claims[i]);
            // The field name is built and set by reflection. For example, n = 3 and i = 5 give
            // T3FhPercent. If table_num has no public field of that name, GetField returns null
            // and the SetValue call fails.
            string percent = "T" + n + ClaimCodes[i] + "Percent";
            typeof(table_num).GetField(percent).SetValue(tn, Txt(percent, b.gameObject));
            // won and sent start hidden, as children 2 and 3 of each claim button.
            Hidden("won", b.gameObject);
            Hidden("sent", b.gameObject);
            claims[i] = b;
        }
        cut.btn1 = claims[0];
        cut.btn2 = claims[1];
        cut.btn3 = claims[2];
        cut.btn4 = claims[3];
        cut.btn5 = claims[4];
        cut.btn6 = claims[5];
        return panel;
    }

    // ---- Pay: the Facebook example ----

    static void PayScene()
    {
        Obj("Pay", null).AddComponent<Pay>();
    }

    // ---- small builders ----

    static GameObject Obj(string name, GameObject parent)
    {
        // Without a parent, the object becomes a root of the scene being built.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A hidden canvas panel with its back button.
    /// </summary>
    static GameObject Panel(string name, GameObject canvas, UnityAction back)
    {
        GameObject panel = Hidden(name, canvas);
        Btn("backScreen", panel, back);
        return panel;
    }

    static Text Txt(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        // Text always starts set, to an empty string unless given, so it is never null.
        t.text = text;
        return t;
    }

    static InputField Field(string name, GameObject parent)
    {
        InputField f = Obj(name, parent).AddComponent<InputField>();
        // The field starts with empty text rather than null.
        f.text = string.Empty;
        return f;
    }

    static Button Btn(string name, GameObject parent, params UnityAction[] calls)
    {
        Button b = Obj(name, parent).AddComponent<Button>();
        // Listeners are added in argument order, which is the order onClick.Invoke runs them.
        foreach (UnityAction call in calls)
        {
            b.onClick.AddListener(call);
        }
        return b;
    }

    static GameObject Grid<T>(string name, GameObject parent) where T : Component
    {
        GameObject go = Obj(name, parent);
        // A grid object holds a GridLayoutGroup, whose cell size Show prints, plus the controller
        // component T.
        go.AddComponent<GridLayoutGroup>();
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// Child 0 of a player row: a frame Image holding the picture Image (UserDetails reads both).
    /// </summary>
    static void Picture(GameObject row)
    {
        GameObject frame = Obj("pic", row);
        frame.AddComponent<Image>();
        Obj("image", frame).AddComponent<Image>();
    }

    /// <summary>
    /// A date dropdown: child 0 its caption, one placeholder option (index 0 is no choice).
    /// </summary>
    static Dropdown Date(string name, GameObject parent, string placeholder)
    {
        GameObject go = Obj(name, parent);
        Txt("Label", go, placeholder);
        // The caption Text is added before the Dropdown, which makes it child 0.
        Dropdown d = go.AddComponent<Dropdown>();
        // Only the placeholder option exists, so pick accepts just 0 on a fresh date dropdown.
        d.options.Add(new Dropdown.OptionData(placeholder));
        return d;
    }

    /// <summary>
    /// Fills c's null public UI fields (those named, or all) with new objects named after the
    /// field under parent: GameObjects hidden (panels, popups), UI components shown. Null
    /// strings become "", as the scene file's serializer would leave them.
    /// </summary>
    static void Fill(Component c, GameObject parent, params string[] names)
    {
        // Only public instance fields are visited. Properties and private fields are left alone.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Strings are emptied before the skip test below, so every null public string becomes
            // "", even when names does not list it.
            if (t == typeof(string) && f.GetValue(c) == null)
            {
                f.SetValue(c, string.Empty);
            }
            // A field is skipped when names is not empty and does not list it, or when it already
            // holds an object. For example, Fill(tn, hud, "tick1") creates only tick1.
            if ((names.Length > 0 && Array.IndexOf(names, f.Name) < 0) || (f.GetValue(c) as UnityEngine.Object) != null)
            {
                continue;
            }
            if (t == typeof(GameObject))
            {
                // A new GameObject starts hidden and goes under parent, or becomes a root when
                // parent is null.
                f.SetValue(c, Hidden(f.Name, parent));
            }
            else if (t == typeof(Transform))
            {
                f.SetValue(c, Obj(f.Name, parent).transform);
            }
            else if (t == typeof(Text) || t == typeof(Image) || t == typeof(InputField) || t == typeof(Button) || t == typeof(Dropdown))
            {
                // These components are added to a new, shown object named after the field. Fields
                // of any other type are left as they are.
                f.SetValue(c, Obj(f.Name, parent).AddComponent(t));
            }
        }
    }
}

/// <summary>
/// What the missing login scene did after the Facebook login: the profile prefs, connect, then
/// the menu. Runs in Start, once NetworkUtility's Awake has published Instance.
/// </summary>
public class Login : MonoBehaviour
{
    /// <summary>
    /// Stores the name, an id derived from it and an empty picture, then connects and loads the
    /// menu. The default FirstName "Player" gives the fbid "fb-player".
    /// </summary>
    void Start()
    {
        PlayerPrefs.SetString("first_name", Scenes.FirstName);
        PlayerPrefs.SetString("fbid", "fb-" + Scenes.FirstName.ToLowerInvariant());
        PlayerPrefs.SetString("profile_pic", string.Empty);
        NetworkUtility.Instance.ConnectToSfs();
        // The prefs are written before the menu load, so the menu's scripts already see them.
        SceneManager.LoadScene("MenuScene");
    }
}
