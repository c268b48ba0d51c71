/*
 * Static helpers for game UI code: shuffling a sequence, comparing two sequences item by item,
 * finding a control by name in a tree, random floats, overlap tests between controls, and an
 * easing curve.
 */
using System;
using System.Collections.Generic;
using Engine;
using Engine.EntitySystem;
using Engine.UISystem;
using Engine.MathEx;
using Engine.MapSystem;
using GameEntities;

namespace Game
{
    public sealed class Utilites
    {
        /// <summary>
        /// Shared generator for GetRandomNumber, created once by the static constructor.
        /// </summary>
        private static Random _random;
        static Utilites()
        {
            _random = new Random();
        }


        /// <summary>
        /// Use this function for randomize aything objects in Generics List
        /// </summary>
        /// <typeparam name="SomeType"></typeparam>
        /// <param name="someTypes"></param>
        /// <returns></returns>
        public static IEnumerable<SomeType> RandomizeOrder<SomeType>(IEnumerable<SomeType> someTypes)
        {
            // Each item gets a random double key, the keys are sorted ascending, and the items are
            // returned in that order; this uses its own generator seeded from the current
            // millisecond.
            Random rand = new Random(System.DateTime.Now.Millisecond);
            Dictionary<double, SomeType> list = new Dictionary<double, SomeType>();
            foreach (SomeType val in someTypes)
            {
                list[rand.NextDouble()] = val;
            }
            List<double> ind = new List<double>(list.Count);
            ind.AddRange(list.Keys);
            ind.Sort(delegate(double a, double b) { return a - b > 0 ? 1 : (a - b == 0 ? 0 : -1); });
            List<SomeType> ordered = new List<SomeType>(list.Count);
            foreach (double index in ind)
            {
                ordered.Add(list[index]);
            }
            return ordered;
        }

        public static bool IsEqual<SomeType>(IEnumerable<SomeType> someTypes1, IEnumerable<SomeType> someTypes2)
        {
            // Two nulls count as equal; one null and one non-null count as unequal.
            if ((someTypes1 == null) && (someTypes2 == null))
            {
                return true;
            }
            if ((someTypes1 != null) && (someTypes2 != null))
            {
                IEnumerator<SomeType> enum1 = someTypes1.GetEnumerator();
                IEnumerator<SomeType> enum2 = someTypes2.GetEnumerator();
                bool has1 = enum1.MoveNext();
                bool has2 = enum2.MoveNext();
                while (has1 && has2)
                {
                    if (!enum1.Current.Equals(enum2.Current))
                    {
                        return false;
                    }
                    has1 = enum1.MoveNext();
                    has2 = enum2.MoveNext();
                }
                // After the shorter sequence ends, the two are equal only if both ended together,
                // so (1,2) and (1,2,3) differ.
                return has1 == has2;
            }
            return false;
        }

        public static Control FindCtrl(Control a_wnd, string a_ctrlName)
        {
            if (!string.IsNullOrEmpty(a_ctrlName) && (a_wnd != null))
            {
                // Depth-first, case-insensitive name match that checks a_wnd itself before its
                // children and returns the first hit.
                if (string.Compare(a_wnd.Name, a_ctrlName, true) == 0)
                {
                    return a_wnd;
                }
                Control res = null;
                foreach (Control c in a_wnd.Controls)
                {
                    res = Utilites.FindCtrl(c, a_ctrlName);
                    if (res != null)
                    {
                        return res;
                    }
                }
            }
            return null;
        }

        public static float GetRandomNumber(float minValue, float maxValue)
        {
            // The result lies in [minValue, maxValue); e.g. 2 and 5 with a draw of 0.5 give 3.5.
            return minValue + ((maxValue - minValue) * (float)_random.NextDouble());
        }

        public static bool IsControlsIntersects(Control a_ctrl1, Control a_ctrl2)
        {
            Vec2 diff;
            return Utilites.IsControlsIntersects(a_ctrl1, a_ctrl2, out diff);
        }

        public static bool IsControlsIntersects(Control a_ctrl1, Control a_ctrl2, out Vec2 a_diff)
        {
            // a_diff stays zero and the result is false when either control is null.
            a_diff = new Vec2(0, 0);
            if ((a_ctrl1 != null) && (a_ctrl2 != null))
            {
                Rect r1 = new Rect(a_ctrl1.Position.Value, a_ctrl1.Position.Value + a_ctrl1.Size.Value);
                Rect r2 = new Rect(a_ctrl2.Position.Value, a_ctrl2.Position.Value + a_ctrl2.Size.Value);
                // a_diff points from the centre of the first control to the centre of the second:
                // positions (0,0) and (0.1,0) with size (0.2,0.2) give centres (0.1,0.1) and
                // (0.2,0.1), so a_diff is (0.1,0).
                a_diff = ( 0.5f * (r2.Minimum + r2.Maximum) ) - (0.5f * (r1.Minimum + r1.Maximum));
                return r1.IsIntersectsRect(r2);
            }
            return false;
        }

        private static double Ease(double t, double k1, double k2)
        {
            double s;
            double f = Math.PI;
            double f2 = f * 0.5;
            double f3 = 2.0 * f;
            s = k2 - k1 + (1.0 - k2 + k1) * f;
            double res;
            // Piecewise in t: a sine segment before k1, a straight segment up to k2, and a sine
            // segment after, all divided by s.
            if (t < k1)
            {
                res = k1 * f3 * (Math.Sin(f2 * (t / k1 - 1.0)) + 1.0);
            }
            else if (t < k2)
            {
                res = k1 * (f3 - 1.0) + t;
            }
            else
            {
                res = k1 * f3 + k2 - k1 + (1.0 - k2) * f3 * Math.Sin((t - k2) / (1.0 - k2) * f3);
            }
            return res / s;
        }
    }
}
