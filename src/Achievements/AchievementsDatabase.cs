/*
 * Unity asset listing the configured plain and incremental achievements, which the installer loads
 * by resource name and merges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValviNia.Achievements
{
    /// <summary> Achievements Database. </summary>
    public class AchievementsDatabase : ScriptableObject
    {
        public List<Achievement> Achievements = new List<Achievement>();
        public List<IncrementalAchievement> Incremental = new List<IncrementalAchievement>();
    }
}
