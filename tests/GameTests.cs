using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : HostTest
{
    static Transform Grid(int ticket)
    {
        // Index i of this grid's children is row i / 9 and column i % 9, as the shape test reads
        // it, so cell 13 is row 1, column 4.
        return Host.Find("ticket_panel" + ticket + "/0/0").transform;
    }

    static string Number(int ticket, int cell)
    {
        return Grid(ticket).GetChild(cell).GetChild(0).GetComponent<Text>().text;
    }

    /// <summary>The indices of the ticket's cells that hold a number.</summary>
    static int[] Filled(int ticket)
    {
        // Returns the indices in ascending order; a full practice ticket gives 15 of them.
        return Enumerable.Range(0, Grid(ticket).childCount).Where(i => Number(ticket, i) != string.Empty).ToArray();
    }

    static int DrawnCells(int ticket, ArrayList drawn)
    {
        // drawn holds boxed ints, so Contains compares by value: a ticket holding 7 and 23, with 7
        // and 50 drawn, gives 1.
        return Filled(ticket).Count(i => drawn.Contains(int.Parse(Number(ticket, i))));
    }

    static int Matched(int ticket)
    {
        // Cast works because Transform enumerates its children.
        return Grid(ticket).Cast<Transform>().Count(c => c.gameObject.tag == "matched");
    }

    static void EnterCashGame(string tickets)
    {
        // The first call sets the Auto pref and then clicks through the cash game screens,
        // including the ticket button named by tickets, ending on JoinedCashGame. The second goes
        // back through CashGameButton to another entry of cash_Parent and waits 4 seconds, so
        // every online test starts from the state these steps leave.
        Do("pref Auto 1", "click CashGameButton", "click cash_Parent/0/6", "click " + tickets, "click JoinedCashGame");
        Do("click CashGameButton", "click cash_Parent/0/5", "wait 4");
    }

    static void Mark(params int[] cells)
    {
        foreach (int cell in cells)
        {
            // Sets the tag directly and never goes through the game's tap handling, so a claim
            // test controls exactly which cells count as marked.
            Grid(1).GetChild(cell).gameObject.tag = "matched";
        }
    }

    [Fact]
    public void OnlineDraws_ReachBoardAndTickets()
    {
        EnterCashGame("_ticket2");
        Do("wait 20");
        int[] drawn = NetworkUtility.Instance.randomNumberAL.Cast<int>().ToArray();
        // The test expects 5 to 7 numbers in this window, with no repeats.
        Assert.InRange(drawn.Length, 5, 7);
        Assert.Equal(drawn.Length, drawn.Distinct().Count());
        // Drawn number n lights board cell n - 1, so 42 lights child 41.
        Assert.All(drawn, n => Assert.True(table_num.instance._table_parent.GetChild(n - 1).GetComponent<Image>().enabled));
        Assert.InRange(Host.Find("BallParent").transform.childCount, 1, 5);
        // Marking by Auto must cover exactly the drawn numbers on each ticket: no fewer, no extra.
        Assert.Equal(DrawnCells(1, NetworkUtility.Instance.randomNumberAL), Matched(1));
        Assert.Equal(DrawnCells(2, NetworkUtility.Instance.randomNumberAL), Matched(2));
        Assert.Equal(15, Filled(2).Length);
    }

    [Fact]
    public void OnlinePlayerPanel_APlayerJoiningAfterItIsBuilt()
    {
        EnterCashGame("_ticket1");
        Do("wait 8");
        Assert.Equal("Ticket 1", Text("usersdetail_parent/0/tickets"));
        GameObject joined = Object.Instantiate(table_num.instance.user_prefab);
        joined.transform.SetParent(table_num.instance.users_parent.transform, false);
        // The text that Do returns for the following second must not mention UserDetails.Update
        // once a player row has been added after the panel was built.
        Assert.DoesNotContain("UserDetails.Update", Do("wait 1"));
    }

    [Fact]
    public void OnlineClaim_WonOnce_ThenRefused()
    {
        EnterCashGame("_ticket2");
        Do("click ticket_panel1/0/EarlyFive");
        // A claim made before five cells are marked must not show child 3.
        Assert.False(Shown("ticket_panel1/0/EarlyFive/3"));
        // Waits at most 100 times 3 seconds for five marked cells on ticket 1.
        for (int i = 0; i < 100 && Matched(1) < 5; i++)
        {
            Do("wait 3");
        }
        Do("click ticket_panel1/0/EarlyFive");
        Assert.True(table_num.instance.ff);
        Assert.Equal("Asha won Early Five (10 chips)", Text("ShowClaim"));
        Assert.Equal(910, PlayerPrefs.GetInt("chips"));
        Assert.True(Shown("ticket_panel1/0/EarlyFive/2"));
        Assert.False(Host.Find("ticket_panel1/0/EarlyFive").GetComponent<Button>().interactable);
        Assert.Equal(1, table_num.instance.users_parent.transform.GetChild(0).GetComponent<UsersData>().early_five);
        // Sends a second claim for the same prize straight through NetworkUtility; it must be
        // refused and must leave the chips at 910.
        NetworkUtility.Instance.Claim("ff");
        Do("wait 1");
        Assert.Equal("Early Five is already won by Asha", Text("ShowClaim"));
        Assert.Equal(910, Me.chips);
    }

    [Fact]
    public void OnlineRound_EndsWithTheResult()
    {
        EnterCashGame("_ticket1");
        // 280 seconds is what this test allows for the round to end.
        Do("wait 280");
        Assert.True(Shown("Over_popup"));
        Assert.Equal("Asha", Text("result_parent/0/1"));
        Assert.False(Shown("Loader_panel"));
        Do("key escape", "click _Exit_yes", "click CashUserScore");
        Assert.Equal("1", Text("g_p"));
    }

    [Fact]
    public void OnlineExit_LeavesTheRoom()
    {
        EnterCashGame("_ticket1");
        Do("wait 8", "key escape", "click _Exit_yes");
        int drawn = NetworkUtility.Instance.randomNumberAL.Count;
        Do("wait 10");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        // After leaving, no further draws arrive, and the server room no longer lists the player.
        Assert.Equal(drawn, NetworkUtility.Instance.randomNumberAL.Count);
        Assert.Empty(Sfs2X.Server.GameServer.Instance.rooms[0].present);
    }

    [Fact]
    public void TournamentGame_DrawsMarkTheTicket()
    {
        Do("pref Auto 1", "click TournamentGameButton", "click tournament_Parent/0/5", "click JoinedTournamentGame");
        Do("click TournamentGameButton", "click tournament_Parent/0/6/1", "wait 30");
        Assert.True(NetworkUtility.Instance.randomNumberTournamentAL.Count > 5);
        // Tournament draws go to their own list, and the cash game list stays empty.
        Assert.Empty(NetworkUtility.Instance.randomNumberAL);
        Assert.Equal(DrawnCells(1, NetworkUtility.Instance.randomNumberTournamentAL), Matched(1));
    }

    [Fact]
    public void PracticeTicket_ShapeRules()
    {
        Do("click _pratice", "wait 2");
        int[] cells = Filled(1);
        Assert.Equal(15, cells.Length);
        for (int row = 0; row < 3; row++)
        {
            // Each of the 3 rows holds exactly 5 numbers.
            Assert.Equal(5, cells.Count(i => i / 9 == row));
        }
        for (int col = 0; col < 9; col++)
        {
            int[] down = cells.Where(i => i % 9 == col).Select(i => int.Parse(Number(1, i))).ToArray();
            // Column col takes numbers col * 10 + 1 through col * 10 + 10: 1 to 10 in column 0, 81
            // to 90 in column 8.
            Assert.All(down, n => Assert.InRange(n, col * 10 + 1, col * 10 + 10));
            // Within a column the numbers rise from top to bottom and never repeat.
            Assert.Equal(down.OrderBy(n => n), down);
            Assert.Equal(down.Length, down.Distinct().Count());
        }
        Assert.Equal(90, table_num.instance._table_parent.childCount);
        // The board has 90 cells, and the last one shows 90.
        Assert.Equal("90", table_num.instance._table_parent.GetChild(89).GetChild(0).GetComponent<Text>().text);
        Do("wait 10");
        Assert.Equal("1 Ticket", Text("totalTicketsText"));
    }

    [Fact]
    public void PracticeDraws_MarkBoardAndTicket()
    {
        Do("pref Auto 1", "click _pratice", "wait 9");
        // The first array_val entries of num_array are the numbers drawn so far, and 9 seconds is
        // expected to give exactly 2.
        int[] drawn = BallMove.num_array.Take(BallMove.array_val).ToArray();
        Assert.Equal(2, drawn.Length);
        Assert.NotEqual(drawn[0], drawn[1]);
        // A drawn number turns its board cell black.
        Assert.Equal(Color.black, table_num.instance._table_parent.GetChild(drawn[0] - 1).GetComponent<Image>().color);
        Assert.Equal(DrawnCells(1, new ArrayList(drawn)), Matched(1));
        // The ball shown first under BallParent carries the latest number, drawn[1].
        Assert.Equal(drawn[1] + "", Text("BallParent/0/0"));
    }

    [Fact]
    public void PracticeTap_MarksOnlyDrawnNumbers()
    {
        Do("click _pratice", "wait 5");
        foreach (int cell in Filled(1))
        {
            Do("click ticket_panel1/0/0/" + cell);
        }
        // The expected count assumes that only num_array[0] has been drawn after 5 seconds, so
        // taps on any other number must leave the cell unmarked.
        Assert.Equal(DrawnCells(1, new ArrayList { BallMove.num_array[0] }), Matched(1));
    }

    [Fact]
    public void PracticeClaims_GrantedOnlyWithTheirCellsMarked()
    {
        Do("click _pratice", "wait 2");
        string[] claims = { "EarlyFive", "TopLine", "MiddleLine", "BottomLine", "FourCorners", "FullHouse" };
        foreach (string claim in claims)
        {
            Do("click ticket_panel1/0/" + claim);
        }
        table_num t = table_num.instance;
        // With nothing marked, no claim counter moves.
        Assert.Equal(0, t.pff + t.ptl + t.pml + t.pbl + t.pfc + t.pfh);
        int[] top = Filled(1).Where(i => i < 9).ToArray();
        int[] bottom = Filled(1).Where(i => i >= 18).ToArray();
        // Each row holds 5 numbers, so top[0] and top[4] are the first and last numbered cells of
        // the top row, and the same goes for the bottom row. Marking these four is enough for
        // FourCorners but not for EarlyFive (4 of 5) or TopLine.
        Mark(top[0], top[4], bottom[0], bottom[4]);
        Do("click ticket_panel1/0/FourCorners", "click ticket_panel1/0/EarlyFive", "click ticket_panel1/0/TopLine");
        Assert.Equal(1, t.pfc);
        Assert.Equal(0, t.pff + t.ptl);
        // The full top row brings the count to 5 marked cells, the corners included, which grants
        // EarlyFive and TopLine but not MiddleLine.
        Mark(top);
        Do("click ticket_panel1/0/EarlyFive", "click ticket_panel1/0/TopLine", "click ticket_panel1/0/MiddleLine");
        Assert.Equal(1, t.pff);
        Assert.Equal(1, t.ptl);
        Assert.Equal(0, t.pml);
        Mark(Filled(1).Where(i => i >= 9 && i < 18).ToArray());
        Mark(bottom);
        Do("click ticket_panel1/0/MiddleLine", "click ticket_panel1/0/BottomLine", "wait 1");
        Assert.Equal(1, t.pml);
        Assert.Equal(1, t.pbl);
        // A prize already won disables its button.
        Assert.False(Host.Find("ticket_panel1/0/TopLine").GetComponent<Button>().interactable);
        Do("wait 8");
        Assert.True(Host.Find("usersdetail_parent/0/4").GetComponent<Button>().interactable);
        Assert.False(Host.Find("usersdetail_parent/0/8").GetComponent<Button>().interactable);
    }

    [Fact]
    public void PracticeFullHouse_EndsTheRound()
    {
        Do("click _pratice", "wait 2");
        Mark(Filled(1));
        // Marking all 15 cells and claiming FullHouse ends the round and shows the result popup.
        Do("click ticket_panel1/0/FullHouse", "wait 1");
        Assert.Equal(1, table_num.instance.pfh);
        Assert.True(Shown("Over_popup"));
        Assert.Equal("Completed :", Text("result_parent/0/3"));
        Assert.Equal("Full House ", Text("result_parent/0/2"));
    }

    [Fact]
    public void PracticeSecondRound_StartsClean()
    {
        Do("pref Auto 1", "click _pratice", "wait 60", "key escape", "click _Practice_Exit_yes", "wait 1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Do("click _pratice", "wait 2");
        // Static state must be reset: no matched cells and a num_array of zeros, despite the 60
        // seconds played before.
        Assert.Equal(0, Matched(1));
        Assert.All(BallMove.num_array, n => Assert.Equal(0, n));
    }

    [Fact]
    public void PracticePause_SoundAndRate()
    {
        Do("click _pratice", "key escape");
        // Escape pauses by setting timeScale to 0, and the No button restores it to 1.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("exit_page"));
        Do("click _Exit_no");
        Assert.Equal(1f, Time.timeScale);
        Do("click _SoundOn");
        Assert.True(Shown("btn_off"));
        Do("click _SoundOff");
        Assert.True(Shown("btn_on"));
        // The returned text contains the line that the Application.OpenURL stub prints.
        Assert.Contains("OpenURL", Do("key escape", "click RateNow"));
    }

    [Fact]
    public void GameScene_UpdateChipsThenRetryBackToTheMenu()
    {
        Do("click _pratice");
        // Chips are set directly on Me, and UpdateChips is expected to write them to the chips
        // pref, which the menu shows after the retry.
        Me.chips = 1234;
        Do("click UpdateChips");
        Assert.Equal(1234, PlayerPrefs.GetInt("chips"));
        Do("net off", "wait 1");
        Assert.True(Shown("InternetErrorPanel"));
        Do("net on", "click RetryConnection");
        Assert.Equal("MenuScene", Engine.ActiveScene);
        Assert.Equal("1234", Text("menuscenechipstext"));
    }
}
