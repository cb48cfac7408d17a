using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lobby list of tournaments, in the manner of cash_game. Start publishes this object as Instance, so
/// the rows can reach it only after Start has run.
/// </summary>
public class tournament : MonoBehaviour
{
    public GameObject panelTournamentConfirmation;
    public Text gbet;
    public GameObject tournament_player;
    public GameObject tournament_Parent;
    public static tournament Instance;

    void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Row child order: 0 p_id, 1 players, 2 bet, 3 round, 4 unjoin, 5 join, and 6 a group holding unjoin
    /// (joined) and enter (open for play).
    /// </summary>
    public void SetTournamentData()
    {
        foreach (Transform child in tournament_Parent.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (CashGameModel item in NetworkUtility.Instance.tournamentDataAl)
        {
            GameObject row = Instantiate(tournament_player);
            row.transform.SetParent(tournament_Parent.transform, false);
            row.transform.GetChild(0).GetComponent<Text>().text = "" + item.p_id;
            row.transform.GetChild(1).GetComponent<Text>().text = item.cgtot_users + "/" + item.cgmplayer;
            row.transform.GetChild(2).GetComponent<Text>().text = "" + item.gbet;
            row.transform.GetChild(3).GetComponent<Text>().text = "" + item.cground;
            row.transform.GetChild(4).GetComponent<Text>().text = "" + item.ujs;
            Transform joined = row.transform.GetChild(6);
            row.transform.GetChild(5).gameObject.SetActive(item.ujs != 1 && item.ugs != 1);
            joined.gameObject.SetActive(item.ujs == 1 || item.ugs == 1);
            joined.GetChild(0).gameObject.SetActive(item.ugs != 1);
            joined.GetChild(1).gameObject.SetActive(item.ugs == 1);
            row.GetComponent<JoinTournamentGame>().g_id = item.gid;
        }
    }

    public void JoinedTournamentGame()
    {
        MenuScript.Instance.LoaderPopup.SetActive(true);
        NetworkUtility.Instance.JoinTournamentGame();
    }
}
