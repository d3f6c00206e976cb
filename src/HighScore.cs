/*
 * Serializable high-score entry holding a score, a level and a name.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace Hideout
{
    [Serializable()]
    public struct HighScore
    {
        public int Score;
        public int Level;
        public string Name;
    }
}
