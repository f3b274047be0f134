/*
 * Defines an achievement record and its numeric kind, converts kinds to and from
 * "ACHIEVEMENT_ID_nn" string identifiers, and saves or restores the unlocked flag as JSON. Type,
 * Enabled and Revealed are serializable configuration, while Unlocked is excluded from
 * serialization and gets its value through Read or at runtime. Read and Write are virtual so a
 * subclass can add its own fields to the same JSON object after calling the base. The two Convert
 * overloads mirror each other, so a named kind survives a round trip through its string
 * identifier.
 */
using System;
using ValviNia.Model.Legacy.JSON;

namespace ValviNia.Achievements
{
    [Serializable]
    public class Achievement
    {
        /// <summary>
        /// The integer value is what Write stores under "type" and what the manager casts back when
        /// reading, so renumbering a member breaks the link to saved data for it. The two-digit
        /// suffix of each string identifier equals the member's number.
        /// </summary>
        public enum Kind
        {
            /// <summary>
            /// Returned by Convert(string) for an unrecognized identifier; it has no identifier of
            /// its own.
            /// </summary>
            Error = -1,
            Welcome = 0,
            CandyWorldNewbie = 1,
            SweetTooth = 2,
            CandyPro = 3,
            CandiesKnowNoLimits = 4,
            ValviNiaHero = 5,
            RosesAreRed = 6,
            OrangeSky = 7,
            YellowCandyRoad = 8,
            StPatricksDay = 9,
            UnderTheSea = 10,
            PurpleMagic = 11,
            Rainbow = 12,
            CandyHunter = 13,
            CandyMillionaire = 14,
            WrapIt = 15,
            Candylicious = 16,
            SuperCandies = 17,
            RedCombo = 18,
            OrangeCombo = 19,
            YellowCombo = 20,
            GreenCombo = 21,
            BlueCombo = 22,
            PurpleCombo = 23,
            FirstSteps = 24,
            JustTheBeginning = 25,
            NewChallengesAhead = 26,
            /// <summary>
            /// The numbers jump from 26 to 30: no member uses 27, 28 or 29, so neither converter
            /// has a case for them.
            /// </summary>
            NotBad = 30,
            WellDone = 31,
            GoodShow = 32,
            WhoDoensntLikeCandies = 33,
            TimeFlies = 34,
            WeekInCandyWorld = 35,
            NonStopForAMonth = 36,
            SixMonthsInCandyWorld = 37,
            AYearAmongCandies = 38,
            SuperCombo = 39,
            UltraCombo = 40,
            RollItOut = 41,
            FlipIt = 42,
            MixIt = 43,
            ItsWorthIt = 44,
            SlideToUnlock = 45,
            Bingo = 46,
            Match3Expert = 47,
            Champion = 48,
            DoesntWorkLikeThat = 49,
            Comeback = 50,
            Curious = 51,
            ThatWasClose = 52,
            ChallengesLover = 53,
            BadLuck = 54,
            NewRecord = 55,
        }

        /// <summary>
        /// Also the manager's dictionary key, so a duplicate kind among enabled records makes that
        /// dictionary's construction throw.
        /// </summary>
        public Kind Type;
        /// <summary>
        /// The manager filters out disabled records, so they are never unlocked, read or written.
        /// </summary>
        public bool Enabled = true;
        public bool Revealed = true;

        /// <summary>
        /// Runtime state only: starts false and is set from saved JSON in Read or by the manager
        /// when the achievement is earned.
        /// </summary>
        [NonSerialized]
        public bool Unlocked;

        #region Constructors
        /// <summary>
        /// Only the kind is taken; Enabled and Revealed keep their true defaults and Unlocked
        /// starts false.
        /// </summary>
        public Achievement(Kind type)
        {
            Type = type;
        }
        #endregion

        #region Converters
        /// <summary>
        /// Matches whole, case-sensitive strings. For example "ACHIEVEMENT_ID_07" gives OrangeSky
        /// (7), while "ACHIEVEMENT_ID_7", "ACHIEVEMENT_ID_27" or null all fall through to
        /// Kind.Error instead of throwing.
        /// </summary>
        public static Kind Convert(string id)
        {
            switch (id)
            {
                case "ACHIEVEMENT_ID_00":
                    return Kind.Welcome;
                case "ACHIEVEMENT_ID_01":
                    return Kind.CandyWorldNewbie;
                case "ACHIEVEMENT_ID_02":
                    return Kind.SweetTooth;
                case "ACHIEVEMENT_ID_03":
                    return Kind.CandyPro;
                case "ACHIEVEMENT_ID_04":
                    return Kind.CandiesKnowNoLimits;
                case "ACHIEVEMENT_ID_05":
                    return Kind.ValviNiaHero;
                case "ACHIEVEMENT_ID_06":
                    return Kind.RosesAreRed;
                case "ACHIEVEMENT_ID_07":
                    return Kind.OrangeSky;
                case "ACHIEVEMENT_ID_08":
                    return Kind.YellowCandyRoad;
                case "ACHIEVEMENT_ID_09":
                    return Kind.StPatricksDay;
                case "ACHIEVEMENT_ID_10":
                    return Kind.UnderTheSea;
                case "ACHIEVEMENT_ID_11":
                    return Kind.PurpleMagic;
                case "ACHIEVEMENT_ID_12":
                    return Kind.Rainbow;
                case "ACHIEVEMENT_ID_13":
                    return Kind.CandyHunter;
                case "ACHIEVEMENT_ID_14":
                    return Kind.CandyMillionaire;
                case "ACHIEVEMENT_ID_15":
                    return Kind.WrapIt;
                case "ACHIEVEMENT_ID_16":
                    return Kind.Candylicious;
                case "ACHIEVEMENT_ID_17":
                    return Kind.SuperCandies;
                case "ACHIEVEMENT_ID_18":
                    return Kind.RedCombo;
                case "ACHIEVEMENT_ID_19":
                    return Kind.OrangeCombo;
                case "ACHIEVEMENT_ID_20":
                    return Kind.YellowCombo;
                case "ACHIEVEMENT_ID_21":
                    return Kind.GreenCombo;
                case "ACHIEVEMENT_ID_22":
                    return Kind.BlueCombo;
                case "ACHIEVEMENT_ID_23":
                    return Kind.PurpleCombo;
                case "ACHIEVEMENT_ID_24":
                    return Kind.FirstSteps;
                case "ACHIEVEMENT_ID_25":
                    return Kind.JustTheBeginning;
                case "ACHIEVEMENT_ID_26":
                    return Kind.NewChallengesAhead;
                case "ACHIEVEMENT_ID_30":
                    return Kind.NotBad;
                case "ACHIEVEMENT_ID_31":
                    return Kind.WellDone;
                case "ACHIEVEMENT_ID_32":
                    return Kind.GoodShow;
                case "ACHIEVEMENT_ID_33":
                    return Kind.WhoDoensntLikeCandies;
                case "ACHIEVEMENT_ID_34":
                    return Kind.TimeFlies;
                case "ACHIEVEMENT_ID_35":
                    return Kind.WeekInCandyWorld;
                case "ACHIEVEMENT_ID_36":
                    return Kind.NonStopForAMonth;
                case "ACHIEVEMENT_ID_37":
                    return Kind.SixMonthsInCandyWorld;
                case "ACHIEVEMENT_ID_38":
                    return Kind.AYearAmongCandies;
                case "ACHIEVEMENT_ID_39":
                    return Kind.SuperCombo;
                case "ACHIEVEMENT_ID_40":
                    return Kind.UltraCombo;
                case "ACHIEVEMENT_ID_41":
                    return Kind.RollItOut;
                case "ACHIEVEMENT_ID_42":
                    return Kind.FlipIt;
                case "ACHIEVEMENT_ID_43":
                    return Kind.MixIt;
                case "ACHIEVEMENT_ID_44":
                    return Kind.ItsWorthIt;
                case "ACHIEVEMENT_ID_45":
                    return Kind.SlideToUnlock;
                case "ACHIEVEMENT_ID_46":
                    return Kind.Bingo;
                case "ACHIEVEMENT_ID_47":
                    return Kind.Match3Expert;
                case "ACHIEVEMENT_ID_48":
                    return Kind.Champion;
                case "ACHIEVEMENT_ID_49":
                    return Kind.DoesntWorkLikeThat;
                case "ACHIEVEMENT_ID_50":
                    return Kind.Comeback;
                case "ACHIEVEMENT_ID_51":
                    return Kind.Curious;
                case "ACHIEVEMENT_ID_52":
                    return Kind.ThatWasClose;
                case "ACHIEVEMENT_ID_53":
                    return Kind.ChallengesLover;
                case "ACHIEVEMENT_ID_54":
                    return Kind.BadLuck;
                case "ACHIEVEMENT_ID_55":
                    return Kind.NewRecord;
                // Unknown identifiers yield Error rather than an exception, so callers need to
                // check for Error before using the result.
                default:
                    return Kind.Error;
            }
        }

        /// <summary>
        /// Inverse of the overload above: each named kind returns the identifier whose suffix is
        /// its number padded to two digits, so Kind.Rainbow (12) gives "ACHIEVEMENT_ID_12".
        /// </summary>
        public static string Convert(Kind kind)
        {
            switch (kind)
            {
                // Error maps to an empty string instead of throwing, and the string overload turns
                // that back into Error.
                case Kind.Error:
                    return string.Empty;
                case Kind.Welcome:
                    return "ACHIEVEMENT_ID_00";
                case Kind.CandyWorldNewbie:
                    return "ACHIEVEMENT_ID_01";
                case Kind.SweetTooth:
                    return "ACHIEVEMENT_ID_02";
                case Kind.CandyPro:
                    return "ACHIEVEMENT_ID_03";
                case Kind.CandiesKnowNoLimits:
                    return "ACHIEVEMENT_ID_04";
                case Kind.ValviNiaHero:
                    return "ACHIEVEMENT_ID_05";
                case Kind.RosesAreRed:
                    return "ACHIEVEMENT_ID_06";
                case Kind.OrangeSky:
                    return "ACHIEVEMENT_ID_07";
                case Kind.YellowCandyRoad:
                    return "ACHIEVEMENT_ID_08";
                case Kind.StPatricksDay:
                    return "ACHIEVEMENT_ID_09";
                case Kind.UnderTheSea:
                    return "ACHIEVEMENT_ID_10";
                case Kind.PurpleMagic:
                    return "ACHIEVEMENT_ID_11";
                case Kind.Rainbow:
                    return "ACHIEVEMENT_ID_12";
                case Kind.CandyHunter:
                    return "ACHIEVEMENT_ID_13";
                case Kind.CandyMillionaire:
                    return "ACHIEVEMENT_ID_14";
                case Kind.WrapIt:
                    return "ACHIEVEMENT_ID_15";
                case Kind.Candylicious:
                    return "ACHIEVEMENT_ID_16";
                case Kind.SuperCandies:
                    return "ACHIEVEMENT_ID_17";
                case Kind.RedCombo:
                    return "ACHIEVEMENT_ID_18";
                case Kind.OrangeCombo:
                    return "ACHIEVEMENT_ID_19";
                case Kind.YellowCombo:
                    return "ACHIEVEMENT_ID_20";
                case Kind.GreenCombo:
                    return "ACHIEVEMENT_ID_21";
                case Kind.BlueCombo:
                    return "ACHIEVEMENT_ID_22";
                case Kind.PurpleCombo:
                    return "ACHIEVEMENT_ID_23";
                case Kind.FirstSteps:
                    return "ACHIEVEMENT_ID_24";
                case Kind.JustTheBeginning:
                    return "ACHIEVEMENT_ID_25";
                case Kind.NewChallengesAhead:
                    return "ACHIEVEMENT_ID_26";
                case Kind.NotBad:
                    return "ACHIEVEMENT_ID_30";
                case Kind.WellDone:
                    return "ACHIEVEMENT_ID_31";
                case Kind.GoodShow:
                    return "ACHIEVEMENT_ID_32";
                case Kind.WhoDoensntLikeCandies:
                    return "ACHIEVEMENT_ID_33";
                case Kind.TimeFlies:
                    return "ACHIEVEMENT_ID_34";
                case Kind.WeekInCandyWorld:
                    return "ACHIEVEMENT_ID_35";
                case Kind.NonStopForAMonth:
                    return "ACHIEVEMENT_ID_36";
                case Kind.SixMonthsInCandyWorld:
                    return "ACHIEVEMENT_ID_37";
                case Kind.AYearAmongCandies:
                    return "ACHIEVEMENT_ID_38";
                case Kind.SuperCombo:
                    return "ACHIEVEMENT_ID_39";
                case Kind.UltraCombo:
                    return "ACHIEVEMENT_ID_40";
                case Kind.RollItOut:
                    return "ACHIEVEMENT_ID_41";
                case Kind.FlipIt:
                    return "ACHIEVEMENT_ID_42";
                case Kind.MixIt:
                    return "ACHIEVEMENT_ID_43";
                case Kind.ItsWorthIt:
                    return "ACHIEVEMENT_ID_44";
                case Kind.SlideToUnlock:
                    return "ACHIEVEMENT_ID_45";
                case Kind.Bingo:
                    return "ACHIEVEMENT_ID_46";
                case Kind.Match3Expert:
                    return "ACHIEVEMENT_ID_47";
                case Kind.Champion:
                    return "ACHIEVEMENT_ID_48";
                case Kind.DoesntWorkLikeThat:
                    return "ACHIEVEMENT_ID_49";
                case Kind.Comeback:
                    return "ACHIEVEMENT_ID_50";
                case Kind.Curious:
                    return "ACHIEVEMENT_ID_51";
                case Kind.ThatWasClose:
                    return "ACHIEVEMENT_ID_52";
                case Kind.ChallengesLover:
                    return "ACHIEVEMENT_ID_53";
                case Kind.BadLuck:
                    return "ACHIEVEMENT_ID_54";
                case Kind.NewRecord:
                    return "ACHIEVEMENT_ID_55";
                // Reached only by an integer cast to Kind that has no member, such as (Kind)27 or
                // (Kind)100; unlike the string overload this one throws.
                default:
                    throw new ArgumentOutOfRangeException("kind", kind, null);
            }
        }
        #endregion

        #region Read/Write
        /// <summary>
        /// Restores only the unlocked flag; Type is not read here because the manager has already
        /// used the "type" key to pick the record that receives this object.
        /// </summary>
        public virtual void Read(JSON json)
        {
            Unlocked = json.ToBoolean("unlocked");
        }

        /// <summary>
        /// Builds a fresh object each call; subclasses add keys to the returned object, and the
        /// manager collects one per enabled record into its "achievements" array.
        /// </summary>
        public virtual JSON Write()
        {
            // The cast stores the enum's number, e.g. 12 for Rainbow, which is the value the
            // manager's Read casts back to Kind.
            return new JSON
            {
                ["type"] = (int) Type,
                ["unlocked"] = Unlocked
            };
        }
        #endregion
    }
}
