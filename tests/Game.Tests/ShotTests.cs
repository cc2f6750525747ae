using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The game's shots fire pooled bullets that fly over frames; enemies move along spline paths.
    [Collection("Engine")]
    public class ShotTests
    {
        public ShotTests() { FrameLoop.Reset(); }

        // A lobby SE ship (BeeSELobby) with a BulletController holding a WaveShip1 fan of ShipBullets, as its prefab holds them.
        static BeeSELobby MakeLobbyShip(float bulletSpeed, bool bulletCollider = false)
        {
            var bulletGo = new GameObject("ShipBullet");
            bulletGo.AddComponent<ShipBullet>();
            if (bulletCollider) bulletGo.AddComponent<CircleCollider2D>().radius = 0.1f;
            var shipGo = new GameObject("BeeSE");
            shipGo.transform.position = new Vector3(0f, -2f, 0f);
            var wave = shipGo.AddComponent<WaveShip1>();
            wave.m_bulletPrefab = FrameLoop.MakePrefab(bulletGo);
            wave.m_bulletNum = 3;
            wave.m_bulletSpeed = bulletSpeed;
            wave.m_centerAngle = 0f;
            wave.m_betweenAngle = 10f;
            var controller = shipGo.AddComponent<BulletController>();
            controller.bullet = wave;
            var ship = shipGo.AddComponent<BeeSELobby>();
            ship.baseBulletController = controller;
            ship.Damage = 5f;
            ship.InitInfor();
            return ship;
        }

        // ElementSEMainMenu.Update calls Shoot each frame while the SE is shown; returns the frames until a volley is out.
        static int ShootUntilBulletsFly(SELobby ship)
        {
            int frames = 0;
            while (Object.FindObjectsOfType<ShipBullet>().Length == 0 && frames < 200)
            {
                FrameLoop.Step(1 / 60f);
                ship.Shoot();
                frames++;
            }
            return frames;
        }

        [Fact]
        public void LobbyShipFiresItsWaveShip1FanAndTheBulletsFlyAlongTheirAngles()
        {
            var ship = MakeLobbyShip(2f);

            Assert.InRange(ShootUntilBulletsFly(ship), 59, 63); // timeShotCountdown is 1 s
            var bullets = Object.FindObjectsOfType<ShipBullet>().OrderBy(b => b.m_angle).ToArray();
            Assert.Equal(new[] { -10f, 0f, 10f }, bullets.Select(b => b.m_angle).ToArray());
            Assert.All(bullets, b => Assert.Equal(new Vector3(0f, -2f, 0f), b.transform.position));
            Assert.All(bullets, b => { Assert.Equal(5f, b.atk); Assert.False(b.isEnemyBullet); });

            for (int i = 0; i < 30; i++) FrameLoop.Step(1 / 60f);
            // 0.5 s at speed 2: one unit along each heading (0 = up, 10 = up and to the left).
            Assert.Equal(Mathf.Sin(10f * Mathf.Deg2Rad), bullets[0].transform.position.x, 2);
            Assert.Equal(0f, bullets[1].transform.position.x, 3);
            Assert.Equal(-1f, bullets[1].transform.position.y, 2);
            Assert.Equal(-Mathf.Sin(10f * Mathf.Deg2Rad), bullets[2].transform.position.x, 2);

            // The pause menu sets timeScale 0: bullets stop where they are.
            Vector3 paused = bullets[1].transform.position;
            Time.timeScale = 0f;
            for (int i = 0; i < 10; i++) FrameLoop.Step(1 / 60f);
            Assert.Equal(paused, bullets[1].transform.position);
        }

        [Theory]
        [InlineData(false)] // the play area's DestroyArena edge takes bullets back
        [InlineData(true)]  // lobby bullets go back once they leave the camera's view
        public void BulletsGoBackToThePoolAndTheNextVolleyReusesThem(bool byCamera)
        {
            if (byCamera)
            {
                var cam = new GameObject("Main Camera").AddComponent<Camera>();
                cam.tag = "MainCamera";
                cam.orthographicSize = 2f;
                cam.transform.position = new Vector3(0f, 0f, -10f);
            }
            else
            {
                var edge = new GameObject("DestroyArena Top");
                edge.tag = "DestroyArena";
                edge.transform.position = new Vector3(0f, 1f, 0f);
                var box = edge.AddComponent<BoxCollider2D>();
                box.size = new Vector2(20f, 0.5f);
                box.isTrigger = true;
                edge.AddComponent<DestroyArea>();
            }
            var ship = MakeLobbyShip(4f, bulletCollider: true);

            ShootUntilBulletsFly(ship);
            var first = Object.FindObjectsOfType<ShipBullet>();
            Assert.Equal(3, first.Length);
            for (int i = 0; i < 120; i++) FrameLoop.Step(1 / 60f);
            Assert.Empty(Object.FindObjectsOfType<ShipBullet>());
            Assert.All(first, b => { Assert.False(b.shooting); Assert.False(b.gameObject.activeSelf); });

            ShootUntilBulletsFly(ship);
            var second = Object.FindObjectsOfType<ShipBullet>();
            Assert.Equal(first.OrderBy(b => b.GetInstanceID()), second.OrderBy(b => b.GetInstanceID()));
            Assert.Equal(3, UbhObjectPool.instance.GetComponentsInChildren<ShipBullet>(true).Length);
            Assert.All(second, b => Assert.True(b.shooting));
            Assert.All(second, b => Assert.True(b.transform.position.y < -1.8f));
        }

        // A path the way MapController.CreatePath builds one: an inactive object with a Spline over child node transforms.
        static Spline MakePath(params Vector3[] nodes)
        {
            var go = new GameObject("Path");
            go.SetActive(false);
            var spline = go.AddComponent<Spline>();
            spline.nodeMode = Spline.ControlNodeMode.UseArray;
            spline.splineNodesTransform = new Transform[nodes.Length];
            for (int i = 0; i < nodes.Length; i++)
            {
                var node = new GameObject("Node " + i).transform;
                node.parent = spline.transform;
                node.localPosition = nodes[i];
                spline.splineNodesTransform[i] = node;
            }
            return spline;
        }

        [Fact]
        public void LandingEnemyFollowsItsSplinePathWithSplineAnimatorToTheLastNode()
        {
            var path = MakePath(new Vector3(1f, 1f, 0f), new Vector3(2f, 3f, 0f), new Vector3(1f, 5f, 0f));
            var go = new GameObject("EnemyLanding");
            go.SetActive(false);
            var rotation = new GameObject("Rotation").transform;
            rotation.SetParent(go.transform);
            var shadow = new GameObject("Shadow").transform;
            shadow.SetParent(go.transform);
            var animator = go.AddComponent<SplineAnimator>();
            animator.spline = path;
            animator.speed = 0.5f; // the whole path in 2 s
            var landing = go.AddComponent<EnemyLanding>();
            TestScene.Set(landing, "tranRotation", rotation);
            TestScene.Set(landing, "tranShadow", shadow);
            go.SetActive(true);

            FrameLoop.Step(0.05f);
            Assert.True(Vector3.Distance(new Vector3(1f, 1f, 0f), go.transform.position) < 0.2f);
            float lastY = go.transform.position.y;
            for (int i = 0; i < 19; i++)
            {
                FrameLoop.Step(0.05f);
                Assert.True(go.transform.position.y > lastY);
                lastY = go.transform.position.y;
            }
            // Half way (1 s) along this symmetric path is its middle node.
            Assert.True(Vector3.Distance(new Vector3(2f, 3f, 0f), go.transform.position) < 0.01f);
            // There it heads straight up (+90 in the animator's convention), and the shadow turns with it.
            Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, 180f), rotation.rotation) < 5f);
            Assert.True(Quaternion.Angle(rotation.rotation, shadow.rotation) < 0.01f);

            for (int i = 0; i < 30; i++) FrameLoop.Step(0.05f);
            Assert.True(Vector3.Distance(new Vector3(1f, 5f, 0f), go.transform.position) < 1e-3f);
        }

        // Nodes evenly spaced on a line: progress p of the path is at y = 1 + 4p.
        [Theory]
        [InlineData(WrapMode.Loop, 2f)]     // 1.25 starts over: 0.25
        [InlineData(WrapMode.PingPong, 4f)] // 1.25 comes back: 0.75
        public void PathProgressPastTheEndFollowsTheWrapMode(WrapMode mode, float expectedY)
        {
            var path = MakePath(new Vector3(2f, 1f, 0f), new Vector3(2f, 2f, 0f), new Vector3(2f, 3f, 0f), new Vector3(2f, 4f, 0f), new Vector3(2f, 5f, 0f));
            var go = new GameObject("BattleBreak");
            go.AddComponent<SplineAnimator>();
            var piece = go.AddComponent<BattleBreakeMove>();
            piece.InitInfo(path, mode, 0.5f);

            // GameController calls UpdateEnemy on each battle-break piece every frame.
            for (int i = 0; i < 50; i++) { FrameLoop.Step(0.05f); piece.UpdateEnemy(); }
            Assert.Equal(2f, go.transform.position.x, 3);
            Assert.Equal(expectedY, go.transform.position.y, 1);
        }
    }
}
