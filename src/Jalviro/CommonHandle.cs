/*
 * Shared static helpers. CountTarget gives a target count per level, and CountTime derives a time
 * from that count. It also holds public string arrays grouped by category.
 */
using UnityEngine;
using DG.Tweening;

namespace Jalviro
{
    public static class CommonHandle
    {
        /// <summary>
        /// Public and not readonly, so any code can change this shared value at runtime.
        /// </summary>
        public static float TerminusRange = 1.5f;
        public static int CountTarget(int level)
        {
            // Level 1 is a fixed special case and skips the formula.
            if (level == 1) return 2;
            // Every level past 2 adds 4 to the base of 10, and the result is capped at 50. For
            // example, level 3 gives 14, level 12 gives 50, and level 13 (54) is clamped to 50.
            // Level 0 gives 2, and lower levels go below that.
            return (int)Mathf.Min(10 + (level - 2) * 2 * 2,50); 
        }
        /// <summary>
        /// 计算时间
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int CountTime(int level)
        {
            // Level 1 is fixed at 30 and does not use CountTarget's special value of 2.
            if (level == 1) return 30;
            // Half the target. Since the target never exceeds 50, count is at most 25 and the cap
            // of 50 here never applies.
            int count = (int)Mathf.Min(CountTarget(level)/2f,50);
            // Time grows quadratically and is truncated toward zero. For example, level 2 gives
            // target 10, count 5, and 5 × 5.5 = 27.5, so 27. Level 12 and above give count 25, and
            // 25 × 7.5 = 187.5, so 187.
            return (int)((count) * (5 + count*0.1f));
        }

        /// <summary>
        /// Holds a single entry.
        /// </summary>
        public static string[] aa =
        {
        "1"
        };
        //动物
        public static string[] animal =
        {
        "cat",
        "cow",
        "dog",
        "duck",
        "eagle",
        "elephant",
        "fish",
        "fox",
        "frog",
        "giraffe",
        "hen",
        "hippo",
        "horse",
        "leopard",
        "LesserPanda",
        "monkey",
        "mouse",
        "octopus",
        "owl",
        "panda",
        "pig",
        "quail",
        "rabbit",
        "shark",
        "sheep",
        "tiger",
        "whale",
        "wolf",
        "zebra"
        };
        //食物
        public static string[] food =
        {
        "acorn",
        "apple",
        "banana",
        "cake",
        "can",
        "candy",
        "carrot",
        "cherry",
        "egg",
        "garlic",
        "Hambuger",
        "icecream",
        "ink",
        "jar",
        "juice",
        "kiwi",
        "lemon",
        "mushroom",
        "onion",
        "orange",
        "pea",
        "pizza",
        "pumpkin",
        "queen",
        "tomato",
        "top",
        "watermelon",
        "yam"
        };
        //字母
        public static string[] letter =
        {
        "number_1",
        "number_2",
        "number_3",
        "number_4",
        "number_5",
        "number_6",
        "number_7",
        "number_8",
        "number_9",
        "Text_A",
        "Text_B",
        "Text_C",
        "Text_D",
        "Text_E",
        "Text_F",
        "Text_G",
        "Text_H",
        "Text_I",
        "Text_J",
        "Text_K",
        "Text_L",
        "Text_M",
        "Text_N",
        "Text_O",
        "Text_P",
        "Text_Q",
        "Text_R",
        "Text_S",
        "Text_T",
        "Text_U",
        "Text_V",
        "Text_W",
        "Text_X",
        "Text_Y",
        "Text_Z"
        };
        //生活
        public static string[] life =
        {
        "ball",
        "basket",
        "book",
        "book2",
        "broom",
        "chair",
        "clock",
        "cup",
        "Cylinder",
        "Cylinder2",
        "desk",
        "driver",
        "drum",
        "football",
        "fork",
        "grape",
        "ham",
        "harp",
        "house",
        "kettle",
        "key",
        "kleenex",
        "lamp",
        "letter",
        "lipstick",
        "magnet",
        "mike",
        "note",
        "nut",
        "pen",
        "piano",
        "ring",
        "ring2",
        "scissors",
        "spoon",
        "tambourine",
        "trumpet",
        "umbrella",
        "violin",
        "volleyball"
        };
        //其他
        public static string[] other =
        {
        "bone",
        "bow",
        "Capsule",
        "coin",
        "Cube",
        "dice",
        "exclamationmark",
        "fan",
        "ghost",
        "giftbox",
        "goldcoinbag1",
        "goldcoinbag2",
        "heart",
        "helmet",
        "ice",
        "igloo",
        "jewel",
        "leaf",
        "log",
        "megaphone",
        "newspaper",
        "pencil",
        "potion_Alpha2",
        "questionmark",
        "rainbow",
        "robot",
        "rose",
        "shield",
        "skull",
        "star",
        "table",
        "treasurechest",
        "tree",
        "trophy",
        "waffle",
        "window",
        "xylophone",
        "yarn",
        "yogurt"
        };
        //旅游
        public static string[] travel =
        {
        "airplane",
        "backpack",
        "bag",
        "balloon",
        "bicycle",
        "canon",
        "car",
        "earth",
        "hat",
        "monitor",
        "planet",
        "radio",
        "rocket",
        "scooter",
        "ship",
        "shoes",
        "smartphones",
        "tank",
        "train",
        "ufo",
        "wheel"
        };
    }
}
