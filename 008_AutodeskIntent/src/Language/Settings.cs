/*
 * Holds the language version, the reference-string separators and separately settable read, create
 * and write permission flags for version 2 and version 3 behaviour. Each permission is exposed as
 * a boolean check.
 */
using System;

namespace Autodesk.Intent.Language
{
    public static class Settings
    {
        public const int Version = 3;

        public const char RefStringSeparator = '.';
        public const char RefStringSeparatorV2 = ':';

        public static Behaviors V2Behavior { get; set; }
        public static Behaviors V3Behavior { get; set; }

        /// <summary>
        /// Any version other than V3, including V0, falls back to the V2 flags.
        /// </summary>
        private static Behaviors GetState(Versions version)
        {
            if (version == Versions.V3)
                return V3Behavior;

            return V2Behavior;
        }

        /// <summary>
        /// Each check tests one bit. With V3Behavior = Read | Write (value 5), V3CanRead and
        /// V3CanWrite are true and V3CanCreate is false.
        /// </summary>
        public static bool V3CanRead => (GetState(Versions.V3) & Behaviors.Read) != Behaviors.None;
        public static bool V2CanRead => (GetState(Versions.V2) & Behaviors.Read) != Behaviors.None;

        public static bool V3CanWrite => (GetState(Versions.V3) & Behaviors.Write) != Behaviors.None;
        public static bool V2CanWrite => (GetState(Versions.V2) & Behaviors.Write) != Behaviors.None;

        public static bool V3CanCreate => (GetState(Versions.V3) & Behaviors.Create) != Behaviors.None;
        public static bool V2CanCreate => (GetState(Versions.V2) & Behaviors.Create) != Behaviors.None;

        [Flags]
        public enum Behaviors
        {
            None = 0,
            Read = 1,
            Create = 2,
            Write = 4
        }

        enum Versions
        {
            V0 = 0,
            V2 = 2,
            V3 = Version
        }
    }
}
