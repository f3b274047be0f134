/*
 * Adds a progress counter: Total is the configured target, Current the progress, and MaxAchieved
 * the highest value Current has reached, with both counters saved beside the base fields.
 */
using System;
using ValviNia.Model.Legacy.JSON;

namespace ValviNia.Achievements
{
    [Serializable]
    public class IncrementalAchievement : Achievement
    {
        public int Total;

        [NonSerialized]
        public int MaxAchieved;

        [NonSerialized]
        private int _current;

        public IncrementalAchievement(Kind type, int total) : base(type)
        {
            Total = total;
        }

        #region Properties
        /// <summary>
        /// A higher value raises MaxAchieved; a lower one, e.g. a reset from 5 to 0, leaves it at
        /// 5.
        /// </summary>
        public int Current
        {
            get { return _current; }
            set
            {
                _current = value;

                if (_current > MaxAchieved)
                {
                    MaxAchieved = _current;
                }
            }
        }
        #endregion

        #region Read/Write
        public override JSON Write()
        {
            var json = base.Write();
            json["current"] = Current;
            json["max"] = MaxAchieved;
            return json;
        }

        public override void Read(JSON json)
        {
            base.Read(json);

            // Current is assigned first, which may raise MaxAchieved, and the stored max then
            // overwrites it.
            Current = json.ToInt("current");
            MaxAchieved = json.ToInt("max");
        }
        #endregion
    }
}
