/*
 * Reflection and input helpers shared by the test classes. Hold and Frames put keys into
 * MonoGame's static Keyboard key list and run whole game frames through RunOneFrame, then release
 * the keys. Get, Set and Call reach fields, properties and methods by name on an instance, or as
 * statics when given a Type. ProgramDir finds a program folder by climbing to the solution file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game window at a time: the games share MonoGame's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chester.Tests
{
    // Drives a game the way its loop does: keys held on MonoGame's keyboard, one frame at a time.
    public static class Harness
    {
        /// <summary>
        /// Public and non-public, instance and static, so one lookup serves every member the tests
        /// touch.
        /// </summary>
        const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static List<Keys> HeldKeys
        {
            get
            {
                FieldInfo f = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);
                // The list is created empty when it is null, so Hold can fill it before MonoGame
                // has read the keyboard.
                if (f.GetValue(null) == null)
                    f.SetValue(null, new List<Keys>());
                return (List<Keys>)f.GetValue(null);
            }
        }

        public static void Hold(params Keys[] keys)
        {
            HeldKeys.Clear();
            HeldKeys.AddRange(keys);
        }

        public static void Frames(Game game, int n, params Keys[] keys)
        {
            Hold(keys);
            for (int i = 0; i < n; i++)
                game.RunOneFrame();
            // Calling with no keys releases everything once the n frames are done.
            Hold();
        }

        public static T Get<T>(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            // A Type means a static member, which is read with a null target.
            object target = o is Type ? null : o;
            FieldInfo f = t.GetField(name, ALL);
            if (f != null)
                return (T)f.GetValue(target);
            // Falls back to a property when no field has the name. If neither exists, GetProperty
            // returns null and the call throws.
            return (T)t.GetProperty(name, ALL).GetValue(target);
        }

        public static void Set(object o, string name, object value)
        {
            Type t = o as Type ?? o.GetType();
            t.GetField(name, ALL).SetValue(o is Type ? null : o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            return t.GetMethod(name, ALL).Invoke(o is Type ? null : o, args);
        }

        // The repository folder that holds a program's Content/.
        public static string ProgramDir(string name)
        {
            string dir = AppContext.BaseDirectory;
            // Climbs parent folders from the test binaries until one holds Chester.sln.
            while (!File.Exists(Path.Combine(dir, "Chester.sln")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, name);
        }
    }
}
