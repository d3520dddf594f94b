/*
 * Checks the gameplay camera in the level kit's scene: how it frames the spawned player, how it
 * blends to an ActivatedCameraFocus and back, and how it shakes. It also checks that
 * ActivateCamera turns on a camera that FaceCamera then turns a leaf toward. Level must run first
 * in the first two tests, because it sets cam and follower and waits out the spawn.
 */
using UnityEngine;
using Xunit;

namespace Cameras
{
    // Job 7: CameraBehavior with the level's checkpoint and spawned player, attention points, shake; FollowSlinki;
    // ActivateCamera; FaceCamera.
    public class CameraTests : GameTest
    {
        static readonly float Z = KinematicController.zPlane;
        CameraBehavior cam;
        FollowSlinki follower;

        // The level kit's scene with a FollowSlinki, stepped until the spawn has ended.
        GameObject Level()
        {
            new LevelKit(more: () => follower = new GameObject("Follower").AddComponent<FollowSlinki>());
            cam = StaticGlobals.GameplayCamera;
            // Before any step, the camera is expected 40 units in front of the play plane at
            // height 1.96.
            Assert.Equal(new Vector3(0, 1.96f, Z - 40), cam.transform.position);
            EngineHost.Run(3);
            // Three seconds let the spawn finish before the player is returned.
            return StaticGlobals.Slinki;
        }

        /// <summary>
        /// Viewport coordinates run from 0 to 1 across the screen, so 0.5 is the center.
        /// </summary>
        static Vector3 Seen(GameObject go) => Camera.main.WorldToViewportPoint(go.transform.position);

        [Fact]
        public void FollowsTheSpawnedPlayerFramingItAheadOfItsRun()
        {
            var player = Level();
            Assert.Equal(player.transform.position, follower.transform.position);
            Assert.Equal(0.5f, Seen(player).x, 2);
            Assert.Equal(0.5f, Seen(player).y, 2);
            // With full right input for four seconds, the player is expected past x 20 and left of
            // center, between 0.38 and 0.45, so the camera shows more space ahead of the run.
            Input.SetAxis("Horizontal", 1);
            EngineHost.Run(4);
            Assert.True(player.transform.position.x > 20);
            Assert.InRange(Seen(player).x, 0.38f, 0.45f);
        }

        [Fact]
        public void BlendsTowardAnAttentionPointAndBackAndShakesAroundItsPlace()
        {
            Level();
            var start = cam.transform.position;
            var focus = new GameObject("Focus").AddComponent<ActivatedCameraFocus>();
            focus.transform.position = new Vector3(12, 8, Z);
            // With an activated period of 3, the camera is expected past (8, 5) toward the focus
            // at (12, 8) after 2.5 s, and within 0.1 of its start six seconds later.
            focus.activatedPeriod = 3;
            focus.Activate();
            EngineHost.Run(2.5f);
            Assert.True(cam.transform.position.x > 8 && cam.transform.position.y > 5);
            EngineHost.Run(6);
            Assert.True(Vector3.Distance(start, cam.transform.position) < 0.1f);
            cam.Shake(0.5f);
            float most = 0;
            // Over 25 steps, the largest vertical offset from the start is recorded; a 0.5 shake
            // is expected to move the camera more than 0.5, then settle back within five seconds.
            for (int i = 0; i < 25; i++) { EngineHost.Step(); most = Mathf.Max(most, Mathf.Abs(cam.transform.position.y - start.y)); }
            Assert.True(most > 0.5f);
            EngineHost.Run(5);
            Assert.True(Vector3.Distance(start, cam.transform.position) < 0.1f);
        }

        [Fact]
        public void ActivateCameraTurnsOnACameraAndLeavesItSeesFaceIt()
        {
            var go = new GameObject("Cam") { tag = "MainCamera" };
            go.transform.position = new Vector3(3, 0, -10);
            // The camera starts disabled, and FaceCamera is expected to stay off until
            // ActivateCamera turns the camera on.
            go.AddComponent<Camera>().enabled = false;
            var act = go.AddComponent<ActivateCamera>();
            var leaf = new GameObject("Leaf");
            leaf.AddComponent<MeshRenderer>();
            var face = leaf.AddComponent<FaceCamera>();
            EngineHost.Run(0.1f);
            Assert.False(face.enabled);
            act.Activate();
            EngineHost.Run(0.1f);
            // The leaf is at the origin, so the normalized camera position (3, 0, -10) is the
            // direction to the camera that its forward is expected to match.
            Assert.True(Vector3.Distance(new Vector3(3, 0, -10).normalized, leaf.transform.forward) < 0.01f);
        }
    }
}
