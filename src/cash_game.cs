/*
 * Manages the cash-game lobby. It builds one row per game and one button per chip plan from lists
 * held by NetworkUtility, and it tracks the chosen ticket count. The count (1 to 3) is stored in
 * PlayerPrefs under cash_ticket: the ticket buttons set it, and Update reads it every frame to
 * show the ticket label and total cost from gbet, which JoinCashGame supplies. Practice mode loads
 * the bingo scene directly with one ticket.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class cash_game : MonoBehaviour
{
    public GameObject _ticket_page;
    public GameObject _cashjoin_page;
    public Text ticket_text;
    public Text ticketCost;
    public Text totalTicketCost;
    public GameObject cash_player;
    public GameObject ChipsPlan_Parent;
    public GameObject ChipsPlan_player;
    public GameObject cash_Parent;
    public static cash_game Instance;
    public GameObject TicketPanel;
    public int gbet; 
    // Start is called before the first frame update
    void Start()
    {
        // Instance is assigned in Start, so JoinCashGame and other callers must not use it
        // earlier.
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        ticketCost.text = gbet+" Chips";
        // Any stored value other than 1, 2 or 3 leaves both labels unchanged. For example, with
        // gbet 50 and two tickets, the total reads "100 Chips".
        if (PlayerPrefs.GetInt("cash_ticket")==1) {
            ticket_text.text = "1 Ticket";
            totalTicketCost.text = gbet + " Chips";
        }
        if (PlayerPrefs.GetInt("cash_ticket") == 2)
        {
            ticket_text.text = "2 Tickets";
            totalTicketCost.text = (2*gbet)+" Chips";
        }
        if (PlayerPrefs.GetInt("cash_ticket") == 3)
        {
            ticket_text.text = "3 Tickets";
            totalTicketCost.text = (3*gbet) + " Chips";
        }
    }
    public void _join()
    {
        _ticket_page.SetActive(true);
        _cashjoin_page.SetActive(false);
    }
    public void _ticket1()
    {
        PlayerPrefs.SetInt("cash_ticket", 1);
    }
    public void _ticket2()
    {
        PlayerPrefs.SetInt("cash_ticket", 2);
    }
    public void _ticket3()
    {
        PlayerPrefs.SetInt("cash_ticket", 3);
    }
    public void _pratice()
    {
        // Practice also resets the ticket count to 1 before the scene loads.
        PlayerPrefs.SetInt("cash_ticket", 1);
        PlayerPrefs.SetString("GAME_TYPE","practice");
        SceneManager.LoadScene("BrilliantBingoScene");
    }
    public void SetCashGameData()
    { 
        // Destroy takes effect at the end of the frame, so the old rows stay children until then
        // and the loop can enumerate them safely while destroying them.
        if (cash_Parent.transform.childCount > 0)
        {
            foreach (Transform child in cash_Parent.transform)
            {
                Destroy(child.gameObject);
            }
        }
        foreach (CashGameModel item in NetworkUtility.Instance.cashGameDataAl)
        {
            GameObject cash = Instantiate(cash_player);
            var cg = cash.GetComponent<CashGameRow>();
            cash.transform.SetParent(cash_Parent.transform, false);
            cg.bet.text = "" + item.gbet;
            cg.players.text = item.cgtot_users + "/" + item.cgmplayer;
            cg.round.text = "" + item.cground;
            cg.pId.text = "" + item.p_id;
            cg.unjoin.text = ""+item.ujs;
            // ujs shows the joined and cancel controls. The ugs check runs after it, so when both
            // flags are 1 the row ends up showing only play.
            if (item.ujs == 1)//activate continue or unjoin
            {
                cg.join.SetActive(false);
                cg.cancel.transform.parent.gameObject.SetActive(true);
                cg.joined.SetActive(true);
                cg.cancel.SetActive(true);
                cg.play.SetActive(false);
            }
            if (item.ugs == 1)//activate play
            {
                cg.join.SetActive(false);
                cg.joined.SetActive(false);
                cg.cancel.SetActive(false);
                cg.cancel.transform.parent.gameObject.SetActive(false);
                cg.play.SetActive(true);
            }
            cg.join.GetComponent<JoinCashGame>().g_id = item.gid;
            // ticket_no keeps its previous value, 0 on a new row, when ticketno is null or empty.
            // int.Parse throws on a non-numeric value.
            if (!string.IsNullOrEmpty(item.ticketno)) {
                cg.join.GetComponent<JoinCashGame>().ticket_no = int.Parse(item.ticketno);
            }
        }
    }
    public void SetChipsPlanData()
    {
        if (ChipsPlan_Parent.transform.childCount > 0)
        {
            foreach (Transform child in ChipsPlan_Parent.transform)
            {
                Destroy(child.gameObject);
            }
        }
        // Purchasing is initialized before any plan button exists to be clicked.
        IAPManager.Instance.InitializePurchasing();
        for (int i = 0; i < NetworkUtility.Instance.chipPlanDataAl.Count; i++)
        {
            // chipPlanData is declared inside the loop, so each button's lambda captures its own
            // plan, not the last one.
            ChipPlanModel chipPlanData = (ChipPlanModel)NetworkUtility.Instance.chipPlanDataAl[i];
            GameObject planRow = Instantiate(ChipsPlan_player);
            planRow.transform.SetParent(ChipsPlan_Parent.transform, false);
            planRow.transform.GetChild(0).gameObject.GetComponent<Text>().text = "" + chipPlanData.p_id;//ID
            planRow.transform.GetChild(1).gameObject.GetComponent<Text>().text = "" + chipPlanData.chips;
            planRow.transform.GetChild(2).gameObject.GetComponent<Text>().text = "" + chipPlanData.price;
            planRow.gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Hides the panel three levels above the row parent before the purchase starts.
                ChipsPlan_Parent.transform.parent.parent.parent.gameObject.SetActive(false);
                IAPManager.Instance.BuyProductID(chipPlanData.p_id);
            });
        }
    }
    public void JoinedCashGame()
    {
        // The loader is shown before the join request, and nothing in this script hides it.
        MenuScript.Instance.LoaderPopup.SetActive(true);
        NetworkUtility.Instance.JoinCashGame();
    }
}
