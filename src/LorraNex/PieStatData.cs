/*
 * Holds a stat's name and integer value behind plain get and set properties, with no other
 * behaviour.
 */
using UnityEngine;

namespace LorraNex
{
	public class PieStatData : UnityEngine.Object
	{
	    private string statName;
	    private int statValue;

		public PieStatData(){}

	    public string StatName
	    {
	        get { return statName; }
	        set { statName = value;  }
	    }
	 
	    public int StatValue
	    {
	        get { return statValue;  }
	        set { statValue = value; }
	    }
	}
}
