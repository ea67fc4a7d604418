/*
 * Static helpers for drawing distinct random enum members and for zero-padding numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;


public class Utils
{
	private static Random rand = new Random();

	public static List<T> RandomEnumNoRepetitions<T> (int returnListRandomElements)
	{	
		// Negative members (such as NEUTRAL = -1) mark "none" and are never drawn.
		T[] _enum = ((T[]) Enum.GetValues(typeof(T))).Where(e => Convert.ToInt32(e) >= 0).ToArray();
		
		if (returnListRandomElements <= 0 || returnListRandomElements > _enum.Length)
		{
			throw new System.IndexOutOfRangeException("Return list cannot have 0 random elements or greater than Enum lenght");
		}
		
		List<T> randomElements = new List<T>();
		
		// Partial Fisher–Yates draw: after a pick, the last unused element moves into the picked
		// slot and the range shrinks by one. With four members and two requested, the first index
		// comes from 0..3 and the second from 0..2, so no member repeats.
		for (int i = 0; i < returnListRandomElements; i++)
		{
			int randomIndex = rand.Next(0, _enum.Length - i);
			randomElements.Add(_enum[randomIndex]);
			_enum[randomIndex] = _enum[_enum.Length-1-i];
		}

		return randomElements;	
	}
	
	public static String addZeroIfLessThanTen(int v)
	{
		if(v < 10)
			return "0" + v;
		else
			return String.Empty + v;
	}
}
