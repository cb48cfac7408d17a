using UnityEngine;
using UnityEngine.UI;

public class clientgridcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Runs every frame, so cell sizes follow resolution changes. At 1920×1080, cells are about
        // 237×214.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 8.1f, Screen.height / 5.05f);

    }
}
