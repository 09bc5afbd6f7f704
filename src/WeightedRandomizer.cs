/*
 * Picks a key at random with a chance in proportion to its integer weight; the static From helper
 * infers the key type.
 */
using System;
using System.Collections.Generic;

   public static class WeightedRandomizer 
   {
       public static WeightedRandomizer<R> From<R>(Dictionary<R, int> spawnRate)
       {
           return new WeightedRandomizer<R>(spawnRate);
       }
   }

	public class WeightedRandomizer<T>
	{

	    private Dictionary<T,int> _weights;

	    public WeightedRandomizer (Dictionary<T,int> weights) {
	      // The dictionary is kept by reference, so later changes to it affect later picks.
	      _weights = weights;
	    }

	    static System.Random _random = new System.Random();

	    public T TakeOne () {
	     
			  var sorted = Sort(_weights);
		      var sum = 0;

		      foreach(var w in _weights) {
		        sum += w.Value;
		      }
		      
		      // Example: weights A=1 and B=3 give a sum of 4 and a randomSum from 0 to 3. A value
		      // of 0 picks A, while 2 passes A (2-1=1) and picks B, so B wins three times in four.
		      int randomSum = _random.Next(0,sum);
		      // The fallback is the heaviest entry, which is returned when every weight is zero.
		      T lastKey = sorted [sorted.Count - 1].Key;
		      
		      foreach (var pair in sorted) {
		        if (randomSum < pair.Value) {
		          lastKey = pair.Key;
		          break;
		        }
		        
		        randomSum -= pair.Value;
		      }
		      
		      return lastKey;
	    }
	    
	     List<KeyValuePair<T, int>> Sort(Dictionary<T,int> weights){
	            var list = new List<KeyValuePair<T, int>>(weights);
	           
				list.Sort(delegate(KeyValuePair<T, int> firstPair, 
				    KeyValuePair<T, int> nextPair)
				{
				    return firstPair.Value.CompareTo(nextPair.Value);
				}
				);

	            return list;
	     }
	    
	}
