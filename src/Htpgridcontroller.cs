using UnityEngine;
using UnityEngine.UI;

public class Htpgridcontroller : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // A divisor below one makes cells taller than the screen: 1080 gives 6750.
        gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / 1.33f, Screen.height / 0.16f);

    }
}
