/*
 * Copies a sequence of doubles into a new list in input order, keeping only values that are
 * neither NaN nor infinite and that the caller's test accepts.
 */
using System;
using System.Collections.Generic;

namespace SolteRa
{
    public class DataTools
    {
        public static List<double> GetGoodData(IEnumerable<double> inputData, Func<double, bool> goodTest)
        {
            List<double> returnList = new List<double>();
            foreach (double d in inputData)
            {
                if (!(double.IsNaN(d) || double.IsInfinity(d) || !goodTest(d)))
                    returnList.Add(d);
            }
            return returnList;
        }

    }
}
