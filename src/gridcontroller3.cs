using UnityEngine;
using UnityEngine.UI;

public class gridcontroller3 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Recomputed each frame. At 1920×1080, cells are about 274×309.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 7f, Screen.height / 3.5f);

    }
}
