using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a test on a cleared scene from play/'s builder, behind the check on MyDefine's strings: what the
/// refused Start of Level or of a soldier would have set is put in place, and nothing makes the strings pass.
/// </summary>
public static class Battle
{
    public const float step = 1 / 30f;
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static object Get(object target, string field) { return target.GetType().GetField(field, members).GetValue(target); }

    public static void Set(object target, string field, object value) { target.GetType().GetField(field, members).SetValue(target, value); }

    public static void Call(object target, string method) { target.GetType().GetMethod(method, members).Invoke(target, null); }

    public static Level Scene(int map, int level)
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.seed = 1;
        MyDefine.mapID = map;
        MyDefine.nowLevel = level;
        return BattleScene.Build();
    }

    /// <summary>
    /// A level whose Start is off, with what Start sets after its check in place; Frames runs its Update.
    /// </summary>
    public static Level Level(int map, int level)
    {
        Level theLevel = Scene(map, level);
        theLevel.enabled = false;
        Set(theLevel, "beginTime", Time.time);
        Set(theLevel, "theCamera", GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>());
        Set(theLevel, "screenWidthR", 800f / Screen.width);
        Set(theLevel, "screenHeightR", 480f / Screen.height);
        if (map == 1 || map == 2)
        {
            Set(theLevel, "labelTime", 60);
            Set(theLevel, "theTimeLeft", 60f);
        }
        global::Level.theScoreLabel = GameObject.Find("Score").GetComponent<UILabel>();
        theLevel.addLifeNum = PlayerPrefs.GetInt("Medicalnum", 0);
        Transform friendBornPos = GameObject.FindGameObjectWithTag("friendbornpos").transform;
        Set(theLevel, "leftFriendBornPos", friendBornPos.FindChild("left").position);
        Set(theLevel, "rightFriendBornPos", friendBornPos.FindChild("right").position);
        return theLevel;
    }

    public static void Frames(Level level, float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / step); i++)
        {
            Engine.Run(step, step);
            Call(level, "Update");
        }
    }

    /// <summary>
    /// Runs frames until the condition holds, at most the given seconds; tells whether it came.
    /// </summary>
    public static bool Until(Level level, Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += step)
        {
            if (condition()) return true;
            Frames(level, step);
        }
        return condition();
    }

    /// <summary>
    /// A soldier whose Start ran and was refused, given back what the refusal took and the rest of its Start.
    /// </summary>
    public static EenmyPerson Soldier(Level level, Vector3 position)
    {
        GameObject soldier = (GameObject)UnityEngine.Object.Instantiate(level.enemyPerson[0], position, Quaternion.identity);
        Engine.Run(step, step);
        EenmyPerson person = soldier.GetComponent<EenmyPerson>();
        Animator animator = soldier.GetComponent<Animator>();
        Set(person, "mTransform", soldier.transform);
        Set(person, "thePlayerTransform", GameObject.Find("theTarget").transform);
        Set(person, "mAnimator", animator);
        Set(person, "chang1", true);
        animator.enabled = false;
        person.SetEnemy(MyDefine.nowLevel);
        if (MyDefine.mapID == 2)
        {
            soldier.transform.parent = GameObject.FindGameObjectWithTag("personParent").transform;
            soldier.GetComponent<NavMeshAgent>().enabled = true;
            person.isLandBeach = true;
            animator.enabled = true;
            Set(person, "isJumpedToFloor", true);
        }
        return person;
    }

    public static bool Playing(Component c, string state) { return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state); }

    public static int Count(string name) { return Engine.Live().FindAll(g => g.name == name).Count; }
}
