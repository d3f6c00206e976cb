using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Xunit;
using Neo = TomShane.Neoforce.Controls;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Hideout.Tests
{
    /// <summary>
    /// Drives a real Core a frame at a time, with input sent through the game window's own key
    /// and mouse events. Each scenario runs in a fresh AppDomain, because the game keeps its
    /// models, fonts, textures and input in statics that allow one Core per process.
    /// </summary>
    public class GameDriver : MarshalByRefObject
    {
        public static readonly string BinDirectory =
            Path.GetDirectoryName(new Uri(typeof(GameDriver).Assembly.CodeBase).LocalPath);

        public Core Core;

        /// <summary>Runs the scenario against a new game in its own AppDomain.</summary>
        public static void Run(Action<GameDriver> scenario)
        {
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = BinDirectory };
            AppDomain domain = AppDomain.CreateDomain("game", null, setup);
            try
            {
                GameDriver driver = (GameDriver)domain.CreateInstanceAndUnwrap(
                    typeof(GameDriver).Assembly.FullName, typeof(GameDriver).FullName);
                string failure = driver.Execute(scenario);
                if (failure != null) throw new Exception(failure);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private string Execute(Action<GameDriver> scenario)
        {
            // Every scenario starts with no saved high scores; one that needs them writes its own.
            Directory.SetCurrentDirectory(BinDirectory);
            File.Delete("HighScores.sav");
            try
            {
                scenario(this);
                return null;
            }
            catch (Exception e)
            {
                return e.ToString();
            }
            finally
            {
                if (Core != null) Core.Dispose();
            }
        }

        /// <summary>A new Core stepping 50 ms of game time a frame, ticked until its content is loaded.</summary>
        public GameDriver Start()
        {
            Core = new Core();
            Core.IsFixedTimeStep = true;
            Core.TargetElapsedTime = TimeSpan.FromMilliseconds(50);
            Tick(2);
            return this;
        }

        /// <summary>Starts the game and, from the debug window, goes on to the main menu.</summary>
        public GameDriver StartToMainMenu()
        {
            Start();
            Click(Field<Neo.Button>(Core, "btnStartGame"));
            Until(() => Find<MainMenu>() != null && Find<MainScreen>() != null, 300);
            Tick(2);
            return this;
        }

        public void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Core.Tick();
        }

        /// <summary>Ticks until the condition holds; fails after the given number of frames.</summary>
        public void Until(Func<bool> condition, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return;
                Core.Tick();
            }
            if (!condition()) throw new TimeoutException("Condition not reached in " + frames + " frames");
        }

        public T Find<T>() where T : class
        {
            return Core.Components.OfType<T>().LastOrDefault();
        }

        /// <summary>Presses and releases a key in the game window, a frame each.</summary>
        public void Press(Keys key)
        {
            Hold(key, 1);
        }

        public void Hold(Keys key, int frames)
        {
            WindowEvent("OnKeyDown", new KeyEventArgs(key));
            Tick(frames);
            WindowEvent("OnKeyUp", new KeyEventArgs(key));
            Tick();
        }

        public void Type(string text)
        {
            foreach (char c in text.ToUpperInvariant()) Press((Keys)c);
        }

        /// <summary>Clicks the middle of a control with the left mouse button.</summary>
        public void Click(Neo.Control control)
        {
            Assert.True(control.Visible, "control to click is hidden");
            Rectangle rect = (Rectangle)typeof(Neo.Control)
                .GetProperty("AbsoluteRect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control, null);
            int x = rect.X + rect.Width / 2, y = rect.Y + rect.Height / 2;
            WindowEvent("OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            Tick();
            WindowEvent("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Tick();
            WindowEvent("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Tick();
        }

        /// <summary>Raises one of the game window's own events (keys, mouse, focus).</summary>
        public void WindowEvent(string name, System.EventArgs args)
        {
            Form form = Core.form;
            typeof(Form).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { args.GetType() }, null).Invoke(form, new object[] { args });
        }

        /// <summary>Reads a private field of the game's own objects.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>The button of a menu window that shows this text.</summary>
        public static Neo.Button Button(Menu menu, string text)
        {
            return menu.Window.Controls.OfType<Neo.Button>().First(b => b.Text == text);
        }
    }
}
