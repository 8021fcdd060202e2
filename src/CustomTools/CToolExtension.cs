/*
 * Extension methods for Unity vectors and colors, lists and strings, random picks, and a
 * float-to-clock formatter. Vectors and colors are structs passed by value, so the setters change
 * a copy and callers must use the returned value. The random helpers draw from UnityEngine.Random,
 * except the shuffle, which makes its own System.Random.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace CustomTools
{
    public static class CToolExtension
    {
        #region Vectors

        /// <summary>
        /// For example, pos = pos.SetX(0) works, but calling pos.SetX(0) alone leaves pos
        /// unchanged.
        /// </summary>
        public static Vector2 SetX(this Vector2 p_vector, float p_x)
        {
            p_vector.x = p_x;
            return p_vector;
        }

        public static Vector2 SetY(this Vector2 p_vector, float p_y)
        {
            p_vector.y = p_y;
            return p_vector;
        }

        /// <summary>
        /// True only when every component is at least as large. (2,1) against (1,2) is false in
        /// both directions, so this is not a total order.
        /// </summary>
        public static bool IsGreaterThanOrEqual(this Vector2 p_vector1, Vector2 p_vector2)
        {
            if (p_vector1.x >= p_vector2.x && p_vector1.y >= p_vector2.y)
            {
                return true;
            }
            return false;
        }


        public static Vector3 SetX(this Vector3 p_vector, float p_x)
        {
            p_vector.x = p_x;
            return p_vector;
        }

        public static Vector3 SetY(this Vector3 p_vector, float p_y)
        {
            p_vector.y = p_y;
            return p_vector;
        }

        public static Vector3 SetZ(this Vector3 p_vector, float p_z)
        {
            p_vector.z = p_z;
            return p_vector;
        }

        public static Vector3 SetXY(this Vector3 p_vector, float p_x, float p_y)
        {
            p_vector.x = p_x;
            p_vector.y = p_y;
            return p_vector;
        }

        public static Vector3 SetXZ(this Vector3 p_vector, float p_x, float p_z)
        {
            p_vector.x = p_x;
            p_vector.z = p_z;
            return p_vector;
        }

        public static Vector3 SetYZ(this Vector3 p_vector, float p_y, float p_z)
        {
            p_vector.y = p_y;
            p_vector.z = p_z;
            return p_vector;
        }

        public static bool IsGreaterThanOrEqual(this Vector3 p_vector1, Vector3 p_vector2)
        {
            if (p_vector1.x >= p_vector2.x && p_vector1.y >= p_vector2.y && p_vector1.z >= p_vector2.z)
            {
                return true;
            }
            return false;
        }


        #endregion

        #region Colors

        /// <summary>
        /// Values are not clamped, so numbers outside 0 to 1 are stored as given.
        /// </summary>
        public static Color SetR(this Color p_color, float p_r)
        {
            p_color.r = p_r;
            return p_color;
        }

        public static Color SetG(this Color p_color, float p_g)
        {
            p_color.g = p_g;
            return p_color;
        }

        public static Color SetB(this Color p_color, float p_b)
        {
            p_color.b = p_b;
            return p_color;
        }

        public static Color SetA(this Color p_color, float p_a)
        {
            p_color.a = p_a;
            return p_color;
        }

        #endregion

        #region Lists/Collections/Arrays

        /// <summary>
        /// An empty list makes the index -1, which the indexer rejects with an exception.
        /// </summary>
        public static T Last<T>(this IList<T> p_list)
        {
            return p_list[p_list.Count - 1];
        }

        #endregion

        #region Strings

        /// <summary>
        /// Adds a space before each uppercase letter after the first character. playerWalkSpeed
        /// becomes player Walk Speed, and a capital run splits letter by letter, so ABCDef becomes
        /// A B C Def.
        /// </summary>
        public static string SplitOnCamelCase(this string p_string)
        {
            StringBuilder splitUppercase = new StringBuilder();
            for (int i = 0; i < p_string.Length; i++)
            {
                if (i > 0 && char.IsUpper(p_string[i]))
                {
                    splitUppercase.Append(' ');
                }
                splitUppercase.Append(p_string[i]);
            }
            return splitUppercase.ToString();
        }

        /// <summary>
        /// Null and empty both return an empty string. Only the first character changes; the rest
        /// is kept as is.
        /// </summary>
        public static string UppercaseFirst(this string p_string)
        {
            if (string.IsNullOrEmpty(p_string))
            {
                return string.Empty;
            }

            return char.ToUpper(p_string[0]) + p_string.Substring(1);
        }

        public static bool IsEnglishLetter(this char p_char)
        {
            // Only the plain ASCII ranges count, so accented letters such as é return false.
            return (p_char >= 'A' && p_char <= 'Z') || (p_char >= 'a' && p_char <= 'z');
        }

        #endregion

        #region Randomizers

        public static T GetRandom<T>(this IList<T> p_list)
        {
            // The int overload of Random.Range excludes its maximum, giving indexes 0 through
            // Count - 1. An empty list still yields index 0, and the indexer throws.
            return p_list[UnityEngine.Random.Range(0, p_list.Count)];
        }

        public static int GetRandomIndex<T>(this IList<T> p_list)
        {
            return UnityEngine.Random.Range(0, p_list.Count);
        }

        public static T GetRandomAndRemove<T>(this IList<T> p_list)
        {
            // The picked item is removed from the caller's list, so repeated calls never return
            // the same element twice until the list is empty.
            int index = UnityEngine.Random.Range(0, p_list.Count);
            T thingInList = p_list[index];
            p_list.RemoveAt(index);
            return thingInList;
        }

        public static bool RandomBool(this int p_chance)
        {
            // Draws a number from 1 to 100 inclusive, so p_chance works as a percentage: 30 is
            // true for draws 1 to 30. A chance of 0 or less is never true, and 100 or more is
            // always true.
            return UnityEngine.Random.Range(1, 101) <= p_chance;
        }

        public static IList<T> RandomShuffleList<T>(this IList<T> p_list)
        {
            System.Random rnd = new System.Random();
            // Sorts by one random key per item into a new list; the input list is left untouched.
            return p_list.OrderBy(item => rnd.Next()).ToList();
        }

        #endregion

        //  90 => "1:30"
        // 120 => "2:00"
        public static string FloatToTime(this float p_toConvert, string p_format)
        {
            // Formats without m:ss print whole seconds modulo 60, a colon, then the fraction; for
            // example, 75.25 with 00.00 gives 15:25. Formats with m:ss print floored minutes, then
            // seconds; for example, 605.5 with 0:00.0 gives 10:05.5. Minutes are not capped. Any
            // other format string returns error.
            switch (p_format)
            {
                case "00.0": return string.Format("{0:00}:{1:0}", Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 10 % 10));
                case "#0.0": return string.Format("{0:#0}:{1:0}", Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 10 % 10));

                case "00.00": return string.Format("{0:00}:{1:00}", Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 100 % 100));
                case "00.000": return string.Format("{0:00}:{1:000}", Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 1000 % 1000));

                case "#00.000": return string.Format("{0:#00}:{1:000}", Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 1000 % 1000));

                case "#0:00": return string.Format("{0:#0}:{1:00}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60);
                case "#00:00": return string.Format("{0:#00}:{1:00}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60);

                case "0:00.0": return string.Format("{0:0}:{1:00}.{2:0}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 10 % 10));
                case "#0:00.0": return string.Format("{0:#0}:{1:00}.{2:0}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 10 % 10));

                case "0:00.00": return string.Format("{0:0}:{1:00}.{2:00}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 100 % 100));
                case "#0:00.00": return string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 100 % 100));

                case "0:00.000": return string.Format("{0:0}:{1:00}.{2:000}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 1000 % 1000));
                case "#0:00.000": return string.Format("{0:#0}:{1:00}.{2:000}", Mathf.Floor(p_toConvert / 60), Mathf.Floor(p_toConvert) % 60, Mathf.Floor(p_toConvert * 1000 % 1000));

                default: return "error";
            }
        }
    }
}
