/*
 * Shows the muzzle-flash mesh for about 0.1 seconds per OneShow call. A call made while the flash
 * is already showing does not extend it.
 */
using UnityEngine;

public class EnemyGunEffect : MonoBehaviour {
    private float theTime;
    private bool isShow;
    private float oneShowTime = 0.1f;
    public void OneShow()
    {
        if (isShow)
        {
            return;
        }
        isShow = true;
        gameObject.GetComponent<MeshRenderer>().enabled = true;
    }
	// Use this for initialization
	void Start () {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (isShow)
        {
            theTime += Time.deltaTime;
            if (theTime > oneShowTime)
            {
                isShow = false;
                theTime = 0;
                gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
        }
      }
}
