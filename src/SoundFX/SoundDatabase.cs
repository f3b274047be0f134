/*
 * Asset that lists the tracks and names which of them is the main theme, found by title.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValviNia.SoundFX
{
    public class SoundDatabase : ScriptableObject
    {
        public Track.Name MainTheme;
        public List<Track> Tracks = new List<Track>();
    }
}
