/*
 * Drives the menu scene's lobby through HostTest steps such as clicks, pref writes and waits. Text
 * and Shown read the UI by object name, or by a slash path of child indices under a parent, so
 * cash_Parent/0/6 is child 6 of the first row. Every test expects the player to hold 1000 chips at
 * the start. Joins and unjoins are checked against the chips stored in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class LobbyTests : HostTest
{
    [Fact]
    public void CashList_OneRowAPlan()
    {
        Do("click CashGameButton");
        // Two cash plans give two rows. Cell 0/0 holds the first plan's ticket price of 50, and
        // 0/1 a count shown as 0/1.
        Assert.Equal(2, Host.Find("cash_Parent").transform.childCount);
        Assert.Equal("50", Text("cash_Parent/0/0"));
        Assert.Equal("0/1", Text("cash_Parent/0/1"));
        Assert.Equal("2", Text("cash_Parent/1/3"));
        Assert.True(Shown("cash_Parent/1/6"));
    }

    [Fact]
    public void CashJoin_TwoTickets_RowJoinedAndChipsTaken()
    {
        // Row 0 costs 50 a ticket, so two tickets cost 2 × 50 = 100 chips. Confirming takes them
        // from 1000, leaving 900, and swaps the row's join button (child 6) for its joined
        // controls (child 7).
        Do("click CashGameButton", "click cash_Parent/0/6", "click _ticket2");
        Assert.Equal("2 Tickets", Text("ticket_text"));
        Assert.Equal("100 Chips", Text("totalTicketCost"));
        Do("click JoinedCashGame");
        Assert.False(Shown("TicketPanel"));
        Assert.False(Shown("cash_Parent/0/6"));
        Assert.True(Shown("cash_Parent/0/7/1"));
        Assert.Equal(900, PlayerPrefs.GetInt("chips"));
    }

    [Fact]
    public void TicketCost_FollowsTheTicketCount()
    {
        // Row 1 costs 100 a ticket, so three tickets total 300. Picking one ticket afterwards
        // brings the single and total costs both back to 100.
        Do("click CashGameButton", "click cash_Parent/1/6", "click _ticket3");
        Assert.Equal("3 Tickets", Text("ticket_text"));
        Assert.Equal("300 Chips", Text("totalTicketCost"));
        Do("click _ticket1");
        Assert.Equal("100 Chips", Text("ticketCost"));
        Assert.Equal("100 Chips", Text("totalTicketCost"));
        // Writing cash_ticket straight to PlayerPrefs leaves the label at the last clicked count,
        // so the label follows the buttons and is not read back from the pref.
        Do("pref cash_ticket 4");
        Assert.Equal("1 Ticket", Text("ticket_text"));
    }

    [Fact]
    public void CashUnjoin_RowBackAndChipsReturned()
    {
        // Joining row 1 with one ticket costs 100. The unjoin button inside the joined controls
        // refunds it and brings the join button back.
        Do("click CashGameButton", "click cash_Parent/1/6", "click _ticket1", "click JoinedCashGame");
        Assert.Equal(900, PlayerPrefs.GetInt("chips"));
        Do("click cash_Parent/1/7/1");
        Assert.True(Shown("cash_Parent/1/6"));
        Assert.False(Shown("cash_Parent/1/7"));
        Assert.Equal(1000, PlayerPrefs.GetInt("chips"));
    }

    [Fact]
    public void CashEnter_OpensTheGameWithTheTicketsBought()
    {
        // Clicking CashGameButton again after joining reopens the list with the row's joined
        // controls, where child 5 enters. The wait covers the scene load, and the game shows one
        // ticket panel per ticket bought, here two.
        Do("click CashGameButton", "click cash_Parent/0/6", "click _ticket2", "click JoinedCashGame", "click CashGameButton");
        Do("click cash_Parent/0/5", "wait 3");
        Assert.Equal("BrilliantBingoScene", Engine.ActiveScene);
        Assert.Equal("cashgame", PlayerPrefs.GetString("GAME_TYPE"));
        Assert.True(Shown("ticket_panel2"));
        Assert.False(Shown("ticket_panel3"));
    }

    [Fact]
    public void Enter_WithoutGameId_DoesNothing()
    {
        Do("click CashGameButton", "click TournamentGameButton");
        // Calling Enter directly on rows that were never joined gives them no game id, so after a
        // wait the menu scene is still active.
        Host.Find("cash_Parent/0").GetComponent<GameEnter>().Enter();
        Host.Find("tournament_Parent/0").GetComponent<JoinTournamentGame>().Enter();
        Do("wait 1");
        Assert.Equal("MenuScene", Engine.ActiveScene);
    }

    [Fact]
    public void Practice_OneTicket()
    {
        // Practice needs no list or payment and opens the game with a single ticket panel.
        Do("click _pratice", "wait 2");
        Assert.Equal("BrilliantBingoScene", Engine.ActiveScene);
        Assert.Equal("practice", PlayerPrefs.GetString("GAME_TYPE"));
        Assert.True(Shown("ticket_panel1"));
        Assert.False(Shown("ticket_panel2"));
    }

    [Fact]
    public void TournamentList_OneRowATournament()
    {
        Do("click TournamentGameButton");
        Assert.Equal(2, Host.Find("tournament_Parent").transform.childCount);
        // Tournament cells sit at other indices than cash ones: child 2 holds the bet and child 1
        // the count, which reads 0/4 on row 1.
        Assert.Equal("100", Text("tournament_Parent/0/2"));
        Assert.Equal("0/4", Text("tournament_Parent/1/1"));
    }

    [Fact]
    public void TournamentJoin_ConfirmShowsTheBet_ThenJoins()
    {
        // The confirm popup shows row 1's bet of 200 in gbet. Joining takes it from 1000, leaving
        // 800.
        Do("click TournamentGameButton", "click tournament_Parent/1/5");
        Assert.Equal("200", Text("gbet"));
        Do("click JoinedTournamentGame");
        Assert.False(Shown("tournament_Parent/1/5"));
        Assert.True(Shown("tournament_Parent/1/6/0"));
        Assert.Equal(800, PlayerPrefs.GetInt("chips"));
    }

    [Fact]
    public void TournamentUnjoin_RowBackAndChipsReturned()
    {
        // In a tournament row's joined controls (child 6), child 0 unjoins and child 1 enters.
        Do("click TournamentGameButton", "click tournament_Parent/1/5", "click JoinedTournamentGame", "click tournament_Parent/1/6/0");
        Assert.True(Shown("tournament_Parent/1/5"));
        Assert.Equal(1000, PlayerPrefs.GetInt("chips"));
    }

    [Fact]
    public void TournamentEnter_OneTicket()
    {
        // Entering a tournament sets the game type and stores one ticket in cash_ticket, so the
        // game shows a single panel.
        Do("click TournamentGameButton", "click tournament_Parent/0/5", "click JoinedTournamentGame", "click TournamentGameButton");
        Do("click tournament_Parent/0/6/1", "wait 2");
        Assert.Equal("BrilliantBingoScene", Engine.ActiveScene);
        Assert.Equal("tournament", PlayerPrefs.GetString("GAME_TYPE"));
        Assert.Equal(1, PlayerPrefs.GetInt("cash_ticket"));
        Assert.True(Shown("ticket_panel1"));
    }
}
