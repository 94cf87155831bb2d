using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.GUI;
using GarageGames.Torque.T3D;
using Microsoft.Xna.Framework;

namespace StarterGame.Tests
{
    /// <summary>
    /// Looks into the live run from a check.
    /// </summary>
    internal static class RunScene
    {
        public static readonly string[] Wolves = { "Wolf1", "Wolf2", "Wolf3", "Wolf4", "Wolf5", "Wolf6", "Wolf7", "WolfAlpha" };

        public static TorqueObject Obj(string name) => TorqueObjectDatabase.Instance.FindObject<TorqueObject>(name);

        public static T Get<T>(string name) where T : class => Obj(name).Components.FindComponent<T>();

        public static T Player<T>() where T : class => Get<T>("Player0");

        public static T3DSceneComponent Scene(string name) => Get<T3DSceneComponent>(name);

        public static float Distance(string a, string b) => Vector3.Distance(Scene(a).Position, Scene(b).Position);

        /// <summary>
        /// The heading about Z, from the forward row of the transform.
        /// </summary>
        public static float Heading(string name)
        {
            Matrix m = Scene(name).Transform;
            return (float)Math.Atan2(-m.M21, m.M22);
        }

        /// <summary>
        /// The script line that runs n frames.
        /// </summary>
        public static string Frames(int n) => "wait " + (n * 32) + "\n";

        public static string Press(string device, string obj) => device + " " + obj + " 1\n" + device + " " + obj + " 0\n";

        /// <summary>
        /// Stops every wolf where it stands.
        /// </summary>
        public static void CalmWolves()
        {
            foreach (string wolf in Wolves)
            {
                Get<AIComponent>(wolf).Enable = false;
                Get<T3DRigidComponent>(wolf).Velocity = Vector3.Zero;
            }
        }

        /// <summary>
        /// Plays the script in a run whose wolves are calmed first.
        /// </summary>
        public static string Calm(string script, Dictionary<string, Action> checks)
        {
            checks["calm"] = CalmWolves;
            return GameRun.Play(GameRun.ToRun + "!calm\n" + script, checks);
        }

        /// <summary>
        /// The positions of the registered copies of a template.
        /// </summary>
        public static List<Vector3> Copies(string name) => TorqueObjectDatabase.Instance.Objects
            .Where(o => o.IsRegistered && !o.IsTemplate && o.Name == name)
            .Select(o => o.Components.FindComponent<T3DSceneComponent>().Position).ToList();

        public static T Hud<T>(string name) where T : GUIControl => (T)TorqueObjectDatabase.Instance.FindObject<GUISceneview>("FPSSceneView0").FindObject(name, true);

        public static string Clock() => Hud<GUIText>("ScoreIndicator").Text;

        public static int Count(string item) => Player<T3DInventoryComponent>().Item(item).Count;

        public static Vector3 PlayerAt() => Scene("Player0").Position;

        public static void KillPlayer() => Player<HealthComponent>().AdjustHealth(-1000, Obj("Wolf1"));
    }
}
