/*
 * Holds the release version string and build number as compile-time constants.
 */
namespace JalneRen
{
    using System;
    using UnityEngine;
    public class Version
    {
        public const String versionNr = "1.0.14";
        public const int buildNr = 78;
    }
}
