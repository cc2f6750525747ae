/*
 * Maps a PVPRank value to display text and a color. The rank's integer value is grouped in threes:
 * the value divided by 3 gives the tier, and the remainder gives the division within it.
 */
using UnityEngine;
namespace SkyForce {
    public class PVPRankHelper {
        /// <summary>
        /// A remainder of 0 gives "III", 1 gives "II" and 2 gives "I". So value 4 gives remainder 1
        /// and shows "II", and value 5 shows "I".
        /// </summary>
        public static string getLevelRankTxt(PVPRank rank) {
            int level = (int)rank % 3;
            if (level == 0) {
                return "III";
            }
            else if (level == 1) {
                return "II";
            }
            return "I";
        }

        public static string getRankTxt(PVPRank rank) {
            // Values 0–2 are bronze, 3–5 silver, 6–8 gold and 9–11 platinum. Any value of 12 or
            // more falls through to diamond. For example, 7 / 3 = 2 gives gold.
            int kindRank = (int)rank / 3;
            if (kindRank == 0) {
                //rank bronze
                return LocalizePvp.rank_bronze;
            }
            else if (kindRank == 1) {
                //silver
                return LocalizePvp.rank_silver;
            }
            else if (kindRank == 2) {
                //gold
                return LocalizePvp.rank_gold;
            }
            else if (kindRank == 3) {
                //platinum
                return LocalizePvp.rank_platinum;
            }
            //Dimond
            return LocalizePvp.rank_diamond;
        }

        /// <summary>
        /// Uses the same grouping as getRankTxt, so a rank's color always matches its tier name.
        /// Values of 12 or more get the diamond color.
        /// </summary>
        public static Color getColor(PVPRank rank) {
            int kindRank = (int)rank / 3;
            if (kindRank == 0) {
                //rank bronze
                return new Color32(236, 157, 111, 255);
            }
            else if (kindRank == 1) {
                //silver
                return new Color32(206, 206, 206, 255);
            }
            else if (kindRank == 2) {
                //gold
                return new Color32(255, 200, 46, 255);
            }
            else if (kindRank == 3) {
                //platinum
                return new Color32(88, 174, 184, 255);
            }
            //Dimond
            return new Color32(63, 153, 193, 255);
        }
    }
}
