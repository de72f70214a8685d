/*
 * Natural-order string comparer. Null sorts first, then empty, then strings whose first character
 * is not a letter or digit. After that the strings are walked in step: digit runs are compared by
 * numeric value, letters case-insensitively, and other characters by code. Digits sort before
 * non-digits, non-letters before letters, and a prefix before its longer string.
 */
using System.Collections.Generic;

public class StringLogicalComparer : IComparer<string>
{
    public int Compare(string s1, string s2)
    {
        if (s1 == null && s2 == null)
        {
            return 0;
        }
        else
        {
            if (s1 == null)
            {
                return -1;
            }

            if (s2 == null)
            {
                return 1;
            }
        }


        if (s1.Equals(string.Empty) && s2.Equals(string.Empty))
        {
            return 0;
        }
        else
        {
            if (s1.Equals(string.Empty))
            {
                return -1;
            }

            if (s2.Equals(string.Empty))
            {
                return 1;
            }
        }

        // Checks only the first character: a string starting with a letter or digit sorts after
        // one starting with any other character. Example: "#b" comes before "a".
        bool isLetterOrDigit1 = char.IsLetterOrDigit(s1, 0);
        bool isLetterOrDigit2 = char.IsLetterOrDigit(s2, 0);
        if (isLetterOrDigit1 && !isLetterOrDigit2)
        {
            return 1;
        }
        else
        {
            if (!isLetterOrDigit1 && isLetterOrDigit2)
            {
                return -1;
            }
        }

        // i1 and i2 move together, except that a digit run moves each index to the end of its own
        // run. Example: "a2" vs "a10" compares 'a' with 'a', then the run 2 against 10.
        int i1 = 0;
        int i2 = 0;
        int result = 0;
        // Walk through two the strings with two markers
        while (true)
        {
            // Check for digits
            bool isDigit1 = char.IsDigit(s1, i1);
            bool isDigit2 = char.IsDigit(s2, i2);

            // If both are digits
            if (isDigit1 && isDigit2)
            {
                // On return, CompareNum has moved i1 and i2 to the last digit of each run, so the
                // increment below steps past the whole number.
                result = CompareNum(s1, ref i1, s2, ref i2);
                // If not equal, return
                if (result != 0) return result;
            }
            else if (isDigit1)
            {
                // At this position a digit sorts before a non-digit. Example: "a1" comes before
                // "ab".
                return -1;
            }
            else if (isDigit2)
            {
                return 1;
            }
            else
            {
                // If they're both not digits
                bool isLetter1 = char.IsLetter(s1, i1);
                bool isLetter2 = char.IsLetter(s2, i2);

                if ((isLetter1 && isLetter2) || (!isLetter1 && !isLetter2))
                {
                    if (isLetter1 && isLetter2)
                    {
                        // Letters compare case-insensitively, so "B" and "b" tie here and the walk
                        // moves on.
                        result = char.ToLower(s1[i1]).CompareTo(char.ToLower(s2[i2]));
                    }
                    else
                    {
                        result = s1[i1].CompareTo(s2[i2]);
                    }

                    // If not equal then return
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    if (!isLetter1 && isLetter2)
                    {
                        return -1;
                    }
                    else
                    {
                        if (isLetter1 && !isLetter2)
                        {
                            return 1;
                        }
                    }
                }
            }

            // Next
            i1++;
            i2++;

            // End of both strings
            if (i1 >= s1.Length && i2 >= s2.Length)
            {
                return 0;
            }

            // End of first string
            if (i1 >= s1.Length)
            {
                return -1;
            }

            // End of second string
            if (i2 >= s2.Length)
            {
                return 1;
            }
        }
    }
    /// <summary>
    /// Compares two digit runs by value without parsing, so runs longer than any integer type still
    /// work. The run with more significant digits (after leading zeros) wins; equal lengths compare
    /// digit by digit.
    /// </summary>
    static int CompareNum(string s1, ref int i1, string s2, ref int i2)
    {
        // Gets end and non-zero start of number
        int end1 = i1;

        int nzStart1 = i1;
        int nzStart2 = i2;

        int end2 = i2;

        ScanNumEnd(s1, i1, ref end1, ref nzStart1);
        ScanNumEnd(s2, i2, ref end2, ref nzStart2);

        // start and oldi2 keep the run starts so the raw lengths, leading zeros included, can
        // break a tie later.
        int start = i1;
        i1 = end1 - 1;
        int oldi2 = i2;
        i2 = end2 - 1;

        // Check which one has more significant digits
        int nzLength1 = end1 - nzStart1;
        int nzLength2 = end2 - nzStart2;

        if (nzLength1 < nzLength2)
        {
            return -1;
        }
        else
        {
            if (nzLength1 > nzLength2)
            {
                return 1;
            }
        }

        // Significant lengths are equal by this point, so j2 stays inside s2 while j1 runs to the
        // last digit.
        for (int j1 = nzStart1, j2 = nzStart2; j1 <= i1; j1++, j2++)
        {
            //记录下数字比较结果
            int result = s1[j1].CompareTo(s2[j2]);
            if (result != 0)
            {
                return result;
            }
        }

        // Get number length
        int l1 = (end1 - start);
        // When values are equal, the run with more leading zeros sorts first. Example: "01" vs "1"
        // gives l1 2 and l2 1, so it returns -1.
        int l2 = (end2 - oldi2);

        // Equal
        if (l1 == l2)
        {
            return 0;
        }

        // Longer string wins (like: 001 vs 01)
        if (l1 > l2)
        {
            return -1;
        }

        return 1;
    }

    /// <summary>
    /// Sets end to the index just past the digit run. nzStart skips leading zeros, so "007" gives
    /// nzStart 2 and end 3, and an all-zero run gives nzStart equal to end.
    /// </summary>
    static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
    {
        nzStart = start;
        end = start;

        bool countZeros = true;

        while (char.IsDigit(s, end))
        {
            if (countZeros)
            {
                // Count zeros on first string
                if (s[end].Equals('0'))
                {
                    nzStart++;
                }
                else
                {
                    countZeros = false;
                }
            }

            ++end;

            if (end >= s.Length)
            {
                break;
            }
        }
    }
}
