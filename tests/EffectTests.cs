/*
 * Checks three effects. The Fire button's first click sets the fight flag and reaches a listener
 * under an AEnemy-tagged enemy only once. A gun flash's renderer is lit only briefly after
 * OneShow. An explosion object removes itself about three seconds after it appears.
 */
using UnityEngine;
using Xunit;

public class EffectTests
{
    class FightListener : MonoBehaviour
    {
        public int fights;

        void FightStart() { fights++; }
    }

    [Fact]
    public void FirstClickTellsEveryEnemyOnce()
    {
        Battle.Level(1, 5);
        GameObject enemy = BattleScene.Make("Enemy", "AEnemy", null, Vector3.zero);
        FightListener listener = BattleScene.Make("Gunner", "Untagged", enemy.transform, Vector3.zero).AddComponent<FightListener>();
        GameObject fire = GameObject.Find("Fire");

        fire.SendMessage("OnClick", null);
        Assert.True(MyDefine.isFightStart);
        // The second click must not reach the listener again, so the count stays at one.
        fire.SendMessage("OnClick", null);
        Assert.Equal(1, listener.fights);
    }

    [Fact]
    public void GunFlashShowsForATenthOfASecond()
    {
        Engine.Clear();
        GameObject flash = new GameObject("Flash");
        MeshRenderer mesh = flash.AddComponent<MeshRenderer>();
        EnemyGunEffect effect = flash.AddComponent<EnemyGunEffect>();
        // Before any OneShow, a single step already leaves the renderer off.
        Engine.Run(0.02f, 0.02f);
        Assert.False(mesh.enabled);

        effect.OneShow();
        Engine.Run(0.02f, 0.06f);
        // This second call comes 0.06 s after the first. The mesh is still lit 0.08 s after the
        // first call and is off 0.12 s after it.
        effect.OneShow();
        Engine.Run(0.02f, 0.02f);
        Assert.True(mesh.enabled);
        Engine.Run(0.02f, 0.04f);
        Assert.False(mesh.enabled);
    }

    [Fact]
    public void ExplosionIsGoneThreeSecondsAfterItAppears()
    {
        Engine.Clear();
        new GameObject("Boom").AddComponent<Explosion>();
        // 2.9 s is just under the three-second life, and the further 0.3 s carries it past.
        Engine.Run(0.1f, 2.9f);
        Assert.NotNull(GameObject.Find("Boom"));
        Engine.Run(0.1f, 0.3f);
        Assert.Null(GameObject.Find("Boom"));
    }
}
