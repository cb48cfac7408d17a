/*
 * Gives a cash-game row its join and leave buttons. It reads the bet and p_id from labels among
 * its parent's children and hands them, with two other sibling objects, to NetworkUtility.
 * cash_game.SetCashGameData fills g_id and ticket_no when it builds the row.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JoinCashGame : MonoBehaviour
{

    public int gbet;
    public string p_id;
    public string g_id;
    public int ticket_no;

    // Update is called once per frame
    void Update()
    {
        // Each active row calls this every frame, so with several rows it runs several times per
        // frame.
        NetworkUtility.Instance.ProcessSfsRequest();
    }
    public void JoinGame()//txt6 ::::p_id  || ::: txt0===g_id
    {
        // Sibling order is fixed: child 0 holds the bet and child 3 the p_id. int.Parse throws if
        // the bet label is empty or not numeric.
        gbet = int.Parse(gameObject.transform.parent.GetChild(0).gameObject.GetComponent<Text>().text);//bet
        cash_game.Instance.gbet = gbet;
        p_id = gameObject.transform.parent.GetChild(3).gameObject.GetComponent<Text>().text;//txt6 ::::p_id 
        // The bet is copied to cash_game before the ticket panel opens, so its Update shows ticket
        // costs for this row's bet.
        cash_game.Instance.TicketPanel.SetActive(true);
        NetworkUtility.Instance.PassJoinGameData(gbet, p_id, gameObject.transform.parent.GetChild(6).gameObject, gameObject.transform.parent.GetChild(7).gameObject);
    }
    public void UnJoinGame()
    {
        p_id = gameObject.transform.parent.GetChild(3).gameObject.GetComponent<Text>().text;//txt6 ::::p_id 
        NetworkUtility.Instance.UnJoinCashGame(p_id, gameObject.transform.parent.GetChild(6).gameObject, gameObject.transform.parent.GetChild(7).gameObject);
    }
}
