using UnityEngine;
using UnityEngine.UI;

public class gridcontroller1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Full screen width. At a height of 1080, each cell is 108 tall.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 1f, Screen.height / 10f);

    }
}
