/*
 * Saves the selected cash game, player and ticket to PlayerPrefs, tells the server play is
 * starting, then loads the bingo scene.
 */
using UnityEngine;

public class GameEnter : MonoBehaviour {
    public JoinCashGame joinCashGame;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //Clicking the enter button
    public void Enter()
    {
        // With no game chosen, the click does nothing.
        if (joinCashGame.g_id != string.Empty)
        {
            PlayerPrefs.SetString("GAME_TYPE", "cashgame");

            // The player id is the text of this object's fourth child, which must carry a Text
            // component.
            PlayerPrefs.SetString("p_id", this.transform.GetChild(3).gameObject.GetComponent<UnityEngine.UI.Text>().text);

            PlayerPrefs.SetString("g_id", joinCashGame.g_id);

            PlayerPrefs.SetInt("cash_ticket", joinCashGame.ticket_no);

            NetworkUtility.Instance.GamePlayStart(joinCashGame.g_id, this.transform.GetChild(3).gameObject.GetComponent<UnityEngine.UI.Text>().text, PlayerPrefs.GetString("user_id"));

            UnityEngine.SceneManagement.SceneManager.LoadScene("BrilliantBingoScene");
        }

    }
}
