/*
 * Clicking reactivates the game controller, then resets it through Init for a new round.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class StartButton : MonoBehaviour
{
    public GameController _game;
    void OnMouseDown()
    {
        _game.gameObject.SetActive(true);
        _game.Init();
    }
}
