// Stand-in for the car controller package's settings asset: the one settings object and its steering flag.
using UnityEngine;

public class RCC_Settings : ScriptableObject {
	public static RCC_Settings instance;
	public static RCC_Settings Instance {
		get {
			if (instance == null) {
				instance = CreateInstance<RCC_Settings> ();
			}
			return instance;
		}
	}
	public bool useAccelerometerForSteering;
}
