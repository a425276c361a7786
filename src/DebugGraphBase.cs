/*
 * Draws the entries of Samples as colored bars in the immediate-mode GUI, sliding each one left as
 * it ages and removing it once it is older than TimeLength seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGraphBase : MonoBehaviour
{
	public struct Sample
	{
		public float timestamp;
		public float value;
		public Color color;
	}

	public float TimeLength = 5.0f;
	public float ValueRate = 8.0f;
	public float ValueWidth = 32.0f;
	public float SampleTime = 0.03f;
	public Color color = Color.green;

	private Texture2D lineTex;

	public List<Sample> Samples = new List<Sample>();

	protected virtual void Start ()
	{
		if (!lineTex)
			lineTex = new Texture2D(1, 1);
	}

	void Update()
	{
	}

	void OnGUI()
	{
		int leftmost = -1;
		for (int i = 0; i < Samples.Count; ++i)
		{
			Sample s = Samples[i];
			
			// With TimeLength 5 and ValueWidth 32, a sample stamped 2 seconds ago gives x 3 and is
			// drawn at 96 pixels; value 80 at ValueRate 8 gives a 10 pixel bar.
			float x = s.timestamp + TimeLength - Time.unscaledTime;
			
			if (x < 0)
			{
				leftmost = i;
				continue;
			}
			float width = SampleTime;
			float height = s.value / ValueRate;
		
			GUI.color = s.color;
		
			GUI.DrawTexture(new Rect(x * ValueWidth, 0, width * ValueWidth, height), lineTex);
		}
		
		if (leftmost >= 0)
		{
			for (int i = leftmost; i >= 0; --i)
				Samples.RemoveAt(i);
		}
		
	}
}
