// Stand-in for the NGUI widgets that the game uses; NGUI is a UI kit that no registry serves. They keep their
// values and draw nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
}
