/*
 * Shows a consent panel until the player agrees: the PlayerPrefs key tongyi set to 1 hides it at
 * start, agreeing sets it, and declining quits the app.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TiaoKuan : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("tongyi") == 1)
        {
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Opens the first policy page in the system browser.
    /// </summary>
    public void OpenYinSi()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/privacy_app.html");
    }
    public void OpenYongHu()
    {
        Application.OpenURL("http://203.0.113.10:8001/privacy/user_agreement_app.html");

    }

    public void TongYi()
    {
        this.gameObject.SetActive(false);
        // Stored so the panel stays hidden on every later launch.
        PlayerPrefs.SetInt("tongyi", 1);
    }

    public void BuTongYi()
    {
        Application.Quit();

    }
}
