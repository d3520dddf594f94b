/*
 * Drives a spawned player prefab with simulated input and engine steps, and checks its controller,
 * arm and boomerang through visible results: position, facing, grounded state, animator flags and
 * what the boomerang hits. Each test builds its own floor and props with the PlayerPrefab helpers,
 * spawns the player and lets the engine settle with a short Run. It then alternates input changes,
 * made through Input or Press, with Step or Run calls and asserts after each phase. Later phases
 * start from the state the earlier ones leave, so the order of steps within a test matters.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Player
{
    // Jobs 1-3: the player prefab's PlayerController driven through Controls, Arm and Boomerang.
    public class PlayerTests : GameTest
    {
        /// <summary>
        /// Aim targets use this z so they lie in the same plane as the controller's movement.
        /// </summary>
        static readonly float Z = KinematicController.zPlane;

        /// <summary>
        /// A box centred at y -0.5 and one unit tall, so its top is at y 0, and 100 wide so runs
        /// and throws stay over it.
        /// </summary>
        GameObject Floor() => PlayerPrefab.Box(new Vector3(0, -0.5f, 0), new Vector3(100, 1, 0));

        [Fact]
        public void RunsTurnsAndJumpsHigherWhileJumpIsHeld()
        {
            Floor();
            var player = PlayerPrefab.Spawn(0);
            var kin = player.GetComponent<KinematicController>();
            // One second of full left input must carry the player past x -4 and turn its forward
            // vector to point left.
            Input.SetAxis("Horizontal", -1);
            EngineHost.Run(1);
            Assert.True(kin.isGrounded);
            Assert.True(player.transform.position.x < -4, "ran left");
            Assert.True(player.transform.forward.x < -0.9f, "faces left");

            Input.SetAxis("Horizontal", 0);
            Input.SetButton("Jump", true);
            // Jump is held for 60 steps; peak records the greatest height above y 1 reached in
            // that time.
            float peak = 0;
            for (int i = 0; i < 60; i++) { EngineHost.Step(); peak = Mathf.Max(peak, player.transform.position.y - 1); }
            Assert.True(peak > 2.4f, "a tap reaches jumpHeight 2, a held jump more: " + peak);
            Input.SetButton("Jump", false);
            // After Jump is released, one second must bring the player back to the ground.
            EngineHost.Run(1);
            Assert.True(kin.isGrounded);

            // Held on, a jump that lands while its boost lasts doesn't repeat, nor on the menus' light player.
            var light = PlayerPrefab.Spawn(10);
            // The second player has its full controller swapped for the light one, which gets the
            // Ledge child. Both controllers get an ascendingMaxTime of 5, so each jump lands while
            // its boost still lasts.
            Object.DestroyImmediate(light.GetComponent<PlayerController>());
            var pcl = light.AddComponent<PlayerControllerLight>();
            pcl.ledgeDetector = light.transform.Find("Ledge");
            pcl.ascendingMaxTime = player.GetComponent<PlayerController>().ascendingMaxTime = 5;
            // Half a second lets the new controller settle before Jump is held.
            EngineHost.Run(0.5f);
            Input.SetButton("Jump", true);
            // Jump stays held for four seconds; both players must be grounded at the end, so
            // neither jumped again on landing.
            EngineHost.Run(4);
            Assert.True(kin.isGrounded && light.GetComponent<KinematicController>().isGrounded);
        }

        [Fact]
        public void TouchDpadAndJumpButtonReachAPlayerSpawnedAfterTheGui()
        {
            // The GUI, dpad and jump button all exist before the player does, so this checks that
            // their input still reaches a Controls component created later.
            dfContinuousButton right = null, jump = null;
            EngineHost.Build(() =>
            {
                new GameObject("GUI").AddComponent<dfGUIManager>();
                var dpad = new GameObject("Dpad").AddComponent<DpadEvents>();
                dpad.leftButton = new GameObject("Left").AddComponent<dfContinuousButton>();
                dpad.rightButton = right = new GameObject("Right").AddComponent<dfContinuousButton>();
                var jumper = new GameObject("JumpButton").AddComponent<JumpButtonEvents>();
                jumper.jumpButton = jump = new GameObject("Jump").AddComponent<dfContinuousButton>();
            });
            EngineHost.Step();  // the GUI's Start posts HorizontalInput and VerticalInput
            Floor();
            var player = PlayerPrefab.Spawn(0);
            var controls = player.GetComponent<Controls>();

            // HostHover(true) keeps the right button pressed; after half a second movementPosition
            // must be 1 and the player past x 2.
            right.HostHover(true);
            EngineHost.Run(0.5f);
            Assert.Equal(1, controls.movementPosition);
            Assert.True(player.transform.position.x > 2, "ran right");
            right.HostHover(false);
            // Pressing the jump button instead must set jumpStay within 0.3 s and lift the player
            // above y 2.
            jump.HostHover(true);
            EngineHost.Run(0.3f);
            Assert.True(controls.jumpStay);
            Assert.True(player.transform.position.y > 2, "jumped");

            // Disabling Controls must clear jumpStay at once, with no step in between.
            controls.enabled = false;
            Assert.False(controls.jumpStay);
        }

        [Fact]
        public void ThrownIntoAGrabbableWallItSticksThePlayerZipsHangsAndLetsGo()
        {
            Floor();
            // A wall tagged Grabbable, 1 wide and 6 tall and centred at x 6, so its left face is
            // at x 5.5.
            var wall = PlayerPrefab.Box(new Vector3(6, 3, 0), new Vector3(1, 6, 0), "Grabbable");
            PlayerPrefab.Cursor();
            var player = PlayerPrefab.Spawn(0);
            var arm = player.GetComponentInChildren<Arm>();
            var kin = player.GetComponent<KinematicController>();
            var animator = player.GetComponent<Animator>();
            EngineHost.Run(0.1f);

            // Aiming at the wall's centre must point boomerangDir along +x.
            PlayerPrefab.Aim(new Vector3(6, 3, Z));
            Assert.True(arm.boomerangDir.x > 0.9f);
            Press("Fire1");  // thrown on release
            // Gives the boomerang up to 30 steps to reach the wall; the loop stops on the first
            // step where it sticks.
            for (int i = 0; i < 30 && !arm.isStuck; i++) EngineHost.Step();
            Assert.True(arm.isStuck);
            // It sticks on the wall's left face: stuckDir is Vector3.left, the wall is its parent
            // and its x is 5.5 to three decimals.
            Assert.Equal(Vector3.left, arm.stuckDir.Value);
            Assert.Same(wall.transform, arm.Boomerang.transform.parent);
            Assert.Equal(5.5f, arm.Boomerang.transform.position.x, 3);

            EngineHost.Run(0.5f);  // zips to the wall and hangs there, the boomerang back in hand
            Assert.True(animator.GetBool("stuck"));
            Assert.True(arm.Boomerang.inHand);
            // The player ends at x 5 to one decimal, half a unit short of the face.
            Assert.Equal(5, player.transform.position.x, 1);
            // Hanging means no drift: y must be unchanged after another 0.52 s.
            float y = player.transform.position.y;
            EngineHost.Run(0.52f);
            Assert.Equal(y, player.transform.position.y, 3);

            Press("Fire2");  // lets go with a slingshot kick away from the wall
            Assert.False(animator.GetBool("stuck"));
            // A negative horizontalSpeed is the kick to the left, away from the wall.
            Assert.True(kin.horizontalSpeed < 0);
            EngineHost.Run(2);
            Assert.True(kin.isGrounded);
            // The player must land left of x 4.
            Assert.True(player.transform.position.x < 4);

            Press("Fire1");  // stuck again; holding Fire1 cancels the zip, whose catch the release doesn't throw
            for (int i = 0; i < 30 && !arm.isStuck; i++) EngineHost.Step();
            // The 0.06 s wait and the 0.1 s hold put the Fire1 press during the zip; 0.3 s after
            // release the boomerang must still be in hand.
            EngineHost.Run(0.06f);
            Input.SetButton("Fire1", true);
            EngineHost.Run(0.1f);
            Input.SetButton("Fire1", false);
            EngineHost.Run(0.3f);
            Assert.True(arm.Boomerang.inHand);
        }

        [Fact]
        public void SlingshotFlingsThePlayerTowardTheBoomerangOncePerAirtime()
        {
            Floor();
            // A reach of 6 caps the boomerang's distance from the arm, checked below with a 0.01
            // tolerance.
            PlayerPrefab.Cursor(reach: 6);
            var player = PlayerPrefab.Spawn(0);
            var arm = player.GetComponentInChildren<Arm>();
            var kin = player.GetComponent<KinematicController>();
            EngineHost.Run(0.1f);

            // Aimed up and to the right, well beyond the reach.
            PlayerPrefab.Aim(new Vector3(20, 20, Z));
            Press("Fire1");
            EngineHost.Run(0.3f);
            var start = player.transform.position;
            // Out no farther than the cursor's reach.
            Assert.True(Vector3.Distance(arm.Boomerang.transform.position, arm.transform.position) <= 6.01f);
            Assert.True(arm.Boomerang.isFlying);
            // Fire2 while the boomerang flies must clear canSlingshot at once and make both speeds
            // positive, toward the boomerang.
            Press("Fire2");
            Assert.False(arm.canSlingshot);
            Assert.True(kin.verticalSpeed > 0 && kin.horizontalSpeed > 0);
            EngineHost.Run(0.3f);
            // After 0.3 s the player must be more than 2 higher and more than 1 further right than
            // when Fire2 was pressed, with the boomerang back in hand.
            Assert.True(player.transform.position.y > start.y + 2 && player.transform.position.x > start.x + 1);
            Assert.True(arm.Boomerang.inHand);
            // canSlingshot comes back only after landing, which is the once-per-airtime rule.
            EngineHost.Run(2);
            Assert.True(kin.isGrounded && arm.canSlingshot);
        }

        [Fact]
        public void ALeverHitByTheBoomerangIsPulledAndActivatesItsTarget()
        {
            Floor();
            PlayerPrefab.Cursor();
            // The door starts inactive, and its ActivateGameObject is the lever's only activated
            // object, so door.activeSelf shows that the lever fired.
            var door = new GameObject("Door");
            var opens = door.AddComponent<ActivateGameObject>();
            door.SetActive(false);
            var lever = PlayerPrefab.Box(new Vector3(5, 2, 0), new Vector3(1, 1, 0));
            lever.AddComponent<Animation>();
            lever.AddComponent<PullableObject>();
            lever.AddComponent<Lever>().activated = new List<IActivator.IActivatedParameterSet> {
                new IActivator.IActivatedParameterSet { activatedObjects = new List<IActivated> { opens } } };
            var player = PlayerPrefab.Spawn(0);
            var arm = player.GetComponentInChildren<Arm>();
            EngineHost.Run(0.1f);

            PlayerPrefab.Aim(new Vector3(5, 2, Z));
            Press("Fire1");
            EngineHost.Run(0.5f);
            // Half a second after the throw, the door must be active, PullableObject disabled and
            // the boomerang back in hand without having stuck.
            Assert.True(door.activeSelf);
            Assert.False(lever.GetComponent<PullableObject>().enabled);
            Assert.True(arm.Boomerang.inHand && !arm.isStuck);
        }

        // A body on the floor at x with a HealthSystem of hp and a trigger HitBox child.
        static GameObject Mortal(float x, int hp)
        {
            // Two units tall and centred at y 1, so it stands on a floor whose top is at y 0.
            var go = PlayerPrefab.Box(new Vector3(x, 1, 0), new Vector3(1, 2, 0));
            var hitBox = new GameObject("HitBox");
            hitBox.transform.SetParent(go.transform, false);
            // The trigger collider on the HitBox child is what the tests below reach through
            // GetComponentInChildren.
            hitBox.AddComponent<BoxCollider>().isTrigger = true;
            hitBox.AddComponent<HitBox>();
            var health = go.AddComponent<HealthSystem>();
            // The HealthSystem's mesh is a new MeshRenderer with a Diffuse material.
            health.maxHp = hp; health.mesh = go.AddComponent<MeshRenderer>();
            health.mesh.sharedMaterial = new Material(Shader.Find("Diffuse"));
            return go;
        }

        [Fact]
        public void TheBoomerangHurtsWhatHasHealthThroughItsHitBoxAndComesBack()
        {
            GameObject enemy = null, crate = null, shield = null;
            // Through more, the level gets an enemy with 1 hp worth 200 points at x 5. It also
            // gets a crate with 2 hp at x -5, with a child shield at x -4 on the crate's side
            // nearer x 0.
            var kit = new LevelKit(more: () =>
            {
                (enemy = Mortal(5, 1)).AddComponent<AddScoreOnDeath>().pointsToAdd = "200";
                (crate = Mortal(-5, 2)).AddComponent<Box>();
                shield = PlayerPrefab.Box(new Vector3(-4, 1, 0), new Vector3(0.5f, 2, 0));
                shield.transform.parent = crate.transform;
            });
            PlayerPrefab.Cursor();
            // Two seconds let the level and its player settle before any aiming.
            EngineHost.Run(2);
            var arm = LevelKit.Slinki.GetComponentInChildren<Arm>();
            // Each throw aims at height 1.5 and waits one second, and the boomerang must then be
            // back in hand.
            void Throw(float x)
            {
                PlayerPrefab.Aim(new Vector3(x, 1.5f, Z));
                Press("Fire1");
                EngineHost.Run(1);
                Assert.True(arm.Boomerang.inHand);
            }
            Throw(5);
            // A dead enemy has its HitBox collider disabled, and the score has grown by the 200 in
            // pointsToAdd.
            Assert.True(enemy.GetComponentInChildren<HitBox>().collider.enabled == false, "died");
            Assert.Equal(200, kit.Info.CurrentScore);
            Throw(-5);  // the crate's shield turns it back
            // The shield takes the first crate throw, so the crate keeps both hp.
            Assert.Equal(2, crate.GetComponent<HealthSystem>().currentHp);
            // With the shield's collider off, two throws take the crate's 2 hp; Unity's == null
            // then reports it destroyed.
            shield.collider.enabled = false;
            Throw(-5);
            EngineHost.Run(1);
            Throw(-5);
            Assert.True(crate == null);

            // After an instant death and 3.5 s, the old arm must be gone and LevelKit.Slinki, read
            // again, must have Controls enabled.
            LevelKit.Hit(DamageData.DamageType.InstantDeath);
            EngineHost.Run(3.5f);
            Assert.True(arm == null && LevelKit.Slinki.GetComponent<Controls>().enabled);
        }

        [Fact]
        public void TheCursorIconShowsAndTurnsToTheSlingSpriteWhileASlingshotIsReady()
        {
            Floor();
            var cursor = PlayerPrefab.Cursor();
            Camera.main.gameObject.AddComponent<CameraBehavior>().enabled = false;  // only GameplayCamera's lookup
            var canvas = new GameObject("Canvas").AddComponent<Canvas>();
            var iconObject = new GameObject("Icon");
            iconObject.transform.parent = canvas.transform;
            var image = iconObject.AddComponent<UnityEngine.UI.Image>();
            var icon = cursor.icon = iconObject.AddComponent<CursorIcon>();
            // Two distinct sprites, so Assert.Same can tell which one the Image shows.
            icon.defaultCursor = new Sprite(); icon.slingCursor = new Sprite();
            var arm = PlayerPrefab.Spawn(0).GetComponentInChildren<Arm>();
            EngineHost.Run(0.1f);
            // After 0.1 s the icon must be shown and the system cursor hidden.
            Assert.True(iconObject.activeSelf && !Screen.showCursor);
            Assert.Same(icon.defaultCursor, image.sprite);

            PlayerPrefab.Aim(new Vector3(3, 4, Z));
            Assert.True(cursor.aimPoint == new Vector3(3, 4, Z));
            // One step after the throw, the Image shows slingCursor and aimPoint follows the
            // icon's position.
            Press("Fire1");
            EngineHost.Step();
            Assert.Same(icon.slingCursor, image.sprite);
            Assert.True(cursor.aimPoint == iconObject.transform.position);
            // Once the boomerang is back in hand, the sprite reverts to defaultCursor.
            EngineHost.Run(1);
            Assert.True(arm.Boomerang.inHand);
            Assert.Same(icon.defaultCursor, image.sprite);
        }
    }
}
