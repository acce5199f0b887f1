using UnityEngine;

/// <summary>
/// Shows the points sprite of a kill ("l1" or "l3") for a second at the enemy's place on screen.
/// </summary>
public class ScoreLabel : MonoBehaviour {
    public static ScoreLabel theScoreLabel;
    private bool isShow;
    private float showTime;

    void Awake () {
        theScoreLabel = this;
    }

    void Start () {
        GetComponent<UISprite>().enabled = false;
    }

    /// <summary>
    /// Placed on the 800x480 virtual screen as Level places the enemy life bar.
    /// </summary>
    public void Show(Vector3 point, string name)
    {
        Vector3 labelPosNGUI = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().WorldToScreenPoint(point);
        labelPosNGUI.x = -400 + labelPosNGUI.x * 800f / Screen.width;
        labelPosNGUI.y = -240 + labelPosNGUI.y * 480f / Screen.height;
        transform.localPosition = labelPosNGUI;

        GetComponent<UISprite>().spriteName = name;
        GetComponent<UISprite>().enabled = true;
        isShow = true;
        showTime = Time.time;
    }

    void Update () {
        if (isShow && Time.time - showTime > 1)
        {
            isShow = false;
            GetComponent<UISprite>().enabled = false;
        }
    }
}
