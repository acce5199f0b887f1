/*
 * On the first click only, broadcasts "FightStart" to every "AEnemy" object and its children, then
 * sets MyDefine.isFightStart.
 */
using UnityEngine;

public class FirstFire : MonoBehaviour {
    private bool isFirstFire = true;
	// Use this for initialization
	void Start () {
	}
    void OnClick()
    {
        
        if (isFirstFire)
        {
            
            isFirstFire = false;
            GameObject[] AEnemys = GameObject.FindGameObjectsWithTag("AEnemy");
          
            for (int i = 0; i < AEnemys.Length; i++)
            {
                AEnemys[i].BroadcastMessage("FightStart", SendMessageOptions.DontRequireReceiver);
            }
            
          
            MyDefine.isFightStart = true; 

        }
    }
}
