/*
 * Sorts DALI ECG types by a fixed rank table rather than by enum value, placing FLUORESCENT first
 * and DIAGNOSTIC last.
 */
using System;
using System.Collections.Generic;

namespace QuameTix.Protocols.DALI
{
    public class DaliTypeEcgOrder : IComparer<DaliTypeEcg>
    {
        // Sort position of each ECG type
        Dictionary<DaliTypeEcg, int> customOrder = new Dictionary<DaliTypeEcg, int>
        {
            {DaliTypeEcg.EMERGENCY, 1},
            {DaliTypeEcg.COLOUR, 5},
            {DaliTypeEcg.LED, 2},
            {DaliTypeEcg.FLUORESCENT, 0},
            {DaliTypeEcg.ENERGY_REPORT, 6},
            {DaliTypeEcg.DIAGNOSTIC, 7},
            {DaliTypeEcg.OTHER, 3},
            {DaliTypeEcg.UNKNOWN, 4},
        };
        public int Compare(DaliTypeEcg x, DaliTypeEcg y)
        {
            // Compares ranks, so LED (2) against COLOUR (5) gives a negative result; a type
            // missing from the table throws KeyNotFoundException.
            return this.customOrder[x].CompareTo(this.customOrder[y]);
        }
    }
}
