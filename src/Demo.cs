/*
 * Keeps an inspector-set URL field; its OnGUI callback draws nothing.
 */
using UnityEngine;
 
public class Demo : MonoBehaviour {
    [SerializeField]
    private string URL;

    void OnGUI() {
    }
}
