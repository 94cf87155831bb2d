// Stand-in for the Torque X engine: attributes and the assert the game's classes use.
using System;

namespace GarageGames.Torque.Core
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class TorqueCloneIgnore : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TorqueXmlSchemaType : Attribute
    {
    }

    public static class Assert
    {
        /// <summary>
        /// As in a release build: a failed check is reported and the game goes on.
        /// </summary>
        public static void Fatal(bool condition, string message)
        {
            if (!condition)
                Console.Error.WriteLine("assert: " + message);
        }
    }
}
