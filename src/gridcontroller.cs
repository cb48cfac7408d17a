using UnityEngine;
using UnityEngine.UI;

public class gridcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Recomputed each frame. At 1920×1080, cells are about 69×45.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 28f, Screen.height / 23.8f);

    }
}
