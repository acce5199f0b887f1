/*
 * Runs one level of the shooter. On start it reads the chosen level and map from MyDefine, then
 * sets up the countdown, the UI and the spawn points. Each Update then plays background attack
 * sounds, spawns friends and timed enemy waves, counts down and moves the enemy health bar. The
 * public dieAEnemy and AddScore adjust the per-type counters and the score. Once spawning has
 * ended and the total count is zero or less, PassLevel marks the level won, and the next Update
 * shows the win panel, saves best scores to PlayerPrefs and tallies leftover seconds into the
 * score. Losing goes through GameOver, whose isGameOver flag makes Update stop early; the static
 * theLevel is only set in Awake.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	/// <summary>
	/// Whole seconds shown on the time label; decremented each time the float countdown drops below
	/// it, and after a win counted down again to turn leftover seconds into score. Start overrides
	/// it to 60 for maps 1 and 2.
	/// </summary>
	private int labelTime = 100;// 倒计时时间
	/// <summary>
	/// Precise remaining time, reduced by Time.deltaTime in Update for maps 1 and 2; GameOver also
	/// reads it to title the fail panel "Time Up" when it reached 0.
	/// </summary>
	private float theTimeLeft = 100f;
	/// <summary>
	/// Points per leftover second, used both in the saved win score and in each tally tick after a
	/// win.
	/// </summary>
	private int scorePerSecond = 10;
	private float secondToScoreTime = 0.04f;    // 通关后剩余时间折算分数的间隔

	private Vector3 labelPosNGUI = Vector3.zero;
	private Vector3 pos = Vector3.zero;

	/// <summary>
	/// Set in Start; every wave and friend timing compares Time.time - beginTime with fixed
	/// seconds.
	/// </summary>
	float beginTime;    // 敌人生成计算计时用的当初时间
	
	// 敌人第一波生成是否完成的布尔量
	bool isWave1;
	/// <summary>
	/// Within each wave the tank, ship and plane flags mark that step as handled, whether or not
	/// the level was high enough for the unit to actually spawn; the wave flag is set once all
	/// three are.
	/// </summary>
	bool isTank1;
	bool isShip1;
	bool isPlane1;
	
	// 敌人第二波生成是否完成的布尔量
	bool isWave2;
	bool isTank2;
	bool isShip2;
	bool isPlane2;
	
	// 敌人第三波生成是否完成的布尔量
	bool isWave3;
	bool isTank3;
	bool isShip3;
	bool isPlane3;
	
	// 敌人第四波生成是否完成的布尔量
	bool isWave4;
	bool isTank4;
	bool isShip4;
	bool isPlane4;
	
	// 敌人第五波生成是否完成的布尔量
	bool isWave5;
	bool isTank5;
	bool isShip5;
	bool isPlane5;
	
	// 敌人第六波生成是否完成的布尔量
	bool isWave6;
	bool isTank6;
	bool isShip6;
	bool isPlane6;
	
	// 敌人第七波生成是否完成的布尔量
	bool isWave7;
	bool isTank7;
	bool isShip7;
	bool isPlane7;
	
	// 敌人第八波生成是否完成的布尔量
	bool isWave8;
	bool isTank8;
	bool isShip8;
	bool isPlane8;
	
	// 敌人第九波生成是否完成的布尔量
	bool isWave9;
	bool isTank9;
	bool isShip9;
	bool isPlane9;
	
	// 敌人第十波生成是否完成的布尔量
	bool isWave10;
	bool isTank10;
	bool isShip10;
	bool isPlane10;
	
	bool isShipOk;          // 是否可以生成船
	bool isTankOk;          // 是否可以生成坦克
	bool isPlaneOk;         // 是否可以生成飞机


	public UILabel theTimeLabel;
	bool timeUp;

	public UILabel levelLabel;
	public GameObject failPanel;

	/// <summary>
	/// Static, and only assigned in Start by finding the object named "Score".
	/// </summary>
	public static UILabel theScoreLabel;    // 当前的分数的标签

	bool saveTheLevelScore;     // 是否保存过本关分数

	public UISlider theSlider;      // 血条

	public UISlider enemyLifeBar;   // 敌人的当前血条状况显示
	Camera theCamera;

	private float screenWidthR;     // 物理像素转换为 虚拟 像素的比例
	private float screenHeightR;

	private bool isShow;        // 是否展示敌人的血条
	private float showOldTime;      // 显示血条的时间
	private float newLife;                  // 敌人的血量

	Transform theEnemyTransform;       // 当前敌人的Transfrom组件

	// 静态的Level类型的变量，用来保存当前的Level类型的实例
	public static Level theLevel;

	public bool isLevelUp;          // 是否闯关成功
	private float timeCounter;
	/// <summary>
	/// Static, so it is reset to 0 in Awake for each level.
	/// </summary>
	public static int scoreInThisLevel = 0;        // 当前这一关的分数

	private int nowLevel;
	private int mapID;

	public GameObject player;       // 主角的引用


	public int headShootNum;        // 爆头数量
	public int usalKillNum;     // 普通杀敌数量
	public int tankKillNum;     // 坦克杀敌数量
	public int planeKillNum;    // 飞机杀敌数量

	public int secondsLeft;         // 剩余时间

	/// <summary>
	/// Raised by the soldier, tank and plane spawners and lowered by dieAEnemy; together with
	/// noEnemyNow it decides when the level is passed.
	/// </summary>
	public int enemyNumTotalNow;        // 场上敌人总数量
	public int enemyNumPersonNow;       // 场上士兵数量
	public int enemyNumTankNow;         // 场上坦克数量
	public int enemyNumPlaneNow;        // 场上飞机数量


	/// <summary>
	/// Set by GenerateEnemy once the level's last wave is done; from then on a total of zero or
	/// less passes the level.
	/// </summary>
	bool noEnemyNow;        // 是否已不再生成敌人

	/// <summary>
	/// Set by GameOver; Update returns early while it is true.
	/// </summary>
	private bool isGameOver;

	public GameObject winPanel;     // 通关的界面

	public GameObject headShootSprite;  // 爆头的图标

	public AudioClip failSound;
	public AudioClip winSound;
	public AudioClip[] theRandomSound;  // 作为背景音的攻击音效
	public AudioClip headHitSound;      // 爆头音效

	/// <summary>
	/// Seconds since the last background attack sound.
	/// </summary>
	float playRandomSoundTime;

	public GameObject guide;            // 引导界面的引用



	void Awake()
	{
		// Level and map are read once here and used for all spawn rules and score keys.
		nowLevel = MyDefine.nowLevel;
		mapID = MyDefine.mapID;

		// 将单例模式的静态Level类型变量赋值
		theLevel = this;

		// 初始化在当前关卡获得的分数为0
		scoreInThisLevel = 0;

		// 初始化当前的游戏暂停状态否
		MyDefine.isStoped = false;

		// 设置游戏的时间节奏为正常速度
		Time.timeScale = 1;

		// 得到主角
		player = GameObject.FindGameObjectWithTag("Player");
		playerTransfrom = player.transform;

		// 当进入关卡时，关闭关于菜单界面的背景音乐
		if(GameObject.FindGameObjectWithTag("Music") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("Music"));
			MyDefine.sceneMusicOn = false;
		}


		// 判断是否应该显示新手引导界面
		// 如果是第一关并且没有显示过，显示引导界面
		if(nowLevel == 1 && PlayerPrefs.GetInt("showGuide", 1) == 1)
		{
			// 设置引导界面的显示为没有完成，这是为了让总的关卡逻辑先暂停
			guideOk = false;
			// The showGuide key defaults to 1, so level 1 shows the guide until that key changes;
			// with guideOk false, Update stops before friends, enemies and the countdown.
			GameObject theGuide = (GameObject)Instantiate(guide);
			// Parenting under "Panel" and then resetting local position and scale places the guide
			// at the centre of the UI.
			theGuide.transform.parent = GameObject.Find("Panel").transform;

			// 设置位置为原点
			theGuide.transform.localPosition = new Vector3(0,0,0);
			// 修正大小
			theGuide.transform.localScale = new Vector3(1, 1, 1);
		}
	}


	int wave;
	public GameObject buyPanel;
	// 当前可以买的加生命的数量
	public int addLifeNum;

	Transform playerTransfrom;

	public UILabel addLifeNumLabel;

	public GameObject tank;
	public Transform[] tankBornPosition;            // 坦克生成的四个点

	public GameObject plane;
	public Transform[] planeBornPosition;            // 飞机生成的四个点

	public GameObject ship;
	public Transform[] shipBornPos;                   // 船生成的六个点

	public GameObject[] enemyPerson;

	// 外部只读的变量，表示当前玩家的生命
	public int lifeLeft = 100;

	/// <summary>
	/// 生成一架飞机
	/// </summary>
	/// <param name='isOld'>
	/// 该飞机是否是被击中后的飞机。
	/// </param>
	/// <param name='life'>
	/// 当前飞机的生命。
	/// </param>
	public void GenerateAPlane(bool isOld = false, int life = 100)
	{
		// No planes are spawned once the level is won.
		if(isLevelUp)   return;

		// The spawn index n is passed to SetPlane together with its spawn point.
		int n = Random.Range(0, planeBornPosition.Length);
		Transform bornPos = planeBornPosition[n].transform;
		GameObject aPlane = (GameObject)Instantiate(plane, bornPos.position, Quaternion.identity);

		aPlane.GetComponent<PlaneMy>().SetPlane(n, bornPos, life, isOld);

		// 飞机数量加1，敌人总数加1

		enemyNumPlaneNow++;
		enemyNumTotalNow++;
	}

	
	private void GenerateATank()
	{
		Instantiate(tank, tankBornPosition[Random.Range(0, tankBornPosition.Length)].position, Quaternion.identity);

		// 坦克数量加1，敌人总数加1
		enemyNumTankNow++;
		enemyNumTotalNow++;
	}

	/// <summary>
	/// Unlike the other spawners it changes none of the enemy counters.
	/// </summary>
	private void GenerateAShip()
	{
		Instantiate(ship, shipBornPos[Random.Range(0, shipBornPos.Length)].position, Quaternion.identity);
	}

	/// <summary>
	/// A random soldier prefab at a random ship spawn point; theLevel is this same instance after
	/// Awake.
	/// </summary>
	private void GeneratePerson1()
	{
		Instantiate(enemyPerson[Random.Range(0, enemyPerson.Length)], 
		            shipBornPos[Random.Range(0, shipBornPos.Length)].position, 
		            Quaternion.identity);

		// 士兵数量加1，敌人总数量加1
		theLevel.enemyNumPersonNow++;
		theLevel.enemyNumTotalNow++;
	}


	void Start ()
	{
		// 关闭游戏主页场景中的Banner广告
		GameObject[] gameObjects=GameObject.FindGameObjectsWithTag("Ad");
		for(int i = 0;i < gameObjects.Length;i++){
			gameObjects[i].GetComponent<MyAdManger>().ShowBanner(false);
		}
		

		// Checks four fixed character positions of MyDefine.cake2; if any differs, cakeNotOk is
		// set and the app quits, and Update returns at once from then on. Index 33 is read, so the
		// string needs at least 34 characters.
		char[] abc =MyDefine.cake2.ToCharArray();
		if(!(abc[14] == '7' &&
		     abc[19] == '6' &&
		     abc[33] == '7' &&
		     abc[21] == '2'))
		{
			cakeNotOk = true;
			
			Application.Quit();
			return;
		}

		// 设置背景音乐的声音大小
		audio.volume = MyDefine.volumn;

		// 为主角设置声音大小
		GameObject.FindGameObjectWithTag("Player").BroadcastMessage("SetVolum", MyDefine.volumn, SendMessageOptions.DontRequireReceiver);

		// 设置开始时间
		beginTime = Time.time;

		// Shows the default 100 and leaves labelTime at 99; for maps 1 and 2 both values are reset
		// to 60 below, and the first countdown step rewrites the label.
		theTimeLabel.text = "" + labelTime;

		// 将倒计时时间减1（刚才已经使用了，所有减1）
		labelTime--;

		// 设置当前关卡的显示
		levelLabel.text = "L" + nowLevel;

		theCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();

		// 虚拟分辨率和物理像素的转换关系
		screenWidthR = 800f / Screen.width;
		// Maps physical pixels to an 800 by 480 virtual UI; used when placing the enemy health
		// bar.
		screenHeightR = 480f / Screen.height;

		// 在关卡开始的时候隐藏敌人血条的前景
		enemyLifeBar.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = false;

		// 在得到Level对象的时候找到分数显示的标签
		theScoreLabel = GameObject.Find("Score").GetComponent<UILabel>();

		if(mapID == 1)
		{
			labelTime = 60;
			theTimeLeft = 60;
		}
		else if(mapID == 2)
		{
			labelTime = 60;
			theTimeLeft = 60;
		}

		// 在关卡开始的时候让游戏进入正常的逻辑
		MyDefine.isBack = true;

		// Stored supply count, changed later through AddLifeNum.
		addLifeNum = PlayerPrefs.GetInt("Medicalnum", 0);


		// 在关卡开始的时候关闭所有的战斗逻辑
		MyDefine.isMapBlocksShowed = false;
		MyDefine.isFightStart = false;


		// 再次隐藏敌人血条的前景
		enemyLifeBar.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = false;
	
		// Needs an object tagged friendbornpos with children named left and right.
		leftFriendBornPos = GameObject.FindGameObjectWithTag("friendbornpos").transform.FindChild("left").position;
		rightFriendBornPos = GameObject.FindGameObjectWithTag("friendbornpos").transform.FindChild("right").position;

	}

	public bool guideOk = true;         // 引导界面是否已经完成显示
	bool noFriendNow;       // 当前场上是否没有友军


	void Update ()
	{
		// Set in Start when the cake2 check fails; nothing in Update runs after that.
		if(cakeNotOk)
		{
			return;
		}

		// Hides the banners once more, on the first Update only.
		if(!closeBanner)
		{
			closeBanner = true;
			// 关闭游戏主页场景中的Banner广告
			GameObject[] gameObjects=GameObject.FindGameObjectsWithTag("Ad");
			for(int i = 0;i < gameObjects.Length;i++){
				gameObjects[i].GetComponent<MyAdManger>().ShowBanner(false);
			}
		}

		// After time is up or the game is over, everything below stops, including the enemy health
		// bar.
		if(timeUp || isGameOver) return;

		playRandomSoundTime += Time.deltaTime;
		if(playRandomSoundTime > 5)
		{
			audio.volume = MyDefine.volumn;
			// Random.Range with ints excludes the upper bound, so it picks index 0 to 3 and
			// theRandomSound needs at least four clips.
			audio.PlayOneShot(theRandomSound[Random.Range(0,4)]);
			playRandomSoundTime = 0;
		}


		// Hides the bar foreground again 0.05 s after start; this runs before the guide check, so
		// it also happens while the guide is shown.
		if(!lifeBarTimeOk)
		{
			lifeBarTime += Time.deltaTime;
			if(lifeBarTime >= 0.05f)
			{
				lifeBarTimeOk = true;
				enemyLifeBar.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = false;
			}
		}


		// 如果引导界面没有完成显示，剩余的逻辑就不执行
		if(guideOk == false) return;


		// 生成友军
		if(!noFriendNow) GenerateFriend();
		
		// 生成敌人
		if(!noEnemyNow)
		{
			GenerateEnemy();
			// The field may already be clear when spawning ends, and then no death runs the pass check.
			if(noEnemyNow && enemyNumTotalNow <= 0) PassLevel();
		}

		// 如果闯关成功，界面上显示通关说明
		if(isLevelUp)
		{
			// 关掉虚拟摇杆
			theInput.up = false;
			theInput.down = false;
			theInput.got = false;

			// 如果数据没有保存就进行数据的保存
			if(!saveTheLevelScore)
			{
				// 闯关成功
				saveTheLevelScore = true;

				// 新的分数为本关获得的分数 + 10 * 剩余秒数 + 5 * 剩余生命量
				int newScore = scoreInThisLevel + labelTime * scorePerSecond + lifeLeft * 5;

				// Example: score 1200, labelTime 20 and lifeLeft 80 give newScore 1200 + 200 + 400
				// = 1800. secondsLeft keeps labelTime before the tally below counts it down.
				secondsLeft = labelTime;

				// Needs an object tagged Ad with a MyAdManger.
				GameObject.FindGameObjectWithTag("Ad").GetComponent<MyAdManger>().isShow = true;

				// 实例化界面
				GameObject theWinPanel = (GameObject)Instantiate(winPanel);
				
				// 设置其父类为用户界面，这样就可以看到当前的界面
				theWinPanel.transform.parent = GameObject.Find("Panel").transform;
				
				// 设置位置为原点
				theWinPanel.transform.localPosition = Vector3.zero;
				// 修正大小
				theWinPanel.transform.localScale = new Vector3(1, 1, 1);

				// 开始播放通关音效
				audio.volume = MyDefine.volumn;
				audio.PlayOneShot(winSound);

				if(mapID == 1)
				{
					// Only a better score is stored, and the total moves by the difference: old
					// 500, new 800 adds 300, so total1 stays the sum of per-level bests. AddScore
					// already saves the running score, so here the difference is often just the
					// bonus.
					int oldScore = PlayerPrefs.GetInt("score" + nowLevel, 0);
					if(oldScore < newScore)
					{
						PlayerPrefs.SetInt("score" + nowLevel, newScore);

						PlayerPrefs.SetInt("total1", PlayerPrefs.GetInt("total1", 0) + newScore - oldScore);
					}
				}
				else if(mapID == 2)
				{
					int oldScore = PlayerPrefs.GetInt("scoreMapTwo" + nowLevel, 0);
					if(oldScore < newScore)
					{
						PlayerPrefs.SetInt("scoreMapTwo" + nowLevel, newScore);

						PlayerPrefs.SetInt("total2", PlayerPrefs.GetInt("total2", 0) + newScore - oldScore);
					}
				}
			}

			// 分数显示逻辑
			if(labelTime >= 0)
			{
				// Every 0.04 s shows labelTime, decrements it and adds 10 to the displayed score;
				// it runs while labelTime is 0 or more, so starting at 20 it ticks 21 times and
				// adds 210.
				timeCounter += Time.deltaTime;
				
				if(timeCounter >= secondToScoreTime)
				{
					timeCounter = 0;
					theTimeLabel.text = "" + labelTime--;
					scoreInThisLevel += scorePerSecond;
					theScoreLabel.text = "" + scoreInThisLevel;
				}
			}
		}
		// 否则，倒计时逻辑执行
		else
		{
			// The countdown only runs on maps 1 and 2; other maps have no time limit here.
			if(mapID == 1 || mapID == 2)
			{
				theTimeLeft -= Time.deltaTime;

				// Example: labelTime 60; after the first frame theTimeLeft is 59.98, so the label
				// shows 60 and labelTime becomes 59; the label next changes once theTimeLeft falls
				// below 59.
				if(theTimeLeft < labelTime)
				{
					theTimeLabel.text = "" + labelTime--;
				}
				if(theTimeLeft <= 0)
				{
					timeUp = true;

					// Deals 1000 damage to the player; with timeUp set, Update returns early from
					// the next frame.
					GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>().ApplyDamage(1000);
				}
			}
		}


		if(isShow)
		{
			// Unity reports a destroyed object as null, so a killed enemy hides the bar at once.
			if(theEnemyTransform == null)
			{
				// 当血条消失
				isShow = false;
				enemyLifeBar.transform.FindChild("Background").GetComponent<UISprite>().enabled = false;
				enemyLifeBar.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = false;
			}
			else
			{
				// 积攒时间
				showOldTime += Time.deltaTime;
				
				// 得到敌人的位置
				pos = theEnemyTransform.position;
				
				// 得到物理像素相对于摄像机的坐标
				labelPosNGUI = theCamera.WorldToScreenPoint(pos);
				
				// 得到虚拟像素相对于摄像机的坐标
				labelPosNGUI.x = -400 + labelPosNGUI.x * screenWidthR;
				labelPosNGUI.y = -240 + labelPosNGUI.y * screenHeightR;
								
				enemyLifeBar.transform.localPosition = labelPosNGUI;
								
				// For the first 0.1 s the bar shows the old life set by SetEnemyLifeBar, then
				// newLife; after 0.5 s it is hidden.
				if(showOldTime > 0.1f)
				{
					enemyLifeBar.sliderValue = newLife;
				}
				if(showOldTime > 0.5f)
				{
					// 当血条消失
					isShow = false;
					enemyLifeBar.transform.FindChild("Background").GetComponent<UISprite>().enabled = false;
					enemyLifeBar.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = false;
				}
			}

		}
	}



	// leftLeft所在角色是否死亡
	private bool isLeftEmpty = true;

	// rightLeft所在角色是否死亡
	private bool isRightEmpty = true;



	/// <summary>
	/// Filled in Start from the friendbornpos children.
	/// </summary>
	Vector3 leftFriendBornPos;      // 左边队友的生成地点
	Vector3 rightFriendBornPos;	    // 右边队友的生成地点

	public GameObject friend;	    // 队友预设体的引用



	/// <summary>
	/// Marks the right slot as occupied so no further right friend spawns until DieRightFriend.
	/// </summary>
	private void ARightFriend()
	{
		Instantiate(friend, rightFriendBornPos, Quaternion.identity);
		isRightEmpty = false;
	}

	private void ALeftFriend()
	{
		Instantiate(friend, leftFriendBornPos, Quaternion.identity);
		isLeftEmpty = false;
	}

	/// <summary>
	/// Reopens the left slot so the next scheduled left friend may spawn.
	/// </summary>
	public void DieLeftFriend()
	{
		isLeftEmpty = true;
	}

	public void DieRightFriend()
	{
		isRightEmpty = true;
	}


	/// <summary>
	/// 生成队友逻辑
	/// </summary>
	bool isLeftFriend1;
	/// <summary>
	/// Five spawn steps per side; step k on a side needs step k - 1 done on both sides, a free slot
	/// on that side and enough elapsed time.
	/// </summary>
	bool isLeftFriend2;
	bool isLeftFriend3;
	bool isLeftFriend4;
	bool isLeftFriend5;
	bool isRightFriend1;
	bool isRightFriend2;
	bool isRightFriend3;
	bool isRightFriend4;
	bool isRightFriend5;
	/// <summary>
	/// Levels below 4 get no friends; levels 4 to 10 get one pair, 11 and 12 three pairs, 13 and
	/// above five pairs. Once noFriendNow is set, Update stops calling this.
	/// </summary>
	private void GenerateFriend()
	{
		if(nowLevel < 4)
		{
			noFriendNow = true;
			return;
		}

		if(!noFriendNow && !isRightFriend1
		   && isRightEmpty
		   && Time.time - beginTime > 15.0f)
		{
			isRightFriend1 = true;
			
			ARightFriend();
		}

		if(!noFriendNow && !isLeftFriend1 
		   && isLeftEmpty
		   && Time.time - beginTime > 20.0f)
		{
			isLeftFriend1 = true;
			
			ALeftFriend();
		}

		// Levels 4 to 10 stop after the first pair.
		if(isLeftFriend1 && isRightFriend1 && nowLevel < 11)
		{
			noFriendNow = true;
		}

		// 右方
		if(!noFriendNow && !isRightFriend2 
		   && isRightFriend1 && isLeftFriend1
		   && isRightEmpty
		   && Time.time - beginTime > 30.0f)
		{
			isRightFriend2 = true;
			
			ARightFriend();
		}
		
		// 左方
		if(!noFriendNow && !isLeftFriend2 
		   && isLeftFriend1 && isRightFriend1
		   && isLeftEmpty
		   && Time.time - beginTime > 35.0f)
		{
			isLeftFriend2 = true;
			
			ALeftFriend();
		}
		
		if(!noFriendNow && !isRightFriend3 && isRightFriend2 && isLeftFriend2 && isRightEmpty && Time.time - beginTime > 50.0f)
		{
			isRightFriend3 = true;
			
			ARightFriend();
		}
		
		if(!noFriendNow && !isLeftFriend3 && isLeftFriend2 && isRightFriend2 && isLeftEmpty && Time.time - beginTime > 55.0f)
		{
			isLeftFriend3 = true;
			
			ALeftFriend();
		}

		// Levels 11 and 12 stop after the third pair.
		if(isLeftFriend3 && isRightFriend3 && nowLevel < 13)
		{
			noFriendNow = true;
		}

		
		// Steps 4 reuse the 50 and 55 s thresholds, so they only wait for step 3 on both sides and
		// a free slot.
		if(!noFriendNow && !isRightFriend4 && isRightFriend3 && isLeftFriend3 && isRightEmpty && Time.time - beginTime > 50.0f)
		{
			isRightFriend4 = true;
			
			ARightFriend();
		}
		
		if(!noFriendNow && !isLeftFriend4 && isLeftFriend3 && isRightFriend3 && isLeftEmpty && Time.time - beginTime > 55.0f)
		{
			isLeftFriend4 = true;
			
			ALeftFriend();
		}

		
		// 快结束了 两方生成
		if(!noFriendNow && !isRightFriend5 && isRightFriend4 && isLeftFriend4 && isRightEmpty && Time.time - beginTime > 60.0f)
		{
			isRightFriend5 = true;
			
			ARightFriend();
		}
		
		if(!noFriendNow && !isLeftFriend5 && isLeftFriend4 && isRightFriend4 && isLeftEmpty && Time.time - beginTime > 60.0f)
		{
			isLeftFriend5 = true;
			
			ALeftFriend();
		}

		// After the fifth pair no more friends spawn.
		if(isLeftFriend5 && isRightFriend5)
		{
			noFriendNow = true;
		}
	}



	/// <summary>
	/// 生成敌人
	/// </summary>
	private void GenerateEnemy()
	{
		// Map 1 waves start at 0, 15, 25, 35 and 40 s; levels below 4, 16, 40, 43 and 46 stop
		// after waves 1 to 5 in turn. Other map IDs spawn nothing here and never set noEnemyNow.
		if(mapID == 1)
		{
			///*** 第一个波次的飞机、坦克和船 ***///
			
			if(!isWave1)
			{
				// 关卡开始时立即生成船
				if(!isShip1)
				{
					GenerateAShip();
					isShip1 = true;
				}
				
				if(!isTank1 && Time.time - beginTime > 5.0f)
				{
					GenerateATank();
					isTank1 = true;
				}
				if(!isPlane1 && Time.time - beginTime > 12.0f)
				{
					// The plane step completes at 12 s on every level, but a plane only spawns
					// from level 4.
					if(nowLevel > 3)
					{
						// 创建一架飞机
						GenerateAPlane();
					}

					
					isPlane1 = true;
				}
				
				if(isPlane1 && isTank1 && isShip1) isWave1 = true;
				
				// Levels 1 to 3 stop after wave 1: one ship and one tank.
				if(nowLevel < 4 && isWave1)
				{
					noEnemyNow = true;
					return;
				}
			}
			
		///*** 第二个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave2 && isWave1 && Time.time - beginTime > 15.0f)
			{
				// Wave 2 spawns nothing below level 9: the tank needs level above 10, the plane
				// and ship above 8.
				if(!isTank2)
				{
					if(nowLevel > 10)
					{
						GenerateATank();
					}
					
					isTank2 = true;
				}
				if(!isPlane2)
				{
					if(nowLevel > 8)
					{
						// 创建一架飞机
						GenerateAPlane();
					}

					
					isPlane2 = true;
				}
				if(!isShip2)
				{
					if(nowLevel > 8)
					{
						// 创建一艘船
						GenerateAShip();
					}
					
					isShip2 = true;
				}
				
				
				if(isTank2 && isPlane2 && isShip2) isWave2 = true;
				
				if(nowLevel < 16 && isWave2)
				{
					noEnemyNow = true;
					return;
				}
			}
			
		///*** 第三个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave3 && isWave2 && Time.time - beginTime > 25.0f)
			{
				// From wave 3 on, each step waits while its on-field count is at the cap, such as
				// 2 tanks, so a wave stays open until enough enemies are killed.
				if(!isTank3 && enemyNumTankNow < 2)
				{
					if(nowLevel > 30)
					{
						GenerateATank();
					}
					isTank3 = true;
				}
				if(!isPlane3 && enemyNumPlaneNow < 2)
				{
					if(nowLevel > 30)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane3 = true;
				}
				// The ship step spawns nothing here; it only waits for fewer than 8 soldiers.
				if(!isShip3 && enemyNumPersonNow < 8)
				{
					isShip3 = true;
				}
				
				
				if(isTank3 && isPlane3 && isShip3) isWave3 = true;
				
				if(nowLevel < 40 && isWave3)
				{
					noEnemyNow = true;
					return;
				}
			}
			
			
		///*** 第四个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave4 && isWave3 && Time.time - beginTime > 35.0f)
			{
				// Tank step spawns nothing; it only waits for fewer than 2 tanks.
				if(!isTank4 && enemyNumTankNow < 2)
				{
					isTank4 = true;
				}
				if(!isPlane4 && enemyNumPlaneNow < 2)
				{
					if(nowLevel > 25)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane4 = true;
				}
				if(!isShip4 && enemyNumPersonNow < 8)
				{
					isShip4 = true;
				}
				
				
				if(isTank4 && isPlane4 && isShip4) isWave4 = true;
				
				if(nowLevel < 43 && isWave4)
				{
					noEnemyNow = true;
					return;
				}
			}
			
			
		///*** 第五个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave5 && isWave4 && Time.time - beginTime > 40.0f)
			{
				if(!isTank5 && enemyNumTankNow < 2)
				{
					isTank5 = true;
				}
				if(!isPlane5 && enemyNumPlaneNow < 2)
				{
					if(nowLevel > 35)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane5 = true;
				}
				// Waits for fewer than 6 soldiers; a ship spawns above level 27.
				if(!isShip5 && enemyNumPersonNow < 6)
				{
					if(nowLevel > 27)
					{
						GenerateAShip();
					}
					
					isShip5 = true;
				}
				
				
				if(isTank5 && isPlane5 && isShip5) isWave5 = true;
				
				if(nowLevel < 46 && isWave5)
				{
					noEnemyNow = true;
					return;
				}
			}
		}
		else if(mapID == 2)
		{
			///*** 第一个波次的飞机、坦克和船 ***///
			
			if(!isWave1)
			{
				// 关卡开始时立即生成士兵
				if(!isShip1)
				{
					// Soldiers at once: 2, plus one above level 5, plus one above level 30; level
					// 10 gets 3.
					GeneratePerson1();
					if(nowLevel > 5)
					{
						GeneratePerson1();
					}
					if(nowLevel > 30)
					{
						GeneratePerson1();
					}
					GeneratePerson1();

					isShip1 = true;
				}
				
				// The tank step completes at 5 s; a tank only spawns above level 4.
				if(!isTank1 && Time.time - beginTime > 5.0f)
				{
					if(nowLevel > 4)
					{
						GenerateATank();
					}

					isTank1 = true;
				}
				if(!isPlane1 && Time.time - beginTime > 7.0f)
				{
					if(nowLevel > 5)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					
					isPlane1 = true;
				}
				
				if(isPlane1 && isTank1 && isShip1) isWave1 = true;
				
				if(nowLevel < 4 && isWave1) 
				{
					noEnemyNow = true;
					return;
				}
			}
			
			///*** 第二个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave2 && isWave1 && Time.time - beginTime > 15.0f)
			{
				if(!isTank2)
				{
					if(nowLevel > 8)
					{
						GenerateATank();
					}
					
					isTank2 = true;
				}
				if(!isPlane2)
				{
					if(nowLevel > 10)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane2 = true;
				}
				if(!isShip2)
				{
					// Two soldiers, or four above level 25.
					GeneratePerson1();
					if(nowLevel > 25)
					{
						GeneratePerson1();
						GeneratePerson1();
					}
					GeneratePerson1();

					isShip2 = true;
				}
				
				
				if(isTank2 && isPlane2 && isShip2) isWave2 = true;
				
				if(nowLevel < 16 && isWave2)
				{
					noEnemyNow = true;
					return;
				}
			}
			
			if(!noEnemyNow && !isWave3 && isWave2 && Time.time - beginTime > 25.0f)
			{
				if(!isTank3 && enemyNumTankNow < 2)
				{
					if(nowLevel > 20)
					{
						GenerateATank();
					}
					isTank3 = true;
				}
				if(!isPlane3 && enemyNumPlaneNow < 2)
				{
					if(nowLevel > 25)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane3 = true;
				}
				// Spawns nothing; waits for fewer than 5 soldiers.
				if(!isShip3 && enemyNumPersonNow < 5)
				{
					isShip3 = true;
				}
				
				
				if(isTank3 && isPlane3 && isShip3) isWave3 = true;
				
				if(nowLevel < 40 && isWave3)
				{
					noEnemyNow = true;
					return;
				}
			}
			
			
			///*** 第四个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave4 && isWave3 && Time.time - beginTime > 35.0f)
			{
				if(!isTank4 && enemyNumTankNow < 2)
				{
					isTank4 = true;
				}
				if(!isPlane4 && enemyNumPlaneNow < 2)
				{
					if(nowLevel > 29)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane4 = true;
				}
				// Two soldiers above level 30, otherwise one.
				if(!isShip4 && enemyNumPersonNow < 5)
				{
					if(nowLevel > 30)
					{
						GeneratePerson1();
					}
					GeneratePerson1();
					isShip4 = true;
				}
				
				
				if(isTank4 && isPlane4 && isShip4) isWave4 = true;
				
				if(nowLevel < 43 && isWave4)
				{
					noEnemyNow = true;
					return;
				}
			}
			
			
			///*** 第五个波次的飞机、坦克和船 ***///
			
			if(!noEnemyNow && !isWave5 && isWave4 && Time.time - beginTime > 40.0f)
			{
				if(!isTank5 && enemyNumTankNow < 2)
				{
					isTank5 = true;
				}
				if(!isPlane5 && enemyNumPlaneNow < 2)
				{
					if(nowLevel > 35)
					{
						// 创建一架飞机
						GenerateAPlane();
					}
					
					isPlane5 = true;
				}
				if(!isShip5 && enemyNumPersonNow < 6)
				{
					// Levels 28 to 35 get three soldiers, above 35 five; lower levels get none.
					if(nowLevel > 27)
					{
						GeneratePerson1();
						GeneratePerson1();
						GeneratePerson1();
					}
					if(nowLevel > 35)
					{
						GeneratePerson1();
						GeneratePerson1();
					}
					
					isShip5 = true;
				}
				
				
				if(isTank5 && isPlane5 && isShip5) isWave5 = true;
				
				if(nowLevel < 46 && isWave5)
				{
					noEnemyNow = true;
					return;
				}
			}
		}
	}


	/// <summary>
	/// 敌人死亡时调用，type: 1 士兵，2 坦克，3 飞机
	/// </summary>
	public void dieAEnemy(int type)
	{
		// Types other than 1 to 3 change no count but still run the pass check.
		if(type == 1)
		{
			enemyNumPersonNow--;
			enemyNumTotalNow--;
		}
		else if(type == 2)
		{
			enemyNumTankNow--;
			enemyNumTotalNow--;
		}
		else if(type == 3)
		{
			enemyNumPlaneNow--;
			enemyNumTotalNow--;
		}

		// 敌人生成完毕并且场上没有敌人时通关
		if(noEnemyNow && enemyNumTotalNow <= 0)
		{
			// PassLevel may run more than once; saveTheLevelScore keeps the win saving to a single
			// pass.
			PassLevel();
		}
	}


	private void PassLevel()
	{
		// Sets the shared pause flag once the level is won.
		MyDefine.isStoped = true;
		
		// 如果已经通关这一关，设置存储关卡的Block开放到下一个
		if(MyDefine.mapID == 1) // 如果是地图1
		{
			// Advances the unlock only when the stored value equals this level: stored 5, win
			// level 5 gives 6; winning level 3 leaves 5. After the first call a second call does
			// not advance it again.
			if(PlayerPrefs.GetInt("blockIDMap1", 1) == MyDefine.nowLevel)
			{
				PlayerPrefs.SetInt("blockIDMap1", MyDefine.nowLevel + 1);
			}
		}
		else if(MyDefine.mapID == 2)
		{
			if(PlayerPrefs.GetInt("blockIDMap2", 1) == MyDefine.nowLevel)
			{
				PlayerPrefs.SetInt("blockIDMap2", MyDefine.nowLevel + 1);
			}
		}
		
		// The next Update reads this and runs the win handling.
		isLevelUp = true;
	}




	/// <summary>
	/// 购买生命
	/// </summary>
	public void ShowBuyPanel()
	{
		// A dead player cannot open the buy panel.
		if(lifeLeft <= 0) return;


		audio.volume = MyDefine.volumn;
		audio.PlayOneShot(winSound);

		GameObject.FindGameObjectWithTag("Ad").GetComponent<MyAdManger>().isShow = true;
		// 实例化购买界面
		GameObject thePanel = (GameObject)Instantiate(buyPanel);

		// 设置其父类为用户界面，这样就可以看到当前的界面
		thePanel.transform.parent = GameObject.Find("Panel").transform;

		// 设置位置
		thePanel.transform.localPosition = new Vector3(0,-41,-20);

		// 修正大小
		thePanel.transform.localScale = new Vector3(1, 1, 1);


		// Time scale 0 stops every deltaTime timer and Time.time, so the countdown and spawn
		// schedule pause while buying.
		Time.timeScale = 0;
		MyDefine.isBuying = true;
	}

	public void AddLifeNum(int n)
	{
		// The field and the stored count both change by n; the label shows the stored value.
		addLifeNum += n;
		PlayerPrefs.SetInt("Medicalnum", PlayerPrefs.GetInt("Medicalnum", 0) + n);
		addLifeNumLabel.text = "" + PlayerPrefs.GetInt("Medicalnum", 0);
	}

	// 立刻使用生命补给
	public void UseAddLife()
	{
		// Needs at least one supply and life below 100; one is used and life is set to full.
		if(addLifeNum <= 0 || lifeLeft > 99) return;
		
		AddLifeNum (-1);

		SetLife(100);
	}

	public void nourishTheBlood()
	{
		SetLife(100);
	}

	public void SetLifeBar(int s)
	{
		// Values above 100 become 100; lower values pass through, so the slider shows s / 100,
		// such as 40 giving 0.4. SetLifeBar only updates the UI.
		if(s <= 100) lifeLeft = s;
		else lifeLeft = 100;
		
		theSlider.sliderValue = lifeLeft / 100f;
	}

	/// <summary>
	/// Same clamp as SetLifeBar, but it also sends SetHealth to the player object.
	/// </summary>
	public void SetLife(int s)
	{
		if(s <= 100) lifeLeft = s;
		else lifeLeft = 100;
		
		theSlider.sliderValue = lifeLeft / 100f;

		// 设置主角当前的生命值
		GameObject.FindGameObjectWithTag("Player").SendMessage("SetHealth", lifeLeft, SendMessageOptions.DontRequireReceiver);
	}



	bool closeBanner;

	// 关卡开始后隐藏敌人血条的计时
	float lifeBarTime;
	bool lifeBarTimeOk;

	public InputItem theInput;      // 获取游戏开始的左边摇杆的引用

	// 外部调用的函数，为敌人设置血条
	public void SetEnemyLifeBar(float oldLife, float deltaLife, Transform theEnemy)
	{
		// A null enemy is ignored, leaving any bar already shown as it is.
		if(theEnemy == null)
		{
			return;
		}

		// 设置显示敌人的血条
		enemyLifeBar.transform.FindChild("Background").GetComponent<UISprite>().enabled = true;
		// Both sprites are shown here; Update hides them 0.5 s later or when the enemy is gone.
		enemyLifeBar.transform.FindChild("Foreground").GetComponent<UISprite>().enabled = true;

		// 取到当前敌人的位置
		pos = theEnemy.position;
		
		// 得到物理像素相对于摄像机的坐标
		labelPosNGUI = theCamera.WorldToScreenPoint(pos);
		
		// 得到虚拟像素相对于摄像机的坐标
		labelPosNGUI.x = -400 + labelPosNGUI.x * screenWidthR;
		labelPosNGUI.y = -240 + labelPosNGUI.y * screenHeightR;
		
		// 敌人的血条的位置
		enemyLifeBar.transform.localPosition = labelPosNGUI;
		
		// 决定当前的血条，使血条显示为起初的状态
		enemyLifeBar.sliderValue = oldLife;
		
		// 血条显示的计时
		showOldTime = 0;
		
		// 打开显示血条的逻辑
		isShow = true;
		
		// 下一个的血条的值
		newLife = oldLife - deltaLife;
		
		// newLife = oldLife - deltaLife, such as 0.8 - 0.25 = 0.55, shown by Update after 0.1 s;
		// keeping the transform lets Update follow the enemy.
		theEnemyTransform = theEnemy;
	}
	
	public void GameOver()
	{
		// Releases the virtual joystick inputs so the player stops moving.
		theInput.up = false;
		theInput.down = false;
		theInput.got = false;

		isGameOver = true;

		GameObject.FindGameObjectWithTag("Ad").GetComponent<MyAdManger>().isShow = true;


		// 游戏失败时的音效表示
		audio.volume = MyDefine.volumn;
		audio.PlayOneShot(failSound);

		// 显示最后的结算界面
		GameObject theFailPanel = (GameObject)Instantiate(failPanel);

		// A countdown that reached 0 retitles the fail panel.
		if(theTimeLeft <= 0)
		{
			theFailPanel.transform.FindChild("Title").GetComponent<UILabel>().text = "Time Up";
		}

		// 设置其父类为用户界面，这样就可以看到当前的界面
		theFailPanel.transform.parent = GameObject.Find("Panel").transform;
		
		// 设置位置为原点
		theFailPanel.transform.localPosition = Vector3.zero;
		// 修正大小
		theFailPanel.transform.localScale = new Vector3(1, 1, 1);

		// 设置当前的暂停状态
		MyDefine.isStoped = true;



		// Removes every object tagged AEnemy from the scene.
		GameObject[] enemys = GameObject.FindGameObjectsWithTag("AEnemy");
		for(int i = 0; i < enemys.Length; i++)
		{
			Destroy(enemys[i]);
		}
	}

	/// <summary>
	///        添加分数
	/// </summary>
	/// <param name="s">分数的种类</param>
	/// Normal = 100
	/// HandShoot = 150
	/// Tank = 300
	/// Plane = 400

	public void AddScore(int s)
	{
		// The value of s also picks the counter: 150 headshot with icon and sound, 100 normal, 300
		// tank, 400 plane; other values only add score and money.
		scoreInThisLevel += s;
		theScoreLabel.text = "" + scoreInThisLevel;

		if(s == 150)     // 如果是爆头啦
		{
			// 爆头数量增加
			headShootNum ++;

			headShootSprite.GetComponent<headShoot>().OneShow();

			audio.volume = MyDefine.volumn;

			audio.PlayOneShot(headHitSound);
		}
		else if(s == 100) // 如果是普通攻击啦
		{
			usalKillNum ++;
		}
		else if(s == 300) // 如果是坦克
		{
			tankKillNum ++;
		}
		else if(s == 400) // 如果是飞机
		{
			planeKillNum ++;
		}

		// Money grows by s on every call.
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money", 0) + s);


		// 保存本关的最高分数
		if(mapID == 1) // 如果是地图1
		{
			// The running best is saved on every score, and the total moves by the difference, as
			// in the win handling.
			int oldScore = PlayerPrefs.GetInt("score" + nowLevel, 0);
			if(oldScore < scoreInThisLevel)
			{
				PlayerPrefs.SetInt("score" + nowLevel, scoreInThisLevel);
				PlayerPrefs.SetInt("total1", PlayerPrefs.GetInt("total1", 0) + scoreInThisLevel - oldScore);
			}
		}
		else if(mapID == 2)
		{
			int oldScore = PlayerPrefs.GetInt("scoreMapTwo" + nowLevel, 0);
			if(oldScore < scoreInThisLevel)
			{
				PlayerPrefs.SetInt("scoreMapTwo" + nowLevel, scoreInThisLevel);
				PlayerPrefs.SetInt("total2", PlayerPrefs.GetInt("total2", 0) + scoreInThisLevel - oldScore);
			}
		}
		else if(mapID == 3) // 如果是地图3
		{
			// Maps 3 and 4 keep a single best score with no level in the key and no total.
			int oldScore = PlayerPrefs.GetInt("scoreMapThree", 0);
			if(oldScore < scoreInThisLevel)
			{
				PlayerPrefs.SetInt("scoreMapThree", scoreInThisLevel);
			}
		}
		else if(mapID == 4) // 如果是地图4
		{
			int oldScore = PlayerPrefs.GetInt("scoreMapFour", 0);
			if(oldScore < scoreInThisLevel)
			{
				PlayerPrefs.SetInt("scoreMapFour", scoreInThisLevel);
			}
		}
	}


	/// <summary>
	/// Set only by the cake2 check in Start.
	/// </summary>
	bool cakeNotOk;
}
