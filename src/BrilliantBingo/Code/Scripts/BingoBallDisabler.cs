/*
 * Hides the GameObject it is attached to whenever DisableBingoBall is called.
 */
using UnityEngine;

namespace BrilliantBingo.Code.Scripts
{
    public class BingoBallDisabler : MonoBehaviour
    {
        public void DisableBingoBall()
        {
            gameObject.SetActive(false);
        }
    }
}
