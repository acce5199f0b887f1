// Stand-in for the ad service's MyAdManger, which is not rebuilt: it keeps the game's requests and shows nothing.
using UnityEngine;

public class MyAdManger : MonoBehaviour
{
    public bool isShow;
    public bool isBannerShow;

    public void ShowBanner(bool show)
    {
        isBannerShow = show;
    }
}
