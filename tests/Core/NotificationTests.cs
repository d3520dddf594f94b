/*
 * Registers several observers with NotificationCentre and checks how a post is delivered.
 * Duplicate registration is expected to give one call, a disabled observer still receives the
 * post, and a destroyed one does not break it. Of two handlers the one taking a Notification is
 * expected to run, and a null-sender HideGuiEvent should hide a label that carries HiddenGUI.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Core
{
    public class NotificationTests : GameTest
    {
        class Listener : MonoBehaviour { public int calls; void OnPing() => calls++; }
        /// <summary>
        /// Special inherits the parameterless OnPing and adds one taking a Notification; only the
        /// latter is expected to run, so its calls stay at zero.
        /// </summary>
        class Special : Listener { public Notification got; void OnPing(Notification n) => got = n; }

        [Fact]
        public void PostCallsEachLiveObserversMostDerivedHandlerOnce()
        {
            var label = new GameObject("label").AddComponent<dfLabel>();
            label.gameObject.AddComponent<HiddenGUI>();
            var plain = new GameObject("a").AddComponent<Listener>();
            var special = new GameObject("b").AddComponent<Special>();
            var gone = new GameObject("c").AddComponent<Listener>();
            // plain is registered twice but is expected to be called once.
            foreach (var o in new Listener[] { plain, plain, special, gone }) NotificationCentre.AddObserver(o, "OnPing");
            // plain is disabled, and is still expected to be called.
            plain.enabled = false;
            // gone is destroyed before the post, which must still reach the others.
            Object.DestroyImmediate(gone.gameObject);

            var data = new Dictionary<string, object> { { "k", 1 } };
            NotificationCentre.PostNotification(plain, "OnPing", data);
            // This post has a null sender and no data; it is expected to hide the label.
            NotificationCentre.PostNotification(null, StaticGlobals.HideGuiEvent);

            Assert.Equal(1, plain.calls);
            Assert.Equal(0, special.calls);
            Assert.Same(plain, special.got.sender);
            Assert.Same(data, special.got.data);
            Assert.False(label.IsVisible);
        }
    }
}
