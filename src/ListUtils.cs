using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class ListUtils : MonoBehaviour
{

	protected static ListUtils instance;
	public static ListUtils getInstance(){
		if( (object)instance == null)
		{
			instance = new ListUtils( )	;	
		}
		return instance;
	}

	/// <summary>
	/// Copies the source, then repeatedly takes a random element from the unchosen prefix and moves
	/// the last unchosen element into its slot. Random.Range(int, int) excludes the max, so i+1
	/// keeps i selectable.
	/// </summary>
	public static IEnumerable<T> Shuffle<T>(IEnumerable<T> source)
	{
		var array = source.ToArray();
		var shuffled = new List<T>();
		for (var i = array.Length - 1; i >= 0; i--)
		{
			var swapIndex = Random.Range(0, i + 1);
			shuffled.Add(array[swapIndex]);
			array[swapIndex] = array[i];
		}

		return shuffled;

	}

	/// <summary>
	/// Deferred: the source is copied when enumeration starts. Each enumeration gives a new order.
	/// </summary>
	public static IEnumerable<T> ShuffleYield<T>(IEnumerable<T> source)
	    {
	        var elements=source.ToArray();
	        for (var i = elements.Length - 1; i >= 0; i--)
	        {
	            // Swap element "i" with a random earlier element it (or itself)
	            // ... except we don't really need to swap it fully, as we can
	            // return it immediately, and afterwards it's irrelevant.
	            var swapIndex = Random.Range(0, i + 1);
	            yield return elements[swapIndex];
	            elements[swapIndex] = elements[i];
	            // we don't actually perform the swap, we can forget about the
	            // swapped element because we already returned it.
	        }
	    }

	/// <summary>
	/// Describes if the list is contained in the big one
	/// </summary>
	public bool IsContained(string[] smallOne, List<string> bigOne){
		// Except has set semantics, so duplicates in smallOne count once. An empty smallOne
		// returns true.
		List<string> difference = smallOne.Except(bigOne).ToList();
		return difference.Count == 0;
	}
	
}
