/*
 * Gives each test a fresh SDK: the constructor deletes the saved configs, clears static chat and
 * event state, and restarts engine and bootstrap. Helpers then apply input inside single engine
 * frames and read back what was drawn.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using BattleRight.Core;
using BattleRight.SDK;
using BattleRight.SDK.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the SDK as the host does, on a clean config folder, and drives it with
    /// frames of the stand-in engine.
    /// </summary>
    public abstract class SdkTest
    {
        protected static readonly string Configs = Path.Combine(AppContext.BaseDirectory, "Configs");
        /// <summary>
        /// Set by OnSaveConfig; CloseAndWaitForSave resets it before closing, so only the save from
        /// that close counts.
        /// </summary>
        private readonly ManualResetEventSlim _saved = new();

        protected SdkTest()
        {
            if (Directory.Exists(Configs)) Directory.Delete(Configs, true);
            GameChat.ChatIsFocused = false;
            MainMenu.OnStateChange = null;
            MenuSkin.OnGuiSkinChanged = null;
            Restart();
        }

        protected bool IsOpen => Engine.Drawn.Count > 0;

        protected void Restart()
        {
            Engine.Reset();
            Bootstrap.Init();
            // Hooked after Init on every restart, so the save signal always reaches this test's
            // event.
            MainMenu.OnSaveConfig = () => _saved.Set();
        }

        protected static void Frame(Action input = null)
        {
            input?.Invoke();
            Engine.Frame();
        }

        protected static void Click(string text) => Frame(() => Engine.Click(text));

        protected static void Drag(float x, float y, float dx, float dy) =>
            Frame(() => Engine.Drag(new Vector2(x, y), new Vector2(dx, dy)));

        protected static void PressMenuKey() => Frame(() => Engine.Press(KeyCode.Insert));

        protected static string Window => Engine.Drawn.FirstOrDefault(x => x.StartsWith("window"));

        /// <summary>Closes the open window and waits for the save that closing starts.</summary>
        protected void CloseAndWaitForSave()
        {
            _saved.Reset();
            PressMenuKey();
            Assert.True(_saved.Wait(5000), "OnSaveConfig was not raised");
            // Saving can still be set when the event fires; waiting for it to clear keeps the next
            // step from meeting a save in progress.
            SpinWait.SpinUntil(() => !MainMenu.Instance.Saving);
        }
    }
}
