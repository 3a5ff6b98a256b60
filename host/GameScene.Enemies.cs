// The Game scene's enemies: the fourteen enemy prefabs in EnemyManager's list, in the order its level ranges and
// EnemyStatsCalculator read them, with what each throws or raises, and the debug panel's boss, level and enchant
// inputs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// The enemy list, by the codex's names and the boss bonuses of EnemyStatsCalculator: 0 Skeleton, 1 Flame
        /// Juggler, 2 Syphon, 3 Jumper, 4 Flesh Eye, 5 Vulcanis, 6 Spiweb, 7 Happy Girl, 8 Red Magnus, 9 Necromancer,
        /// 10 Druide, 11 Shadow, 12 Golem, 13 Blue Magnus.
        /// </summary>
        private static List<Transform> EnemyPrefabs()
        {
            var skeleton = EnemyPf<SkeletonEnemy>("SkeletonEnemyPf");
            Set(skeleton.GetComponent<SkeletonEnemy>(), "skeletonCopyPf", Minion("SkeletonCopyPf", typeof(AudioSource)));

            var fire = EnemyPf<SpinningFireEnemy>("SpinningFireEnemyPf");
            Set(fire.GetComponent<SpinningFireEnemy>(), "BurningAreaPf", Area("BurningAreaPf", 0.08f).transform);

            var laser = EnemyPf<LaserEnemy>("LaserEnemyPf", typeof(LineRenderer));

            var jumper = EnemyPf<JumpingEnemy>("JumpingEnemyPf");
            Set(jumper.GetComponent<JumpingEnemy>(), "JumpCirclePf", Area("JumpCirclePf", 0.3f).transform);
            Set(jumper.GetComponent<JumpingEnemy>(), "animTime", 1);
            jumper.transform.GetChild(0).GetComponent<BoxCollider2D>().isTrigger = false; // solid but while it jumps, as JumpingEnemy turns it

            var eye = EnemyPf<WallEnemy>("WallEnemyPf", typeof(BoxCollider2D));
            Touch(eye, 0.3f);

            var rain = EnemyPf<VolcanicRainEnemy>("VolcanicRainEnemyPf");
            var drop = GameObject.CreatePrefab("SingleRainPf", typeof(SpriteRenderer), typeof(BoxCollider2D));
            drop.GetComponent<BoxCollider2D>().size = new Vector2(0.06f, 0.06f);
            Set(rain.GetComponent<VolcanicRainEnemy>(), "RainPf", drop.transform);

            var spider = EnemyPf<SpiderEnemy>("SpiderEnemyPf");
            var web = GameObject.CreatePrefab("WebPf", typeof(SpriteRenderer), typeof(CircleCollider2D));
            web.GetComponent<CircleCollider2D>().radius = 0.05f;
            Set(spider.GetComponent<SpiderEnemy>(), "webPf", web.transform);

            var doll = EnemyPf<NoInputEnemy>("NoInputEnemyPf");

            var circleMage = EnemyPf<CircleMageEnemy>("CircleMageEnemyPf");
            Set(circleMage.GetComponent<CircleMageEnemy>(), "FireBallPf", Area("FireBallPf", 0.05f).transform);
            var circle = GameObject.CreatePrefab("CircleWithoutHole", typeof(SpriteRenderer), typeof(PolygonCollider2D));
            circle.GetComponent<SpriteRenderer>().sprite = Ring("CircleWithoutHole", 0);
            circle.GetComponent<PolygonCollider2D>().isTrigger = true;
            Set(circleMage.GetComponent<CircleMageEnemy>(), "CircleWithoutHole", circle.transform);
            Set(circleMage.GetComponent<CircleMageEnemy>(), "CircleWithHole", Ring("CircleWithHole", 60));

            var necromancer = EnemyPf<NecromancerEnemy>("NecromancerEnemyPf");
            Set(necromancer.GetComponent<NecromancerEnemy>(), "Skeleton", Minion("NecroSkeletonPf"));

            var druide = EnemyPf<DruideEnemy>("DruideEnemyPf");
            var blast = GameObject.CreatePrefab("NatureBlastPf", typeof(SpriteRenderer), typeof(CircleCollider2D));
            blast.GetComponent<CircleCollider2D>().radius = 0.05f;
            Set(druide.GetComponent<DruideEnemy>(), "SpawnWolf", Minion("WolfPf"));
            Set(druide.GetComponent<DruideEnemy>(), "SpawnBear", Minion("BearPf"));
            Set(druide.GetComponent<DruideEnemy>(), "BearSmashPf", Area("BearSmashPf", 0.3f).transform);
            Set(druide.GetComponent<DruideEnemy>(), "NatureBlast", blast.transform);

            var shadow = EnemyPf<ShadowEnemy>("ShadowEnemyPf", typeof(BoxCollider2D));
            Touch(shadow, 0.1f).enabled = false;
            var copy = GameObject.CreatePrefab("ShadowCopyPf", typeof(SpriteRenderer), typeof(BoxCollider2D));
            copy.GetComponent<BoxCollider2D>().isTrigger = true;
            copy.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
            Set(shadow.GetComponent<ShadowEnemy>(), "shadowPf", copy.transform);

            var golem = EnemyPf<LightningGolemEnemy>("LightningGolemEnemyPf");
            Set(golem.GetComponent<LightningGolemEnemy>(), "LightningStonePf", Area("LightningStonePf", 0.08f).transform);
            Set(golem.GetComponent<LightningGolemEnemy>(), "wallOfPf", GameObject.CreatePrefab("WallOfPf", typeof(SpriteRenderer)).transform);
            Set(golem.GetComponent<LightningGolemEnemy>(), "LightningPf", Area("LightningPf", 0.04f).transform);

            var ccMage = EnemyPf<CCMage>("CCMagePf");
            Set(ccMage.GetComponent<CCMage>(), "CCPf", Area("CCPf", 0.05f).transform);
            Set(ccMage.GetComponent<CCMage>(), "DmgPf", Area("CCDmgPf", 0.05f).transform);

            var all = new[] { skeleton, fire, laser, jumper, eye, rain, spider, doll, circleMage, necromancer, druide, shadow, golem, ccMage };
            foreach (var pf in all) Fill(pf.GetComponent<Enemy>());
            return all.Select(pf => pf.transform).ToList();
        }

        /// <summary>
        /// The circle mage's ring (radius 1.2, 0.1 wide) as its art outlines it: whole, or with a gap of the given
        /// degrees on the side its angle turns to.
        /// </summary>
        private static Sprite Ring(string name, float gap)
        {
            Vector2[] Arc(float r, float from, float to) => Enumerable.Range(0, 37)
                .Select(i => (from + (to - from) * i / 36) * Mathf.PI / 180).Select(a => new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r)).ToArray();
            return new Sprite
            {
                name = name,
                outline = gap == 0 ? new[] { Arc(1.2f, 0, 360), Arc(1.1f, 0, 360) }
                    : new[] { Arc(1.2f, gap / 2, 360 - gap / 2).Concat(Arc(1.1f, 360 - gap / 2, gap / 2)).ToArray() },
            };
        }

        /// <summary>What the enemies share outside their prefabs: dead sprites, the stomp and wall projectile and the player's ray layer.</summary>
        private static void Enemies(GameObject player, Dictionary<Type, Component> scripts)
        {
            var entities = (EntitiesAssets)scripts[typeof(EntitiesAssets)];
            entities.deadEnemies = Enumerable.Range(0, 14).Select(i => Blank<Sprite>("deadEnemies" + i)).ToList();
            entities.NecroMancerSkeleton = Enumerable.Range(0, 2).Select(i => Blank<Sprite>("NecroMancerSkeleton" + i)).ToList();
            entities.NoInputStompPf = Area("NoInputStompPf", 0.15f).transform;
            var wallShot = Area("BossProjectilePf", 0.05f);
            wallShot.AddComponent<Rigidbody2D>().isKinematic = true;
            Set(scripts[typeof(EnemyManager)], "BossProjectilePf", wallShot.transform);
            // LaserEnemy's ray looks for the player on layer 7.
            player.layer = 7;
        }

        /// <summary>An enemy prefab: agent, body, the health bar as child 0 (its hitbox) and the "Sprite" child 1.</summary>
        private static GameObject EnemyPf<T>(string name, params Type[] extra) where T : Enemy
        {
            var pf = GameObject.CreatePrefab(name, new[] { typeof(NavMeshAgent), typeof(Rigidbody2D), typeof(AudioSource), typeof(Animator) }.Concat(extra).ToArray());
            pf.GetComponent<Rigidbody2D>().isKinematic = true;
            var bar = Obj("HealthBar", pf.transform, typeof(BoxCollider2D), typeof(Slider), typeof(Animator));
            Hitbox(bar);
            var health = bar.AddComponent<EnemyHealthBar>();
            Obj("Sprite", pf.transform, typeof(SpriteRenderer), typeof(Animator));
            var enemy = pf.AddComponent<T>();
            enemy.agent = pf.GetComponent<NavMeshAgent>();
            enemy.aSource = pf.GetComponent<AudioSource>();
            enemy.thisHealthBar = health;
            return pf;
        }

        /// <summary>The enemy's own trigger box on its root, where its body touches the player.</summary>
        private static BoxCollider2D Touch(GameObject enemy, float size)
        {
            var box = enemy.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(size, size);
            return box;
        }

        /// <summary>What the player's weapons hit; a trigger, so that enemies come within their melee reach (0.12 to 0.2) of the player.</summary>
        private static void Hitbox(GameObject go)
        {
            var box = go.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.2f, 0.2f);
        }

        /// <summary>A walking summon that the player's weapons hit: agent, sprite and a hitbox.</summary>
        private static Transform Minion(string name, params Type[] extra)
        {
            var pf = GameObject.CreatePrefab(name, new[] { typeof(NavMeshAgent), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(BoxCollider2D) }.Concat(extra).ToArray());
            pf.GetComponent<Rigidbody2D>().isKinematic = true;
            Hitbox(pf);
            return pf.transform;
        }
    }
}
