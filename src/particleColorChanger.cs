using UnityEngine;


/// <summary>
/// This Script is used on SFX effekt. to change color when we use the interactive color change of the menu.
/// </summary>
[ExecuteInEditMode]
public class particleColorChanger : MonoBehaviour {
	[System.Serializable]
	public class colorChange
	{
		public string Name;
		public ParticleSystem[] colored_ParticleSystem; // All particle System that is in this effekt
		public Gradient customer_Gradient;

	}
	public colorChange[]  colorChangeList;

	void Update () {

		for(int i = 0; i < colorChangeList.Length;i ++)
		{
			// Every entry needs a non-null particle array, or the loop throws every frame.
			for(int ii = 0; ii < colorChangeList[i].colored_ParticleSystem.Length;ii ++)
			{

				// The module is a struct handle. Assigning its color writes through to the
				// particle system.
				var col = colorChangeList[i].colored_ParticleSystem[ii].colorOverLifetime;
				col.color = colorChangeList[i].customer_Gradient;


			}
					
			
		}
				


	}


}
