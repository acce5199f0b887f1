using UnityEngine;

/// <summary>
/// Shows the headshot icon for a second.
/// </summary>
public class headShoot : MonoBehaviour {
    private bool isShow;
    private float showTime;

    public void OneShow()
    {
        // Calls while the icon shows are ignored, so it does not stretch.
        if (isShow)
        {
            return;
        }
        isShow = true;
        showTime = Time.time;
        GetComponent<UISprite>().enabled = true;
    }

    void Start () {
        GetComponent<UISprite>().enabled = false;
    }

    void Update () {
        if (isShow && Time.time - showTime > 1)
        {
            isShow = false;
            GetComponent<UISprite>().enabled = false;
        }
    }
}
