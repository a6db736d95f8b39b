using UnityEngine;

public class TouchScrollInfo {
	public float 	velocity;
	public float	prevDelta;
	public float 	timeTouchPhaseEnded;
	public Vector2 	position = Vector2.zero;
	public float duration = 0.5f;
}

public static class TouchUtil {
	
	public static void OnTouch(TouchScrollInfo scrollInfo){
		if (Input.touchCount != 1) 
		{
			if (scrollInfo.velocity != 0.0f)
			{	
				float t = (Time.time - scrollInfo.timeTouchPhaseEnded) / scrollInfo.duration;
				float frameVelocity = Mathf.Lerp(scrollInfo.velocity, 0, t);
				scrollInfo.position.y += frameVelocity * Time.deltaTime;
				
				if (t >= scrollInfo.duration) 
				{
					scrollInfo.velocity = 0;
				}
			}
			return;
		}
		
		// Store the first touch detected.
		Touch touch = Input.GetTouch(0);
		
		// Touch was just pressed
		if (touch.phase == TouchPhase.Began)
		{
			scrollInfo.prevDelta = 0;
			scrollInfo.velocity = 0;
		}
		else if (touch.phase == TouchPhase.Stationary)
		{
			scrollInfo.prevDelta = 0;
		}
		// If the finger is on the screen, move the object smoothly to the touch position
		else if (touch.phase == TouchPhase.Moved)
		{
			scrollInfo.prevDelta = touch.deltaPosition.y;
			scrollInfo.position.y += touch.deltaPosition.y;
		}
		// Touch ended
		else if (touch.phase == TouchPhase.Ended) 
		{	
			if (Mathf.Abs(touch.deltaPosition.y) >= 10)
			{
				scrollInfo.velocity = (int)(touch.deltaPosition.y / touch.deltaTime);
			}
			scrollInfo.timeTouchPhaseEnded = Time.time;
		}
	}

	public static void OnTouch(TouchScrollInfo scrollInfo, float speedup){
		if (Input.touchCount != 1) 
		{
			if (scrollInfo.velocity != 0.0f)
			{	
				float t = (Time.time - scrollInfo.timeTouchPhaseEnded) / scrollInfo.duration;
				float frameVelocity = Mathf.Lerp(scrollInfo.velocity, 0, t);
				scrollInfo.position.y += frameVelocity * Time.deltaTime;
				
				if (t >= scrollInfo.duration) 
				{
					scrollInfo.velocity = 0;
				}
			}
			return;
		}
		
		// Store the first touch detected.
		Touch touch = Input.GetTouch(0);
		
		// Touch was just pressed
		if (touch.phase == TouchPhase.Began)
		{
			scrollInfo.prevDelta = 0;
			scrollInfo.velocity = 0;
		}
		else if (touch.phase == TouchPhase.Stationary)
		{
			scrollInfo.prevDelta = 0;
		}
		// If the finger is on the screen, move the object smoothly to the touch position
		else if (touch.phase == TouchPhase.Moved)
		{
			scrollInfo.prevDelta = touch.deltaPosition.y;
			scrollInfo.position.y += touch.deltaPosition.y;
		}
		// Touch ended
		else if (touch.phase == TouchPhase.Ended) 
		{	
			if (Mathf.Abs(touch.deltaPosition.y) >= 10)
			{
				scrollInfo.velocity = (int)(speedup * touch.deltaPosition.y / touch.deltaTime);
			}
			scrollInfo.timeTouchPhaseEnded = Time.time;
		}
	}
}
