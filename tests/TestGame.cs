using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RagPong.Tests
{
    /// <summary>
    /// The real Game1 with its built content, driven a frame at a time: RunOneFrame runs
    /// Initialize and LoadContent on a real GraphicsDevice, then each Frame holds the given keys
    /// through MonoGame's internal Keyboard.SetKeys and calls Update and Draw. A test leaves its
    /// game undisposed: Game.Dispose shuts MonoGame's sound down, and the next game's sounds then
    /// fail to load.
    /// </summary>
    class TestGame : Game1
    {
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        TimeSpan total;

        public TestGame()
        {
            MediaPlayer.Stop();
            RunOneFrame();
        }

        /// <summary>
        /// No time passes unless milliseconds is given, so the ball and the spawn timer stand
        /// still while keys are tried.
        /// </summary>
        public void Frame(params Keys[] held) { Frame(0, held); }

        public void Frame(int milliseconds, params Keys[] held)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(held) });
            TimeSpan elapsed = TimeSpan.FromMilliseconds(milliseconds);
            total += elapsed;
            GameTime time = new GameTime(total, elapsed);
            Update(time);
            Draw(time);
        }

        /// <summary>
        /// Each key goes down for one frame and comes up on the next.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Frame(key);
                Frame();
            }
        }

        public T Get<T>(string name) { return (T)field(name).GetValue(this); }
        public void Set(string name, object value) { field(name).SetValue(this, value); }
        public bool ShouldExit { get { return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); } }

        internal ball Ball { get { return Get<ball>("pBall"); } }
        internal player Left { get { return Get<player>("lPlayer"); } }
        internal player Right { get { return Get<player>("rPlayer"); } }
        internal powerUp[] Ups { get { return Get<powerUp[]>("ups"); } }
        internal GraphicsDeviceManager Graphics { get { return Get<GraphicsDeviceManager>("graphics"); } }

        static FieldInfo field(string name) { return typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance); }
    }
}
