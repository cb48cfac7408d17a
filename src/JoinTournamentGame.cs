/*
 * Handles a tournament row's join, leave and enter buttons. Unlike the cash row, it reads labels
 * from its own children rather than its parent's. Joining opens the confirmation panel and sends
 * the bet. Entering stores the game in PlayerPrefs and loads the bingo scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JoinTournamentGame : MonoBehaviour
{
    public string g_id;

    // Update is called once per frame
    void Update()
    {
        NetworkUtility.Instance.ProcessSfsRequest();
    }
    public void JoinGame()
    {
        // Child 2 holds the bet and child 0 the p_id, and children 5 and 6 are passed on to
        // NetworkUtility. int.Parse throws on a non-numeric bet.
        int gbet = int.Parse(transform.GetChild(2).gameObject.GetComponent<Text>().text);//bet
        string p_id = transform.GetChild(0).gameObject.GetComponent<Text>().text;//txt6 ::::p_id
        tournament.Instance.panelTournamentConfirmation.SetActive(true);
        // The bet is shown on the confirmation panel before the join data is sent.
        tournament.Instance.gbet.text = "" + gbet;
        NetworkUtility.Instance.PassJoinTournamentGameData(gbet, p_id, transform.GetChild(5).gameObject, transform.GetChild(6).gameObject);
    }
    public void UnJoinGame()
    {
        string p_id = transform.GetChild(0).gameObject.GetComponent<Text>().text;//txt6 ::::p_id 
        NetworkUtility.Instance.UnJoinTournamentGame(p_id, transform.GetChild(5).gameObject, transform.GetChild(6).gameObject);
    }
    public void Enter()
    {
        // Does nothing until g_id is set. Game type, one ticket, p_id and g_id are written to
        // PlayerPrefs before LoadScene, so the game scene can read them.
        if (g_id != string.Empty)
        {
            PlayerPrefs.SetString("GAME_TYPE", "tournament");
            string p_id = transform.GetChild(0).gameObject.GetComponent<Text>().text;
            PlayerPrefs.SetInt("cash_ticket", 1);
            NetworkUtility.Instance.GamePlayTournamentStart(g_id, p_id, PlayerPrefs.GetString("user_id"));
            PlayerPrefs.SetString("p_id",p_id);
            PlayerPrefs.SetString("g_id", g_id);
            SceneManager.LoadScene("BrilliantBingoScene");
        }
    }
}
