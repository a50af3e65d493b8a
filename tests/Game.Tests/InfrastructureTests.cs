/*
 * Tests the event queue, the HTTP envelope and panel lookup outside any battle. Host.Reset and
 * Host.Frame drive frames by hand, which makes next-frame delivery and end-of-frame destruction
 * visible.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Records the name of each event it receives, in arrival order.
    /// </summary>
    public class Listener : MonoBehaviour
    {
        public readonly List<string> Got = new List<string>();
        public void OnTime(ServerTimeEvent e) => Got.Add("time");
        public void OnUser(UserInfoEvent e) => Got.Add("user");
    }

    // The shared classes the jobs rest on: event queue, HTTP envelope, panel lookup.
    public class InfrastructureTests
    {
        [Fact]
        public void EventsArriveNextFrameInOrderAndSkipDestroyedListeners()
        {
            Host.Reset();
            var listener = new GameObject("listener").AddComponent<Listener>();
            EventManager.Instance.AddListener<ServerTimeEvent>(listener.OnTime);
            EventManager.Instance.AddListener<UserInfoEvent>(listener.OnUser, true);
            // The queued events reach listeners only on the next frame, in queue order, whatever
            // the order of registration.
            EventManager.Instance.QueueEvent(new UserInfoEvent(null, 0));
            EventManager.Instance.QueueEvent(new ServerTimeEvent());
            Assert.Empty(listener.Got);
            Host.Frame();
            Assert.Equal(new[] { "user", "time" }, listener.Got);

            // The destruction takes effect at the end of the frame, so a frame runs before the
            // next event is queued.
            Object.Destroy(listener.gameObject);
            Host.Frame();
            EventManager.Instance.QueueEvent(new ServerTimeEvent());
            Host.Frame();
            Assert.Equal(2, listener.Got.Count);
        }

        [Fact]
        public void PlainCallbacksRunOnSuccessOnlyAndFailuresShowTheirCode()
        {
            using var play = new Play();
            // Without a token the call fails, so the plain callback never runs and a tip shows the
            // failure instead.
            HttpManager.TOKEN = null;
            bool called = false;
            Response answer = null;
            HttpManager.Post<View.UserInfo>(GameConfig.UserInfo, info => called = true);
            Host.Run(0.5f);
            Assert.False(called);
            Assert.Equal("Your session has expired. Please log in again.", TipsManager.Instance.note.text);

            // An unreachable base URL makes the response carry network_error rather than throw.
            HttpManager.BaseUrl = "http://127.0.0.1:1";
            HttpManager.PostWithResp(GameConfig.UserLogin, null, resp => answer = resp);
            Assert.True(Host.RunUntil(() => answer != null, 5f));
            Assert.Equal(Code.network_error, answer.code);
        }

        [Fact]
        public void PanelsAreFoundHiddenAndForgottenOnceDestroyed()
        {
            Host.Reset();
            var panel = new GameObject("mail");
            panel.SetActive(false);
            var mail = panel.AddComponent<MailUI>();
            // The lookup also finds a panel whose object is inactive.
            Assert.Same(mail, UIManager.Instance.Get<MailUI>());
            Object.Destroy(panel);
            Host.Frame();
            Assert.Null(UIManager.Instance.Get<MailUI>());
        }
    }
}
