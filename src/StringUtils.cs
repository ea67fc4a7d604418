/*
 * Pads numbers below 10 with a leading zero: 7 becomes "07", while 12 stays "12".
 */
using System;
using UnityEngine;

public class StringUtils
{
	public static String getFormatedNumber(int num)
	{
		if(num<10)
			return "0" + num;
		else
			return String.Empty + num;
	}
}
