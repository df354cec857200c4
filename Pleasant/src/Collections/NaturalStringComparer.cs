using System;
using System.Collections.Generic;

namespace Pleasant.Collections
{
	/// <summary>
	/// Compare strings while sorting the numberical parts of the string in a naturally expected way. This makes a different from a normal
	/// sort function as the string 'filename 20' will be sorted AFTER the string 'filename 100' if using a non natural comparer method. 
	/// With the NaturalStringComparer the numbers will be sorted as their decimal values.
	/// </summary>
	public class NaturalStringComparer : IComparer<string>
	{
		/// <summary>
		/// Compare two strings in a way that will cause the numerical parts to be sorted properly by decimal value
		/// </summary>
		/// <param name="x">The first string to compare.</param>
		/// <param name="y">The second string to compare.</param>
		/// <returns>The weighted result of the comparison, just like a normal compare function, 
		/// negative if x is less than y, positive if x is greater than y.</returns>
		public int Compare(string x, string y)
		{
			return CompareNatural(x, y);
		}

		/// <summary>
		/// Compare two strings in a way that will cause the numerical parts to be sorted properly by decimal value
		/// </summary>
		/// <param name="strA">The first string to compare.</param>
		/// <param name="strB">The second string to compare.</param>
		/// <returns>The weighted result of the comparison, just like a normal compare function, 
		/// negative if strA is less than strB, positive if strA is greater than strB.</returns>
		public static int CompareNatural(string strA, string strB)
		{
			// Both strings must be non-null; Length is read on entry, so null throws
			// NullReferenceException.
			int positionA = 0;
			int positionB = 0;

			// Remembers the first difference in leading zeros, so "a01" and "a1" still order
			// consistently once everything else ties.
			int iFirstProtectedResult = 0;


			while ((positionA < strA.Length) && (positionB < strB.Length))
			{
				bool numericPartOfA;
				bool numericPartOfB;

				numericPartOfA = IsDigit(strA[positionA]);
				numericPartOfB = IsDigit(strB[positionB]);

				// If one or the other has just started as digit/non-digit then they fail
				if (numericPartOfA != numericPartOfB)
				{
					// A digit/non-digit mismatch at the very start falls back to a plain culture
					// compare, so "1abc" and "abc" order as ordinary text.
					if ((positionA == 0) && (positionB == 0))
					{
						return string.Compare(strA, strB, StringComparison.CurrentCultureIgnoreCase);
					}
					else
					{
						// Past the start, the side that reached a digit sorts first: "file1" comes
						// before "filea".
						if (!numericPartOfA)
						{
							return 1;
						}
						else
						{
							return -1;
						}
					}
				}

				// Check for any sequential grouping of non-digits to check
				if (!numericPartOfA && !numericPartOfB)
				{
					int nPIndex1 = positionA + 1;
					int nPIndex2 = positionB + 1;

					while ((nPIndex1 < strA.Length) && (!IsDigit(strA[nPIndex1]))) nPIndex1++;
					while ((nPIndex2 < strB.Length) && (!IsDigit(strB[nPIndex2]))) nPIndex2++;

					string strSectionA = strA.Substring(positionA, nPIndex1 - positionA);
					string strSectionB = strB.Substring(positionB, nPIndex2 - positionB);

					// Whole non-digit runs are compared at once, case-insensitively, so "File" and
					// "file" tie here.
					int iSectionCompareResult = string.Compare(strSectionA, strSectionB, StringComparison.CurrentCultureIgnoreCase);
					if (iSectionCompareResult != 0)
					{
						return iSectionCompareResult;
					}

					positionA = nPIndex1;
					positionB = nPIndex2;
				}

					// Checks for numerical comparison
				else
				{
					bool bStopA = false;
					bool bStopB = false;

					// Skips leading zeros; bStopA becomes true only when a non-zero digit is
					// found, so a run of only zeros leaves it false.
					do
					{
						if (strA[positionA] != '0')
						{
							bStopA = true;
						}
						else
						{
							positionA++;
						}
					}
					while (!bStopA && (positionA < strA.Length) && IsDigit(strA[positionA]));

					do
					{
						if (strB[positionB] != '0')
						{
							bStopB = true;
						}
						else
						{
							positionB++;
						}
					}
					while (!bStopB && (positionB < strB.Length) && IsDigit(strB[positionB]));

					// A number made only of zeros sorts before any non-zero number, e.g. "x00"
					// before "x5".
					if (bStopA != bStopB)
					{
						if (!bStopA)
						{
							return -1;
						}
						else
						{
							return 1;
						}
					}
					else if (bStopA)
					{
						if (bStopB)
						{
							int iPositionRestore = 0;

							// Walks both digit runs in step, keeping the first differing digit;
							// the longer run wins regardless, so "20" vs "100" gives 20 first.
							while
							(
								(positionA < strA.Length) &&
								(IsDigit(strA[positionA])) &&
								(positionB < strB.Length) &&
								(IsDigit(strB[positionB]))
							)
							{
								if ((strA[positionA] != strB[positionB]) && (iPositionRestore == 0))
								{
									iPositionRestore = (strA[positionA] < strB[positionB]) ? -1 : 1;
								}
								positionA++;
								positionB++;
							}

							// Whichever run still has digits is longer and so larger in value.
							numericPartOfA = positionA < strA.Length && IsDigit(strA[positionA]);
							numericPartOfB = positionB < strB.Length && IsDigit(strB[positionB]);

							if (numericPartOfA != numericPartOfB)
							{
								if (!numericPartOfA)
								{
									return -1;
								}
								else
								{
									return 1;
								}
							}
							else if (iPositionRestore != 0)
							{
								return iPositionRestore;
							}
						}
					}

					// Equal values with different zero counts: more zeros skipped (larger
					// position) sorts first, so "a01" before "a1", but only as a final tiebreak.
					if ((iFirstProtectedResult == 0) && (positionA != positionB))
					{
						iFirstProtectedResult = (positionA > positionB) ? -1 : 1;
					}
				}
			}

			// One string ran out first; the shorter prefix sorts first, e.g. "file" before
			// "file1".
			if ((positionA < strA.Length) || (positionB < strB.Length))
			{
				if (positionA >= strA.Length)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
			else if (iFirstProtectedResult != 0)
			{
				return iFirstProtectedResult;
			}

			return 0;
		}

		private static bool IsDigit(char c)
		{
			return ((c >= '0') && (c <= '9'));
		}

	}
}
