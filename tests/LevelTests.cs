/*
 * Drives Level through Battle's helpers on rebuilt scenes. The tests cover the start-up check, the
 * guide, the countdown, spawning by map and level, scoring into PlayerPrefs, winning and losing,
 * medkits, and the two life bars. Battle.Scene clears the engine and PlayerPrefs before each
 * build, so saved values start empty unless a test writes them afterwards. Frames steps the engine
 * and Level.Update together in thirtieth-of-a-second frames, so the seconds given to it are level
 * time. Battle.Level turns Level's own Start off and sets the fields Start would set, including a
 * 60-second clock on maps 1 and 2.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void CheckRefusesThePlaceholderStrings()
    {
        // Battle.Scene leaves Start enabled. One engine step runs it, the check quits the engine,
        // and a later Update spawns nothing.
        Level level = Battle.Scene(2, 5);
        Engine.Run(Battle.step, Battle.step);
        Assert.True(Engine.hasQuit);
        Battle.Call(level, "Update");
        Assert.Equal(0, level.enemyNumTotalNow);

        level = Battle.Level(2, 5);
        // With the level's Start off, the soldier's own Start still runs and is refused. After six
        // seconds it is unparented, its agent is off, and it is not running.
        GameObject soldier = (GameObject)Object.Instantiate(level.enemyPerson[0], new Vector3(0, 0, 30), Quaternion.identity);
        Engine.Run(Battle.step, 6);
        Assert.Null(soldier.transform.parent);
        Assert.False(soldier.GetComponent<NavMeshAgent>().enabled);
        Assert.False(Battle.Playing(soldier.transform, "run"));
    }

    [Fact]
    public void StartUpClearsTheMenuShowsTheGuideAndHidesBanners()
    {
        // These values are set before the build so the test can see start-up reset them.
        Level.scoreInThisLevel = 500;
        MyDefine.sceneMusicOn = true;
        Level level = Battle.Scene(1, 1);
        MyAdManger ad = GameObject.FindGameObjectWithTag("Ad").GetComponent<MyAdManger>();
        ad.isBannerShow = true;
        // One step runs Start. It hides the banner, removes the Music object, turns scene music
        // off, zeroes the level score, and shows the guide.
        Engine.Run(Battle.step, Battle.step);
        Assert.False(ad.isBannerShow);
        Assert.Null(GameObject.FindGameObjectWithTag("Music"));
        Assert.False(MyDefine.sceneMusicOn);
        Assert.Equal(0, Level.scoreInThisLevel);
        Assert.False(level.guideOk);
        // Being parented under Panel is how these tests tell that a panel is showing.
        Assert.Equal("Panel", GameObject.Find("Guide").transform.parent.gameObject.name);

        level = Battle.Level(1, 1);
        // While guideOk is false, a second of frames spawns no ship. One frame after it is set,
        // the first ship appears.
        Battle.Frames(level, 1);
        Assert.Equal(0, Battle.Count("Ship"));
        level.guideOk = true;
        Battle.Frames(level, Battle.step);
        Assert.Equal(1, Battle.Count("Ship"));

        // Engine.Clear leaves PlayerPrefs alone, so the saved showGuide of 0 reaches the new
        // level, which reports guideOk with no frame run.
        PlayerPrefs.SetInt("showGuide", 0);
        Engine.Clear();
        Assert.True(BattleScene.Build().guideOk);
    }

    [Fact]
    public void CountdownEndsInATimeUpLoss()
    {
        Level level = Battle.Level(1, 5);
        // 30.5 s into the 60-second count, the label reads 30.
        Battle.Frames(level, 30.5f);
        Assert.Equal("30", level.theTimeLabel.text);
        // Another 30 s runs the clock out. That empties the player's health and the level's life
        // and titles the loss Time Up.
        Battle.Frames(level, 30);
        Assert.True(GameObject.Find("Player").GetComponent<PlayerHealth>().health <= 0);
        Assert.True(level.lifeLeft <= 0);
        Assert.Equal("Time Up", GameObject.Find("Title").GetComponent<UILabel>().text);
    }

    [Fact]
    public void MapOneWavesComeByTimeAndLevel()
    {
        // At level 3, twenty seconds bring one ship and one tank and no plane.
        Level level = Battle.Level(1, 3);
        Battle.Frames(level, 20);
        Assert.Equal(1, Battle.Count("Ship"));
        Assert.Equal(1, level.enemyNumTankNow);
        Assert.Equal(0, level.enemyNumPlaneNow);

        // Level 12 is traced by time. The ship comes in the first frame and a tank by about 5 s. A
        // plane arrives by 12 s. A second ship and tank come by 15 s, with four enemies counted in
        // all.
        level = Battle.Level(1, 12);
        Battle.Frames(level, Battle.step);
        Assert.Equal(1, Battle.Count("Ship"));
        Battle.Frames(level, 5);
        Assert.Equal(1, level.enemyNumTankNow);
        Assert.Equal(0, level.enemyNumPlaneNow);
        Battle.Frames(level, 7);
        Assert.Equal(1, level.enemyNumPlaneNow);
        Battle.Frames(level, 3);
        Assert.Equal(2, Battle.Count("Ship"));
        Assert.Equal(2, level.enemyNumTankNow);
        Assert.Equal(4, level.enemyNumTotalNow);
    }

    [Theory]
    [InlineData(5, 2, 0)]
    [InlineData(6, 3, 1)]
    public void MapTwoWavesBringSoldiersTanksAndPlanes(int nowLevel, int soldiers, int planes)
    {
        Level level = Battle.Level(2, nowLevel);
        Battle.Frames(level, Battle.step);
        Assert.Equal(soldiers, Battle.Count("Soldier"));
        Battle.Frames(level, 7.5f);
        Assert.Equal(soldiers, level.enemyNumPersonNow);
        Assert.Equal(1, level.enemyNumTankNow);
        Assert.Equal(planes, level.enemyNumPlaneNow);
        Assert.Equal(soldiers + 1 + planes, level.enemyNumTotalNow);
    }

    static GameObject[] Allies() { return GameObject.FindGameObjectsWithTag("friend"); }

    [Fact]
    public void AlliesComeByLevelAndReplaceTheDead()
    {
        // Level 3 brings no allies even after 21 s.
        Level level = Battle.Level(1, 3);
        Battle.Frames(level, 21);
        Assert.Empty(Allies());

        level = Battle.Level(1, 5);
        // At level 5 the first ally appears between 14.9 and 15.1 s, at x = 4. A second follows
        // within five seconds.
        Battle.Frames(level, 14.9f);
        Assert.Empty(Allies());
        Battle.Frames(level, 0.2f);
        Assert.Equal(4, Allies()[0].transform.position.x);
        Battle.Frames(level, 5);
        Assert.Equal(2, Allies().Length);
        // After the right ally dies, twenty seconds restore the count to two.
        level.DieRightFriend();
        Battle.Frames(level, 20);
        Assert.Equal(2, Allies().Length);

        level = Battle.Level(1, 11);
        Battle.Frames(level, 31);
        Assert.Equal(2, Allies().Length);
        // At level 11 the count rises from two to three within one frame of DieRightFriend.
        level.DieRightFriend();
        Battle.Frames(level, Battle.step);
        Assert.Equal(3, Allies().Length);
    }

    [Theory]
    [InlineData(1, "score5", "total1")]
    [InlineData(2, "scoreMapTwo5", "total2")]
    [InlineData(3, "scoreMapThree", null)]
    [InlineData(4, "scoreMapFour", null)]
    public void ScoreRaisesCountsMoneyAndTheBest(int map, string best, string total)
    {
        Level level = Battle.Level(map, 5);
        PlayerPrefs.SetInt(best, 150);
        PlayerPrefs.SetInt("total1", 1000);
        PlayerPrefs.SetInt("total2", 1000);
        // A 100 kill counts as a usual kill and leaves the stored best of 150 alone, since 100 is
        // lower.
        level.AddScore(100);
        Assert.Equal(1, level.usalKillNum);
        Assert.Equal(150, PlayerPrefs.GetInt(best, 0));
        // The 300 and 400 kills count one tank and one plane. The score reaches 800, which becomes
        // the money and the new best.
        level.AddScore(300);
        level.AddScore(400);
        Assert.Equal("800", Level.theScoreLabel.text);
        Assert.Equal(1, level.tankKillNum);
        Assert.Equal(1, level.planeKillNum);
        Assert.Equal(800, PlayerPrefs.GetInt("money", 0));
        Assert.Equal(800, PlayerPrefs.GetInt(best, 0));
        // The map's total grows by the rise in the best, 800 - 150 = 650, giving 1650. The other
        // total stays at 1000.
        Assert.Equal(total == "total1" ? 1650 : 1000, PlayerPrefs.GetInt("total1", 0));
        Assert.Equal(total == "total2" ? 1650 : 1000, PlayerPrefs.GetInt("total2", 0));
    }

    [Theory]
    [InlineData(3, 4, 1)]
    [InlineData(5, 5, 2)]
    public void AClearFieldAfterSpawningPassesAndUnlocksTheNextLevel(int unlocked, int unlockedAfter, int killsWhileSpawning)
    {
        Level level = Battle.Level(2, 3);
        PlayerPrefs.SetInt("blockIDMap2", unlocked);
        Battle.Frames(level, 1);
        // Kills made before spawning ends never pass the level, even when the field is already
        // empty.
        for (int i = 0; i < killsWhileSpawning; i++) level.dieAEnemy(1);
        Assert.False(level.isLevelUp);
        Battle.Frames(level, 7);
        if (killsWhileSpawning == 1)
        {
            // With one enemy still standing after spawning, the level waits for that last kill.
            Assert.False(level.isLevelUp);
            level.dieAEnemy(1);
        }
        Assert.True(level.isLevelUp);
        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("blockIDMap2", 1));
    }

    [Fact]
    public void WinSavesTheBestAndCountsTheSecondsLeftIntoTheScore()
    {
        Level level = Battle.Level(2, 3);
        Battle.Frames(level, 8);
        // Winning must clear these input flags, as checked below.
        level.theInput.up = level.theInput.down = level.theInput.got = true;
        level.SetLifeBar(80);
        level.AddScore(100);
        level.dieAEnemy(1);
        level.dieAEnemy(1);
        Battle.Frames(level, Battle.step);
        Assert.Equal("Panel", GameObject.Find("WinPanel").transform.parent.gameObject.name);
        Assert.False(level.theInput.up || level.theInput.down || level.theInput.got);
        Assert.True(GameObject.FindGameObjectWithTag("Ad").GetComponent<MyAdManger>().isShow);
        // The win comes 8 s plus a frame into the 60-second clock, leaving 52 seconds.
        Assert.Equal(52, level.secondsLeft);
        // The saved best and the map-two total both take score + seconds × 10 + life × 5 = 100 +
        // 520 + 400 = 1020.
        Assert.Equal(100 + 52 * 10 + 80 * 5, PlayerPrefs.GetInt("scoreMapTwo3", 0));
        Assert.Equal(100 + 52 * 10 + 80 * 5, PlayerPrefs.GetInt("total2", 0));
        Battle.Frames(level, 5);
        // Five seconds later the label reads 630 and the time label 0, without the 400 life bonus
        // that the saved score holds.
        Assert.Equal("" + (100 + 53 * 10), Level.theScoreLabel.text);
        Assert.Equal("0", level.theTimeLabel.text);
    }

    [Fact]
    public void GameOverOpensTheFailPanelAndStopsTheLevel()
    {
        Level level = Battle.Level(2, 5);
        Battle.Frames(level, Battle.step);
        // Two hits of 100 kill the player. The second hit must not open a second fail panel.
        GameObject.Find("Player").GetComponent<PlayerHealth>().ApplyDamage(100);
        GameObject.Find("Player").GetComponent<PlayerHealth>().ApplyDamage(100);
        Battle.Frames(level, 1);
        Assert.Equal(1, Battle.Count("FailPanel"));
        Assert.Equal("Panel", GameObject.Find("FailPanel").transform.parent.gameObject.name);
        // The fail panel leaves the title empty, clears every AEnemy, stops the game, and the time
        // label still reads 60.
        Assert.Null(GameObject.Find("Title").GetComponent<UILabel>().text);
        Assert.Empty(GameObject.FindGameObjectsWithTag("AEnemy"));
        Assert.True(MyDefine.isStoped);
        Assert.Equal("60", level.theTimeLabel.text);
    }

    [Fact]
    public void MedkitsAreBoughtAndUsedBelowFullLife()
    {
        Level level = Battle.Level(1, 5);
        PlayerHealth health = GameObject.Find("Player").GetComponent<PlayerHealth>();
        // The buy panel pauses time and marks buying.
        level.ShowBuyPanel();
        Assert.Equal("Panel", GameObject.Find("BuyPanel").transform.parent.gameObject.name);
        Assert.Equal(0, Time.timeScale);
        Assert.True(MyDefine.isBuying);

        level.AddLifeNum(2);
        Assert.Equal("2", level.addLifeNumLabel.text);
        // At full life a medkit is not used, so the saved count stays at 2.
        level.UseAddLife();
        Assert.Equal(2, PlayerPrefs.GetInt("Medicalnum", 0));
        health.ApplyDamage(60);
        // From 40 life, one medkit restores 100 and leaves one kit.
        level.UseAddLife();
        Assert.Equal(1, level.addLifeNum);
        Assert.Equal(100, health.health);
        health.ApplyDamage(70);
        // nourishTheBlood refills from 30 to 100 and moves the slider to full.
        level.nourishTheBlood();
        Assert.Equal(100, health.health);
        Assert.Equal(1, level.theSlider.sliderValue);

        health.ApplyDamage(100);
        // A dead player's second request still leaves exactly one buy panel.
        level.ShowBuyPanel();
        Assert.Equal(1, Battle.Count("BuyPanel"));
    }

    [Fact]
    public void PlayerLifeBarTopsOutAt100()
    {
        Level level = Battle.Level(1, 5);
        // 150 is held at 100, and the slider shows life / 100.
        level.SetLifeBar(150);
        Assert.Equal(100, level.lifeLeft);
        Assert.Equal(1, level.theSlider.sliderValue);
        level.SetLifeBar(80);
        Assert.Equal(0.8f, level.theSlider.sliderValue);
    }

    [Fact]
    public void EnemyLifeBarFollowsTheEnemyAndHides()
    {
        Level level = Battle.Level(1, 5);
        // A short run first lets the level's Update place its camera and bar state.
        Battle.Frames(level, 0.1f);
        GameObject enemy = new GameObject("Enemy");
        enemy.transform.position = new Vector3(0, 3, 2);
        UISprite foreground = GameObject.Find("Foreground").GetComponent<UISprite>();
        level.SetEnemyLifeBar(0.8f, 0.3f, enemy.transform);
        Assert.True(foreground.enabled);
        // The enemy at (0, 3, 2) puts the bar at the screen centre in local coordinates.
        Assert.Equal(0, level.enemyLifeBar.transform.localPosition.x, 3);
        Assert.Equal(0, level.enemyLifeBar.transform.localPosition.y, 3);
        // The bar starts at 0.8 and eases down by the 0.3 over about 0.17 s, ending at 0.5.
        Battle.Frames(level, 0.07f);
        Assert.Equal(0.8f, level.enemyLifeBar.sliderValue);
        Battle.Frames(level, 0.1f);
        Assert.Equal(0.5f, level.enemyLifeBar.sliderValue, 4);
        Assert.True(foreground.enabled);
        // Some time between 0.17 s and 0.57 s the foreground is hidden.
        Battle.Frames(level, 0.4f);
        Assert.False(foreground.enabled);

        level.SetEnemyLifeBar(0.5f, 0.3f, enemy.transform);
        // Destroying the followed enemy hides the bar within two frames.
        Object.Destroy(enemy);
        Battle.Frames(level, Battle.step * 2);
        Assert.False(foreground.enabled);
    }

    [Fact]
    public void PlaneSpawnsAtABornPointUntilTheLevelIsWon()
    {
        Level level = Battle.Level(1, 5);
        // The first argument makes the plane old, and the second gives it 40 life. It starts at
        // the born point its bornId picks and counts as an enemy.
        level.GenerateAPlane(true, 40);
        PlaneMy plane = GameObject.Find("Plane").GetComponent<PlaneMy>();
        Assert.Equal(level.planeBornPosition[plane.bornId], plane.bornPos);
        Assert.Equal(plane.bornPos.position.x, plane.transform.position.x);
        Assert.True(plane.isOld && plane.life == 40);
        Assert.Equal(1, level.enemyNumPlaneNow);
        Assert.Equal(1, level.enemyNumTotalNow);
        level.isLevelUp = true;
        // Once the level is won, a further plane is neither made nor counted.
        level.GenerateAPlane();
        Assert.Equal(1, level.enemyNumTotalNow);
    }
}
