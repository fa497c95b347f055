/*
 * Estimates y at a given x by linear interpolation between neighbouring points sorted by ascending
 * x. The instance method passes its stored list to the static list overload. The array overload
 * searches parallel x and y arrays the same way but, outside the range, returns the end y, where
 * the list overload extrapolates along the end segment.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace dcch30_gost5_5_2007.Code
{
    internal class ApproximatePoint
    {
        private readonly List<Point> _points;

        public ApproximatePoint(List<Point> points)
        {
            _points = points;
        }

        /// <summary>
        /// Поиск аппроксимированного значения по температуре
        /// </summary>
        /// <param name="x">Температура из которой необходимо вычислить массовую долю</param>
        public double Approximate(double x)
        {
            return Approximate(_points, x);
        }

        /// <summary>
        /// Поиск находящихся масс между двух значений температуры
        /// </summary>
        /// <param name="points">Градуировка по которой искать т(%)</param>
        /// <param name="x">Температура от которой ведется расчет х1</param>
        public static double Approximate(List<Point> points, double x)
        {
            if (points.Count < 2) throw new Exception("Нет температурных точек");
            int? use = null;
            for (int i = 0; i < points.Count; i++)
            {
                if (Math.Abs(points[i].X - x) < 0) return points[i].Y;
                // The first point whose X is above x closes the segment; when x equals a point's
                // X, the next point is picked and the formula returns that point's Y exactly.
                if (points[i].X > x)
                {
                    use = i;
                    break;
                }
            }
            // With no larger X the last segment is used, and with the larger X at index 0 the
            // first one is, so an x outside the range is extrapolated.
            if (use == null) use = points.Count - 1;
            else if (use == 0) use = use + 1;
            var min = points[use.Value - 1].X;
            var mass_min = points[use.Value - 1].Y;
            var max = points[use.Value].X;
            var mass_max = points[use.Value].Y;

            // Equals mass_min + (mass_max - mass_min)(x - min)/(max - min): for points
            // (10,0),(20,50) and x=14 it gives 0 + (-50)(-4)/10 = 20.
            return mass_min + (mass_min - mass_max) * (min - x) / (max - min);
        }

        public static double Approximate(double[] xArray, double[] yArray, double x)
        {
            int? use = null;
            for (int i = 0; i < xArray.Length; i++)
            {
                if (Math.Abs(xArray[i] - x) < 0) return yArray[i];
                if (xArray[i] > x)
                {
                    use = i;
                    break;
                }
            }

            // Clamps at the ends: with xArray {10,20}, x=25 returns yArray[1] and x=5 returns
            // yArray[0]; empty arrays fail on the index.
            if (use == null) return yArray[yArray.Length-1];
            if (use == 0) return yArray[0];

            var min = xArray[use.Value - 1];
            var mass_min = yArray[use.Value - 1];
            var max = xArray[use.Value];
            var mass_max = yArray[use.Value];

            return mass_min + (mass_min - mass_max) * (min - x) / (max - min);
        }
    }
}
