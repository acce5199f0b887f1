/*
 * Builds the battle scene as stub GameObjects: the player, camera, tagged markers, NGUI widgets,
 * and the enemy, ally and vehicle prefabs. Objects made with Make join the running scene at once.
 * Objects under Engine.Prefab stay out of frames until they are instantiated. Build fills the
 * Level prefab's fields first and then instantiates it once. That single Instantiate copies the
 * prefab, points the copy's references at the copied children and runs Awake on the copies.
 */
using UnityEngine;

/// <summary>
/// Builds in code the battle scene that Unity would load: the objects that src/ looks up or is handed, and the
/// prefabs that Level instantiates. Art is blank: clips and sprites are named placeholders.
/// </summary>
public class BattleScene
{
    /// <summary>
    /// Soldiers get 1 &lt;&lt; 8, that is 256, as their blocksVision mask. The stub Linecast only
    /// counts objects whose layer bit is set in that mask.
    /// </summary>
    public const int coverLayer = 8;

    /// <summary>
    /// The parent is set before localPosition, so the position is taken relative to the parent.
    /// With a null parent it is a world position.
    /// </summary>
    public static GameObject Make(string name, string tag, Transform parent, Vector3 localPosition)
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.transform.parent = parent;
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>
    /// Spreads count points evenly in x from -15 to 15 at the given height and depth. With count 4
    /// they fall at -15, -5, 5 and 15. count must be at least 2, because with 1 the x becomes 0/0.
    /// </summary>
    static Transform[] Points(string name, int count, float z, float y)
    {
        Transform[] points = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = Make(name + i, "Untagged", null, new Vector3(-15 + 30f * i / (count - 1), y, z)).transform;
        }
        return points;
    }

    /// <summary>
    /// The widget sits at the panel's origin, and the call returns the component that was added,
    /// not the GameObject.
    /// </summary>
    static T Widget<T>(string name, Transform panel) where T : Component, new()
    {
        return Make(name, "Untagged", panel, Vector3.zero).AddComponent<T>();
    }

    /// <summary>
    /// Builds the scene for MyDefine's map and level and returns its Level, whose Awake has run.
    /// </summary>
    public static Level Build()
    {
        // EnemyShoot looks up the object tagged Player and its child theTarget. Hits go to that
        // child's parent, where PlayerHealth.ApplyDamage receives them.
        GameObject player = Make("Player", "Player", null, Vector3.zero);
        player.AddComponent<PlayerHealth>();
        Make("theTarget", "Untagged", player.transform, new Vector3(0, 1, 0));
        // ScoreLabel.Show finds the camera by this tag. The stub WorldToScreenPoint measures from
        // this position, so a point is only in front of the camera when its z is above -8.
        Make("Camera", "MainCamera", null, new Vector3(0, 3, -8)).AddComponent<Camera>();
        Make("ShootDirection", "shootdirection", null, new Vector3(0, 0, 8));
        Make("PersonParent", "personParent", null, Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            Make("Cover" + i, "persondes", null, new Vector3(-6 + 6 * i, 0, 12));
        }
        GameObject friendBornPos = Make("FriendBornPos", "friendbornpos", null, new Vector3(0, 0, 2));
        Make("left", "Untagged", friendBornPos.transform, new Vector3(-4, 0, 0));
        Make("right", "Untagged", friendBornPos.transform, new Vector3(4, 0, 0));
        Make("AdManager", "Ad", null, Vector3.zero).AddComponent<MyAdManger>();
        Make("MenuMusic", "Music", null, Vector3.zero);

        // Widgets under the panel are found by name, so names must match: HeadShoot is found here,
        // and Score is found by Program.
        Transform panel = Make("Panel", "Untagged", null, Vector3.zero).transform;
        Widget<UILabel>("Score", panel);
        // headShoot and ScoreLabel both call GetComponent<UISprite>, so each must share its object
        // with a UISprite.
        Widget<UISprite>("HeadShoot", panel).gameObject.AddComponent<headShoot>();
        Widget<UISprite>("ScoreLabel", panel).gameObject.AddComponent<ScoreLabel>();
        Widget<FirstFire>("Fire", panel);
        UISlider enemyLifeBar = Widget<UISlider>("EnemyLifeBar", panel);
        Widget<UISprite>("Background", enemyLifeBar.transform);
        Widget<UISprite>("Foreground", enemyLifeBar.transform);

        // AddComponent only runs Awake on live objects, so the soldier's behaviours get no Awake
        // until Level instantiates a copy.
        GameObject soldier = Engine.Prefab("Soldier");
        soldier.tag = "AEnemy";
        Make("LifeBarPos", "Untagged", soldier.transform, new Vector3(0, 2, 0));
        GameObject muzzle = Make("Muzzle", "Untagged", soldier.transform, new Vector3(0, 1.5f, 0.5f));
        muzzle.AddComponent<MeshRenderer>();
        muzzle.AddComponent<EnemyGunEffect>();
        soldier.AddComponent<Animator>();
        soldier.AddComponent<NavMeshAgent>();
        soldier.AddComponent<AudioSource>();
        // EnemyDamageReceiver sends Hit and Die with SendMessage on its own object. EenmyPerson
        // must therefore sit on the same object, or the stub logs a missing receiver.
        soldier.AddComponent<EnemyDamageReceiver>();
        soldier.AddComponent<EnemyShoot>();
        EenmyPerson person = soldier.AddComponent<EenmyPerson>();
        person.dieSound = new AudioClip { name = "die" };
        person.hitSound = new AudioClip { name = "hit" };
        // muzzle is a child of the soldier prefab, so Instantiate repoints shootEffect and the
        // fire position at the copy's own muzzle.
        person.shootEffect = muzzle;
        person.theFirePositionTransform = muzzle.transform;
        person.blocksVision = new LayerMask { value = 1 << coverLayer };

        GameObject friend = Engine.Prefab("Ally");
        friend.tag = "friend";
        Transform friendTarget = Make("target", "Untagged", friend.transform, new Vector3(0, 1, 0)).transform;
        friend.AddComponent<Friend>().shootTargetTransform = friendTarget;

        GameObject plane = Engine.Prefab("Plane");
        plane.AddComponent<PlaneMy>();
        GameObject failPanel = Engine.Prefab("FailPanel");
        Make("Title", "Untagged", failPanel.transform, Vector3.zero).AddComponent<UILabel>();

        // Because levelPrefab is a prefab, Level's Awake waits for the Instantiate at the end of
        // Build. That is after every field below is set.
        GameObject levelPrefab = Engine.Prefab("Level");
        levelPrefab.AddComponent<AudioSource>();
        Level level = levelPrefab.AddComponent<Level>();
        level.theTimeLabel = Widget<UILabel>("Time", panel);
        level.levelLabel = Widget<UILabel>("LevelLabel", panel);
        level.addLifeNumLabel = Widget<UILabel>("Medkit", panel);
        level.theSlider = Widget<UISlider>("LifeBar", panel);
        level.enemyLifeBar = enemyLifeBar;
        // Find only searches live objects. HeadShoot was made in the scene, so it is found.
        level.headShootSprite = GameObject.Find("HeadShoot");
        level.theInput = Make("Joystick", "Untagged", null, Vector3.zero).AddComponent<InputItem>();
        level.failPanel = failPanel;
        level.winPanel = Engine.Prefab("WinPanel");
        level.buyPanel = Engine.Prefab("BuyPanel");
        level.guide = Engine.Prefab("Guide");
        level.failSound = new AudioClip { name = "fail" };
        level.winSound = new AudioClip { name = "win" };
        level.headHitSound = new AudioClip { name = "headshot" };
        level.theRandomSound = new AudioClip[4];
        for (int i = 0; i < 4; i++)
        {
            level.theRandomSound[i] = new AudioClip { name = "battle" + i };
        }
        // Prefabs and scene objects outside levelPrefab are not copied, so the live Level keeps
        // references to these exact objects.
        level.tank = Engine.Prefab("Tank");
        // Tanks spawn on a row at depth 40 and planes at depth 60, 20 high. The six ships spread
        // every 6 units from -15 to 15 at depth 30.
        level.tankBornPosition = Points("TankBornPos", 4, 40, 0);
        level.plane = plane;
        level.planeBornPosition = Points("PlaneBornPos", 4, 60, 20);
        level.ship = Engine.Prefab("Ship");
        level.shipBornPos = Points("ShipBornPos", 6, 30, 0);
        level.enemyPerson = new GameObject[] { soldier };
        level.friend = friend;
        Object.Instantiate(levelPrefab);
        // This is read after Instantiate returns, so whatever the copy's Awake stored is in place.
        return Level.theLevel;
    }
}
