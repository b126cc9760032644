/*
 * Clicking this object or holding Escape lights every game sprite, deactivates the game
 * controller, then asks the application to quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitButton : MonoBehaviour
{
    public GameController _game;
 
    void OnMouseDown()
    {
        QuitGame();
    }
    void Update()
    {
        if (Input.GetKey("escape"))
        {
            QuitGame();
        }
    }
    void QuitGame() {
        _game.ShowAll();
        _game.gameObject.SetActive(false);
        Application.Quit();
    }
}
