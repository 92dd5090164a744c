/*
 * Opens a fixed external web page when OnClicked is called.
 */
using UnityEngine;

namespace TalroDor.BallX
{
    public class OpenMoreGames : MonoBehaviour
    {
        public void OnClicked()
        {
            Application.OpenURL("http://moregames.example/");
        }
    }
}
