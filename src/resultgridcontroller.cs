using UnityEngine;
using UnityEngine.UI;

public class resultgridcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Recomputed each frame. At 1920×1080, cells are about 914×225.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 2.1f, Screen.height / 4.8f);

    }
}
