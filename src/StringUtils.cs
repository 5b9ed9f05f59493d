using System;
using System.Collections.Generic;

public static class StringUtils
{
	public static string Join(string separator, IEnumerable<string> words)
	{
		return string.Join(separator, words);
	}

	/// <summary>
	/// Counts the characters that differ position by position, word by word; a missing character
	/// counts as different. With anyOrder the words may come in any rotation of the correct order,
	/// and the smallest count wins.
	/// </summary>
	public static int GetDiffCount(this string[] input, string[] correct, bool anyOrder)
	{
		return anyOrder ? GetDiffCount(input, CollectionUtils.ShiftArray(correct, GetMinDiffShift(input, correct))) : GetDiffCount(input, correct);
	}

	/// <summary>
	/// The rotation of the correct words (see CollectionUtils.ShiftArray) that the input matches
	/// best; the smallest such shift on a tie.
	/// </summary>
	public static int GetMinDiffShift(string[] input, string[] correct)
	{
		int minShift = 0;
		int minCount = int.MaxValue;
		for (int shift = 0; shift < correct.Length; shift++)
		{
			int count = GetDiffCount(input, CollectionUtils.ShiftArray(correct, shift));
			if (count < minCount)
			{
				minCount = count;
				minShift = shift;
			}
		}

		return minShift;
	}

	private static int GetDiffCount(string[] input, string[] correct)
	{
		int count = 0;
		for (int i = 0; i < Math.Max(input.Length, correct.Length); i++)
		{
			string inputWord = i < input.Length ? input[i] : string.Empty;
			string correctWord = i < correct.Length ? correct[i] : string.Empty;
			for (int j = 0; j < Math.Max(inputWord.Length, correctWord.Length); j++)
			{
				if (j >= inputWord.Length || j >= correctWord.Length || inputWord[j] != correctWord[j])
				{
					count++;
				}
			}
		}

		return count;
	}
}
