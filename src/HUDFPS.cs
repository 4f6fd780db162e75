using UnityEngine;

/// <summary>
/// Frame-rate readout. It draws through the TextMesh when one is assigned, and otherwise through an
/// OnGUI label.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    public TextMesh textDisplay;
	public Color color = Color.red;

	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.
	
	public bool useTimeScale = true;
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float timeStamp;

	private string fpsStr;
	
	void Start()
	{
		timeleft = updateInterval;
		timeStamp = Time.realtimeSinceStartup;
	}
	
	void Update()
	{
		float deltaTime, factor;
		if (useTimeScale)
		{
			deltaTime = Time.deltaTime;
			factor = Time.timeScale;
		}
		else
		{
			// Real time between frames, taken when timeScale should not affect the reading.
			deltaTime = Time.realtimeSinceStartup - timeStamp;
			timeStamp = Time.realtimeSinceStartup;
			factor = 1;
		}

		// A paused frame (zero deltaTime) gives no rate.
		if (deltaTime == 0)
			return;
		timeleft -= deltaTime;
		// Dividing by timeScale-scaled deltaTime and multiplying by timeScale gives the real
		// per-frame rate.
		accum += factor/deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			if (textDisplay != null)
			{
				textDisplay.color = color;
				textDisplay.text = format;
			}
			
			fpsStr = format;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	void OnGUI()
	{
		if (textDisplay == null)
		{
			GUI.color = color;
			GUI.Label(new Rect(0, 10, 200, 100), fpsStr);
		}
	}
}
