/*
 * Holds one value-remapping table: paired input and output lists, a count, two default values and
 * an index. CheckIfContained lets a caller find an existing identical table before adding a new
 * one.
 */
using System;
using System.Collections.Generic;

namespace QuameTix
{
    public class RemapLut
    {
        /// <summary>
        /// Index in remapping tables
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Number of elements in given remapping table
        /// </summary>
        public int NumberOfElements { get; set; }

        public float DefaultInput {get; set; }
        public float invDefault { get; set; }

        public List<float> InputValues { get; set; }
        public List<float> OutputValues { get; set; }


        public RemapLut() { }


        /// <summary>
        /// Checks if a given remapping table already exists
        /// </summary>
        /// <param name="remappings"></param>
        /// <param name="remapIndex"></param>
        /// <returns></returns>
        internal bool CheckIfContained(List<RemapLut> remappings, out int remapIndex)
        {
            // Stays -1 and the result is false when the list is empty or nothing matches.
            remapIndex = -1;

            bool match_found = false;

            foreach (var m in remappings)
            {
                if ((NumberOfElements == m.NumberOfElements) && (DefaultInput == m.DefaultInput) && (invDefault == m.invDefault))
                {
                    bool difference_found = false;
                    // Reads NumberOfElements entries from both lists on both tables, so each list
                    // must hold at least that many. With a count of 0, equal defaults alone give a
                    // match.
                    for (int i = 0; i < NumberOfElements; i++)
                    {
                        if ((InputValues[i] != m.InputValues[i]) || (OutputValues[i] != m.OutputValues[i]))
                        {
                            difference_found = true;
                            break;
                        }
                    }

                    if (!difference_found)
                    {
                        match_found = true;
                        remapIndex = m.Index;
                        break;
                    }
                }
            }

            return match_found;
        }

    }
}
