/*
 * Drives the menu scene through the same HostTest steps and checks both the UI and Me, the player
 * record held by the server. Tests set Me's fields before a step to feed figures in, and read it
 * afterwards to see what the scene sent back. Store payments, network state, screen size and
 * culture are set per test. StorePays and the culture are put back in finally blocks so later
 * tests see the defaults.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void Start_ShowsNameAndTheServersChips()
    {
        // The name and chip count come from the server record at scene start. The 1000 shown here
        // is the balance every other test counts from.
        Assert.Equal("Asha", Text("user_name"));
        Assert.Equal("1000", Text("menuscenechipstext"));
        Assert.Equal("Asha", Me.name);
    }

    [Fact]
    public void Back_OpensExitPageOnTheMainMenu_ElseClosesThePanels()
    {
        // Escape toggles the exit page only while no panel is open. With the cash panel open, it
        // closes the panel instead and leaves the exit page hidden.
        Do("key escape");
        Assert.True(Shown("exit_page"));
        Do("key escape");
        Assert.False(Shown("exit_page"));
        Do("click CashGameButton", "key escape");
        Assert.False(Shown("CashGamePanel"));
        Assert.False(Shown("exit_page"));
        Do("key escape", "click _Exit_yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Settings_SceneNotInTheFiles_MenuStays()
    {
        // Do returns what the steps logged, so the test sees the attempt to load SettingScene
        // while the menu stays active. Rate logs an OpenURL call instead.
        Assert.Contains("SettingScene", Do("click Settings"));
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.Contains("OpenURL", Do("click Rate"));
    }

    [Fact]
    public void Grids_FollowTheScreen()
    {
        Screen.SetResolution(1280, 720, false);
        Do("click CashGameButton");
        // At 1280 by 720 a cash row spans the full width and a tenth of the height, 72. The
        // practice table splits the screen into 28 columns and 23.8 rows, about 45.7 by 30.3.
        Assert.Equal(new Vector2(1280f, 72f), Host.Find("cash_Parent").GetComponent<GridLayoutGroup>().cellSize);
        Do("click _pratice");
        Assert.Equal(new Vector2(1280 / 28f, 720 / 23.8f), Host.Find("_table_parent").GetComponent<GridLayoutGroup>().cellSize);
    }

    [Fact]
    public void PayExample_ShowsTheUnpaidAnswer()
    {
        // The Pay example draws an immediate-mode GUI. Typing a product id and pressing Call Pay
        // without a paying store must draw an answer naming that product as unpaid.
        Do("load Pay", "gui type chips_100", "gui click Call Pay", "wait 1");
        Assert.Contains(Engine.GuiDrawn, line => line.Contains("unpaid") && line.Contains("chips_100"));
    }

    [Fact]
    public void Profile_NewNameReachesTheServer()
    {
        // The new name shows on the menu and also reaches the server record.
        Do("type userName Ravi", "click UpdateProfile");
        Assert.Equal("Ravi", Text("user_name"));
        Assert.Equal("Ravi", Me.name);
    }

    [Fact]
    public void Logout_BackThroughStartSceneSignedIn()
    {
        // Chips changed on the server show up after logout returns through the start scene to the
        // menu, so the balance is reloaded rather than kept.
        Me.chips = 700;
        Do("click Logout", "wait 1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.Equal("700", Text("menuscenechipstext"));
    }

    [Fact]
    public void Retry_StaysOfflineThenReconnects()
    {
        // With the network off the error panel appears, and a retry keeps it open. Once the
        // network is back, a retry hides the panel and loads the 800 chips set on the server
        // meanwhile.
        Do("net off", "wait 1");
        Assert.True(Shown("InternetErrorPanel"));
        Do("click RetryConnection");
        Assert.True(Shown("InternetErrorPanel"));
        Me.chips = 800;
        Do("net on", "click RetryConnection");
        Assert.False(Shown("InternetErrorPanel"));
        Assert.Equal("800", Text("menuscenechipstext"));
    }

    [Fact]
    public void ChipPlans_ListedWithIdChipsAndPrice()
    {
        Do("click AddChips");
        // There are three chip plans, and each row holds the product id, the chip amount and the
        // price.
        Assert.Equal(3, Host.Find("ChipsPlan_Parent").transform.childCount);
        Assert.Equal("chips_500", Text("ChipsPlan_Parent/0/0"));
        Assert.Equal("500", Text("ChipsPlan_Parent/0/1"));
        Assert.Equal("0.99", Text("ChipsPlan_Parent/0/2"));
    }

    [Fact]
    public void BuyChips_UnpaidLeavesTheChips_PaidCreditsThePlan()
    {
        // Without a paying store, a purchase closes the plan panel, reports failure and leaves
        // 1000 chips. With StorePays on, plan 1 adds 1200, giving 2200 both locally and on the
        // server.
        Do("click AddChips", "click ChipsPlan_Parent/0");
        Assert.False(Shown("ChipsPlanPanel"));
        Assert.Contains("failed", Text("response_text"));
        Assert.Equal(1000, PlayerPrefs.GetInt("chips"));
        UnityPurchasing.StorePays = true;
        try
        {
            Do("click BuyChips", "click ChipsPlan_Parent/1");
        }
        finally
        {
            UnityPurchasing.StorePays = false;
        }
        Assert.Equal(2200, PlayerPrefs.GetInt("chips"));
        Assert.Equal(2200, Me.chips);
    }

    [Fact]
    public void Scores_EachPopupShowsTheServersFigures()
    {
        // uff shows prizes[0], which is 2. ug_p adds cash and tournament games, 4 + 1 = 5. The
        // luck rating is cash wins over cash games, 1 / 4 = 25%, and tff stays at 0.
        Me.cash.prizes[0] = 2;
        Me.cash.played = 4;
        Me.cash.won = 1;
        Me.tournament.played = 1;
        Do("click UserScore", "click CashUserScore", "click TournamentUserScore");
        Assert.Equal("2", Text("uff"));
        Assert.Equal("5", Text("ug_p"));
        Assert.Equal("25%", Text("Luckrating"));
        Assert.Equal("0", Text("tff"));
        Assert.True(Shown("CashScorePopup") && Shown("UserScorePopup") && Shown("TournamentScorePopup"));
    }

    [Fact]
    public void Withdraw_PayPal_TakesTheChips()
    {
        // Withdrawing 600 of 1000 leaves 400 and logs a transaction naming the method and the
        // email.
        Do("type wd_chips 600", "click PayPal", "type wd_email a@b.c", "click PayPalSubmit", "click WidrawSubmit");
        Assert.Contains("600", Text("response_text"));
        Assert.Equal(400, PlayerPrefs.GetInt("chips"));
        Assert.Contains("PayPal a@b.c", Me.transactions.Last().text);
    }

    [Fact]
    public void Withdraw_Checks()
    {
        // Amounts under 500 are refused, and so are amounts above the 1000 held; the waits
        // separate the two messages. Submitting Paytm with no number typed keeps its panel open
        // and never shows the confirmation.
        Do("type wd_chips 300", "click PayPal");
        Assert.Equal("Minimum amount must be 500", Text("response_text"));
        Do("wait 3", "type wd_chips 2000", "click Paytm");
        Assert.Equal("Insufficent Amount", Text("response_text"));
        Do("wait 3", "type wd_chips 600", "click Paytm", "click PaytmSubmit");
        Assert.True(Shown("PaytmPanel"));
        Assert.False(Shown("PaytmConfirm"));
    }

    [Fact]
    public void History_ListsEveryTransaction()
    {
        // A join and an unjoin make two transactions, and the first row's amount cell shows the
        // 100 charge as -100.
        Do("click CashGameButton", "click cash_Parent/1/6", "click _ticket1", "click JoinedCashGame", "click cash_Parent/1/7/1");
        Do("click Transaction");
        Assert.Equal(2, Host.Find("TransactionParent").transform.childCount);
        Assert.Equal("-100", Text("TransactionParent/0/2"));
    }

    [Fact]
    public void History_DateFilter()
    {
        // A culture that writes the year first: the end dates do not depend on it.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("ja-JP");
        try
        {
            // The withdrawal today gives one transaction for the filter to find. FilterOk with no
            // dates picked reports the missing dates instead.
            Do("type wd_chips 600", "click PayPal", "type wd_email a@b.c", "click PayPalSubmit", "click WidrawSubmit");
            Do("click Transaction", "click GenerateFilterPanel", "click FilterOk");
            Assert.Equal("Please Enter Start And End Date !", Text("response_text"));
            System.DateTime today = System.DateTime.Now;
            // Years are picked as an offset from 1979, so this start is 1 January this year. The
            // first end date is today a year ago, before the start, so nothing is found.
            Do("pick SDay 1", "pick SMonth 1", "pick SYear " + (today.Year - 1979));
            Do("pick EDay " + today.Day, "pick EMonth " + today.Month, "pick EYear " + (today.Year - 1980), "click FilterOk");
            Assert.Equal(0, Host.Find("TransactionParent").transform.childCount);
            // Ending today instead brings the withdrawal back.
            Do("pick EYear " + (today.Year - 1979), "click FilterOk");
            Assert.Equal(1, Host.Find("TransactionParent").transform.childCount);
            // Moving the start to today still finds the withdrawal, so both ends include the day
            // itself.
            Do("pick SDay " + today.Day, "pick SMonth " + today.Month, "click FilterOk");
            Assert.Equal(1, Host.Find("TransactionParent").transform.childCount);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }
}
