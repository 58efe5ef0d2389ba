/*
 * A single pop-up message that hides itself on Awake and restarts its WarningAni animation from
 * the start each time Show sets new text.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningScript : MonoBehaviour
{
    public static WarningScript Instance;
    public Text View;
    private void Awake()
    {
        // Instance is assigned before the object deactivates, so callers can still reach it while
        // hidden.
        Instance = this;
        gameObject.SetActive(false);
    }
    public void Show(string content)
    {
        GetComponent<Animator>().Play("WarningAni", -1, 0f);
        View.text = content;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
