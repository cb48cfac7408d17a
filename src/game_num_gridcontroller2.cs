using UnityEngine;
using UnityEngine.UI;

public class game_num_gridcontroller2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Recomputed each frame. At 1920×1080, cells are about 104×127.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 18.4f, Screen.height / 8.5f);

    }
}
