/*
 * Logs the object's name and asks GameBoard to show the game-over screen.
 */
using UnityEngine;

public class PlayerDie : MonoBehaviour
{

    void Gameover()
    {
        Debug.LogError(gameObject.name);
        GameBoard.Instance.ShowGameover();
    }

}
