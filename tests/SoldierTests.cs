/*
 * Tests the soldier that Battle.Soldier builds after its refused Start. The tests check hit points
 * and damage by wave band, the beach landing, the run, cover and shoot cycle, shots at the player,
 * death and scoring, target choice between the player and allies, and what happens when the player
 * dies. Most tests use map 2, where Soldier also parents the soldier, turns on its agent and
 * animator, and marks it landed. The landing test uses map 1 instead, so LandBeach must do that
 * work.
 */
using UnityEngine;
using Xunit;

public class SoldierTests
{
    static PlayerHealth Player() { return GameObject.Find("Player").GetComponent<PlayerHealth>(); }

    [Fact]
    public void LevelFiveSoldierHas21HitPointsAndHitsFor5()
    {
        Level level = Battle.Level(2, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 10));
        // SetEnemy(5), called by Soldier, gives the same 21 hit points and 5 damage as wave 7
        // below.
        Assert.Equal(21, person.GetComponent<EnemyDamageReceiver>().hitPoints);

        // Attacks repeat until a hit lands. One hit of 5 takes 100 to 95 in both the player's
        // health and the level's life.
        for (int i = 0; i < 100 && Player().health == 100; i++)
        {
            person.SendMessage("Attack", true);
        }
        Assert.Equal(95, Player().health);
        Assert.Equal(95, level.lifeLeft);
    }

    [Theory]
    [InlineData(3, 10, 15, 4)]
    [InlineData(7, 21, 17, 5)]
    [InlineData(41, 115, 55, 17)]
    public void WaveBandsSetStrengthAndWeapon(int wave, int hitPoints, int hitPercentage, int damage)
    {
        EenmyPerson person = Battle.Soldier(Battle.Level(2, 5), new Vector3(0, 0, 10));
        person.SetEnemy(wave);
        Assert.Equal(hitPoints, person.GetComponent<EnemyDamageReceiver>().hitPoints);
        Assert.Equal(hitPercentage, Battle.Get(person.GetComponent<EnemyShoot>(), "hitPercentage"));
        Assert.Equal(damage, Battle.Get(person.GetComponent<EnemyShoot>(), "damage"));
    }

    [Fact]
    public void LandingTakesNineStepsOverEighteenFixedUpdates()
    {
        Level level = Battle.Level(1, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 30));
        // On map 1 the soldier waits unparented and does not run until LandBeach is called.
        Engine.Run(0.02f, 1);
        Assert.False(Battle.Playing(person, "run"));

        person.LandBeach();
        // 0.34 s at 0.02 s a step is 17 fixed updates, one short of the 18 the landing takes.
        Engine.Run(0.02f, 0.34f);
        Assert.Null(person.transform.parent);
        Engine.Run(0.02f, 0.02f);
        Assert.Equal("PersonParent", person.transform.parent.gameObject.name);
        Assert.True(person.GetComponent<NavMeshAgent>().enabled);
        // After the 18th update the soldier sits just off the origin, at about -0.0133 and
        // -0.0095.
        Assert.Equal(-0.0133f, person.transform.position.x, 4);
        Assert.Equal(-0.0095f, person.transform.position.y, 4);
        // One more fixed update starts the run.
        Engine.Run(0.02f, 0.02f);
        Assert.True(Battle.Playing(person, "run"));
    }

    static string Pose(EenmyPerson person)
    {
        return Battle.Playing(person, "crouchIdle") ? "crouch" : Battle.Playing(person, "standIdle") ? "stand" : null;
    }

    [Fact]
    public void SoldierRunsTakesCoverShootsInSightAndRunsAgain()
    {
        Level level = Battle.Level(2, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 30));
        // With this seed the first cover phase crouches and the second stands.
        UnityEngine.Random.seed = 2;
        NavMeshAgent agent = person.GetComponent<NavMeshAgent>();
        // The first frame sends the agent from z = 30 to a destination at z = 12.
        Battle.Frames(level, Battle.step);
        Assert.True(Battle.Playing(person, "run"));
        Assert.Equal(12, agent.destination.z);

        Assert.True(Battle.Until(level, () => Pose(person) != null, 6));
        Assert.True(agent.stopped);
        string pose = Pose(person);
        Assert.Equal("crouch", pose);
        Vector3 target = GameObject.Find("theTarget").transform.position;
        // A cover object halfway between the soldier and the player's target blocks the line of
        // sight. While it stands, the crouch never ends within 4 s.
        GameObject cover = BattleScene.Make("Cover", "Untagged", null, (person.transform.position + target) * 0.5f);
        cover.layer = BattleScene.coverLayer;
        Assert.False(Battle.Until(level, () => Pose(person) == null, 4));

        Object.Destroy(cover);
        // With the line clear, the soldier shoots from the same pose within a second, then runs
        // again.
        Assert.True(Battle.Until(level, () => Battle.Playing(person, pose + "Shoot"), 1));
        Assert.True(Battle.Until(level, () => Battle.Playing(person, "run"), 10));
        Assert.True(Battle.Until(level, () => Pose(person) != null, 6));
        pose = Pose(person);
        Assert.Equal("stand", pose);
        Assert.True(Battle.Until(level, () => Battle.Playing(person, pose + "Shoot"), 8));
        Assert.True(Battle.Until(level, () => Battle.Playing(person, "run"), 10));
        // The next run resets the private timer below 0.1.
        Assert.True((float)Battle.Get(person, "enemyTime") < 0.1f);
    }

    [Fact]
    public void ShotFlashesAndOnlyATrueHitHurtsWhenInSight()
    {
        Level level = Battle.Level(2, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 10));
        // A yaw of 180 turns the soldier at z = 10 back toward the player target, so it has sight.
        person.transform.eulerAngles = new Vector3(0, 180, 0);
        person.GetComponent<EnemyShoot>().SetHitPercentage(100);
        MeshRenderer flash = person.shootEffect.GetComponent<MeshRenderer>();

        // A 100 percent true shot flashes and takes 5, and the slider follows to 0.95.
        person.ShootTrue();
        Assert.True(flash.enabled);
        Assert.Equal(95, Player().health);
        Assert.Equal(0.95f, level.theSlider.sliderValue, 4);
        Engine.Run(Battle.step, 0.2f);
        for (int i = 0; i < 10; i++)
        {
            // False shots flash but never hurt, even ten in a row.
            person.ShootFalse();
        }
        Assert.True(flash.enabled);
        Assert.Equal(95, Player().health);

        Engine.Run(Battle.step, 0.2f);
        person.GetComponent<EnemyShoot>().SetHitPercentage(0);
        // At 0 percent a true shot misses.
        person.ShootTrue();
        Assert.Equal(95, Player().health);

        Engine.Run(Battle.step, 0.2f);
        person.GetComponent<EnemyShoot>().SetHitPercentage(100);
        // With a yaw of 0 the soldier faces away, so neither shot flashes nor hurts.
        person.transform.eulerAngles = Vector3.zero;
        person.ShootTrue();
        person.ShootFalse();
        Assert.False(flash.enabled);
        Assert.Equal(95, Player().health);
    }

    [Theory]
    [InlineData(20, 100, "l1", 0)]
    [InlineData(1001, 150, "l3", 1)]
    public void LethalHitScoresAndTheSoldierDies(int damage, int score, string sprite, int headShots)
    {
        Level level = Battle.Level(2, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 10));
        level.enemyNumPersonNow = level.enemyNumTotalNow = 1;

        person.SendMessage("ApplyDamage", 10);
        Assert.True(GameObject.Find("Foreground").GetComponent<UISprite>().enabled);
        // The first 10 damage shows the bar at its full starting value.
        Assert.Equal(1f, level.enemyLifeBar.sliderValue);
        person.SendMessage("ApplyDamage", damage);
        Assert.Equal("" + score, Level.theScoreLabel.text);
        UISprite scoreSprite = GameObject.Find("ScoreLabel").GetComponent<UISprite>();
        Assert.True(scoreSprite.enabled && scoreSprite.spriteName == sprite);
        Assert.Equal(0, scoreSprite.transform.localPosition.x, 3);
        Assert.InRange(scoreSprite.transform.localPosition.y, -100, 0);
        Assert.Equal(headShots == 1, GameObject.Find("HeadShoot").GetComponent<UISprite>().enabled);
        Assert.Equal(headShots, level.headShootNum);
        Assert.True(Battle.Playing(person, "standDie1") || Battle.Playing(person, "standDie2") || Battle.Playing(person, "standDie3"));
        // Both counts set to 1 above drop to 0, so the soldier is removed from each once.
        Assert.Equal(0, level.enemyNumPersonNow + level.enemyNumTotalNow);
        // Hitting the dead soldier again adds no score.
        person.SendMessage("ApplyDamage", damage);
        Assert.Equal("" + score, Level.theScoreLabel.text);

        // By 4.9 s the score and head-shot sprites are hidden. The body is destroyed between 4.9
        // and 5.1 s.
        Battle.Frames(level, 4.9f);
        Assert.False(scoreSprite.enabled || GameObject.Find("HeadShoot").GetComponent<UISprite>().enabled);
        Assert.False(person == null);
        Battle.Frames(level, 0.2f);
        Assert.True(person == null);
    }

    [Fact]
    public void TargetIsThePlayerOrAnAllyAndALostAllyIsReplaced()
    {
        Level level = Battle.Level(2, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 10));
        Transform playerTarget = GameObject.Find("theTarget").transform;
        // With no ally present, every call picks the player target.
        for (int i = 0; i < 10; i++)
        {
            Battle.Call(person, "ChangeShootObject");
            Assert.Equal(playerTarget, Battle.Get(person, "shootObjectTransform"));
        }

        GameObject ally = (GameObject)Object.Instantiate(level.friend);
        Transform allyTarget = ally.GetComponent<Friend>().shootTargetTransform;
        // With an ally present, some call within ten tries picks the ally's target, and
        // EnemyShoot's shootTarget follows it.
        for (int i = 0; i < 10 && Battle.Get(person, "shootObjectTransform") != (object)allyTarget; i++)
        {
            Battle.Call(person, "ChangeShootObject");
        }
        Assert.Equal(allyTarget, Battle.Get(person, "shootObjectTransform"));
        Assert.Equal(allyTarget, Battle.Get(person.GetComponent<EnemyShoot>(), "shootTarget"));

        Object.Destroy(ally);
        // Once the ally is destroyed, the soldier returns to the player target within two frames.
        Battle.Frames(level, Battle.step * 2);
        Assert.Equal(playerTarget, Battle.Get(person, "shootObjectTransform"));
    }

    [Fact]
    public void SoldierStopsFiringWhenThePlayerDies()
    {
        Level level = Battle.Level(2, 5);
        EenmyPerson person = Battle.Soldier(level, new Vector3(0, 0, 30));
        person.PlayerDie();
        // After PlayerDie, neither shooting state plays within 15 seconds.
        Assert.False(Battle.Until(level, () => Battle.Playing(person, "crouchShoot") || Battle.Playing(person, "standShoot"), 15));
    }
}
