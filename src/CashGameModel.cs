/// <summary>
/// One cash game plan (or tournament) of the lobby, as the server lists it for this player. ujs is 1
/// when the player has joined its next game, ugs is 1 when the player's game gid is open for play with
/// ticketno tickets.
/// </summary>
public class CashGameModel
{
    public string p_id;
    public int gbet, cgtot_users, cgmplayer, cground, ujs, ugs;
    public string gid, ticketno;
}
