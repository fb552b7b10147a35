using UnityEngine;

public class ResizeCameraFeedback : MonoBehaviour {
	 const int DPI_STANDARD = 163;
	 const int WIDTH_STANDARD = 1024;
	 const int HEIGHT_STANDARD = 768;
	
	void Start () 
	{
		//Resize camera - only if the camera / screen information have been defined
		if (Screen.dpi != 0)
		{
			transform.GetComponent<Camera>().orthographicSize *= (DPI_STANDARD / Screen.dpi) * ( (float)(WIDTH_STANDARD * HEIGHT_STANDARD) / (Screen.width * Screen.height) );
		}
	}
}
