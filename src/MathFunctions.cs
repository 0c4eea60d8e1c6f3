using System;
using UnityEngine;
using System.Collections;

public class MathFunctions
{
	
	public MathFunctions ()
	{}
	
	/// <summary>
	/// Counts down from the smaller operand, so gcd(12,18) tries 12, 11, ... and returns 6. If the
	/// smaller operand is 0 or negative, the result is 0.
	/// </summary>
	public static int gcd (int x, int y)
	{
		int gcd = (x > y) ? y : x;
		
		for (int i = gcd; i >= 1; --i) {
			
			if (((x % i) == 0) && ((y % i) == 0))
				return i;
			
		}
		
		return 0;
	}

	public static int lcm(int x, int y){

		try{
			// A gcd of 0 throws DivideByZeroException, which is caught and returns 0. Example:
			// lcm(4,6) = 24/2 = 12.
			return Mathf.Abs(x*y)/(gcd(x,y));
		}catch(Exception){
			return 0;
		}
	}
	
	public static void shuffle(IList list){
		int n = list.Count;
		while(n>1){
			n--;
			// The integer Range excludes its max, so k lies in 0..n.
			var k = UnityEngine.Random.Range(0,n+1);
			var value = list[k];
			list[k]=list[n];
			list[n]=value;
		}
	}
	
	public static float curveAnimation(float duration,float init_time,string type="linear", float param=1f)
	{
		// Fraction of the duration elapsed since init_time. It is clamped to at most 1 but not to
		// at least 0.
		float currentDuration = (Time.time - init_time)/duration;
		float data = 0;
		if (type == "linear") {
			data = currentDuration;
		}else if(type=="exp"){
			// Normalized so that 0 maps to 0 and 1 maps to 1. param sets the steepness and must be
			// nonzero.
			data = (Mathf.Exp (param * currentDuration) - 1) / (Mathf.Exp (param) - 1);
		}else if(type == "easeInOut"){
			// Gives 0.5 at the halfway point. A larger param gives a sharper middle.
			data = 0.5f *(1 + Mathf.Atan(currentDuration*param-param/2)/Mathf.Atan(param/2));
		}
		if(data>=1)data=1;
		return data;
	}

	public static float PiecewiseFunction(float x,float threshold_x,float threshold_y, float min_x,float max_x,float min_y, float max_y){
		if (x<min_x) {
			return min_y;
		}else if(x<threshold_x){
			return min_y+(threshold_y-min_y)/(threshold_x-min_x)*(x-min_x);
		}else if(x>=threshold_x && x<max_x){
			return threshold_y+(max_y-threshold_y)/(max_x-threshold_x)*(x-threshold_x);
		}else{
			return max_y;
		}
	}
}
