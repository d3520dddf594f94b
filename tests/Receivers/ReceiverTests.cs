/*
 * Checks the components that display notifications or drive music. Each test builds the receiver
 * and its sender in one EngineHost.Build, and after the sender acts it reads a label or an FMOD
 * parameter. Label<T> supplies the shared display: a dfLabel plus a T receiver whose public label
 * field is set by reflection. The tests then step or run the engine for measured times and compare
 * the label's visibility and text with the expected timing.
 */
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;
using Xunit;

namespace Receivers
{
    // Job 18: the receivers of the on-screen and music notifications, each reached from the game's posting component.
    public class ReceiverTests : GameTest
    {
        /// <summary>
        /// T must declare a public instance field named label; otherwise GetField returns null and
        /// the SetValue call throws.
        /// </summary>
        static dfLabel Label<T>() where T : MonoBehaviour
        {
            dfLabel label = null;
            EngineHost.Build(() =>
            {
                label = new GameObject("Label").AddComponent<dfLabel>();
                typeof(T).GetField("label").SetValue(label.gameObject.AddComponent<T>(), label);
            });
            return label;
        }

        [Fact]
        public void DisplayTextShowsItsTextForTwoSecondsAndItsDeactivationHidesIt()
        {
            var label = Label<TextBox>();
            ActivatorWrapper lever = null;
            EngineHost.Build(() =>
            {
                var text = new GameObject("Sign").AddComponent<DisplayText>();
                text.text = "Jump!";
                // The lever's single parameter set lists the DisplayText, so StartActivation
                // reaches it.
                lever = new GameObject("Lever").AddComponent<ActivatorWrapper>();
                lever.activated = new List<IActivator.IActivatedParameterSet>
                    { new IActivator.IActivatedParameterSet { activatedObjects = new List<IActivated> { text } } };
            });
            // The label is visible one step after activation and still at 1.9 s, but hidden by 2.1
            // s, which brackets a two-second display.
            Assert.False(label.IsVisible);
            lever.StartActivation();
            EngineHost.Step();
            Assert.True(label.IsVisible);
            Assert.Equal("Jump!", label.Text);
            EngineHost.Run(1.9f);
            Assert.True(label.IsVisible);
            EngineHost.Run(0.2f);
            Assert.False(label.IsVisible);

            // Deactivating one step after activation must hide the label at once, and it stays
            // hidden for the next three seconds.
            lever.StartActivation();
            EngineHost.Step();
            lever.StartDeactivation();
            Assert.False(label.IsVisible);
            EngineHost.Run(3);
            Assert.False(label.IsVisible);
        }

        [Fact]
        public void TimedPuzzleCountdownRunsToZeroAndAPlayerDeathEndsIt()
        {
            var label = Label<PuzzleTimer>();
            IActivatedTimedPuzzle puzzle = null;
            // The countdown starts from timer, here 5, and the label shows whole seconds.
            EngineHost.Build(() => { puzzle = new GameObject("Puzzle").AddComponent<IActivatedTimedPuzzle>(); puzzle.timer = 5; });
            puzzle.Activate();
            EngineHost.Step();
            Assert.True(label.IsVisible);
            Assert.Equal("5", label.Text);
            EngineHost.Run(2.5f);
            // 3 after 2.5 s; after a further 2.6 s, 5.1 s in all, it reads 0 and the label is
            // hidden.
            Assert.Equal("3", label.Text);
            EngineHost.Run(2.6f);
            Assert.Equal("0", label.Text);
            Assert.False(label.IsVisible);

            puzzle.Activate();
            EngineHost.Step();
            Assert.True(label.IsVisible);
            // A second countdown is ended by the death notification: within a second the label is
            // hidden and reads 5 again rather than a counted-down value.
            NotificationCentre.PostNotification(null, StaticGlobals.SlinkiDeathEvent);
            EngineHost.Run(1);
            Assert.False(label.IsVisible);
            Assert.Equal("5", label.Text);
        }

        [Fact]
        public void PlayerHealthShowsOnEachHurtAndZeroAfterAnInstantDeath()
        {
            var label = Label<HealthCounter>();
            // A 40-wide floor with its top at y 0.
            PlayerPrefab.Box(new Vector3(0, -0.5f, 0), new Vector3(40, 1, 0));
            var player = PlayerPrefab.Spawn(0);
            EngineHost.Step();
            // Called after the first step; the hazards below need the player's interactions on.
            player.GetComponent<PlayerController>().EnableAllInteractions();
            // Each hazard is a trigger DamageBox placed at the player's current position.
            DamageBox Hazard(DamageData.DamageType type)
            {
                var box = new GameObject("Hazard");
                box.transform.position = player.transform.position;
                box.AddComponent<BoxCollider>().isTrigger = true;
                var damage = box.AddComponent<DamageBox>();
                damage.damage = type;
                return damage;
            }
            var spikes = Hazard(DamageData.DamageType.Simple);
            EngineHost.Run(0.04f);  // HitBox hurts on trigger stay
            // One simple hit takes health from 3 to 2; the text is current over maximum.
            Assert.Equal("2/3", label.Text);
            Object.Destroy(spikes.gameObject);
            EngineHost.Run(2);
            Hazard(DamageData.DamageType.InstantDeath);
            EngineHost.Run(0.04f);
            // An instant death shows 0/3.
            Assert.Equal("0/3", label.Text);
        }

        [Fact]
        public void ChangingMusicEventSetsTheMusicParameterThenZero()
        {
            FMOD_StudioEventEmitter music = null;
            GameObject zone = null;
            EngineHost.Build(() =>
            {
                music = new GameObject("Music").AddComponent<FMOD_StudioEventEmitter>();
                // MusicPlayer points at the same emitter that Tension reads.
                music.gameObject.AddComponent<MusicPlayer>().music = music;
                var change = (zone = new GameObject("Zone")).AddComponent<ChangingMusicEvent>();
                change.parName = "Tension";
                change.values = new[] { 0.51f };
            });
            float Tension() { music.getParameter("Tension").getValue(out var v); return v; }
            zone.SendMessage("Change");
            // The first Change sets the single value, 0.51; the second finds no value left and
            // sets 0.
            Assert.Equal(0.51f, Tension());
            zone.SendMessage("Change");  // out of values: an int 0
            Assert.Equal(0f, Tension());
        }
    }
}
