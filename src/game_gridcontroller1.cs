using UnityEngine;
using UnityEngine.UI;

public class game_gridcontroller1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Recomputed each frame. At 1920×1080, cells are about 1247×900.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 1.54f, Screen.height / 1.2f);

    }
}
