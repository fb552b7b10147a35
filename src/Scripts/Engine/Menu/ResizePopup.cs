/*
 * Every frame, this scales the first child uniformly so content of width by height, divided by
 * factor, fits the screen width, never scaling above 1.
 */
using UnityEngine;

public class ResizePopup : MonoBehaviour {
        public float width = 2130f;
        public float height = 1300f;
        public float factor = 2f;

        Camera camera;
        Transform child;
        
        float currentRatio;
        float screenWidth;
        float screenHeight;

        void Start() {
            camera = GetComponent<Camera>();
            child = transform.GetChild(0);
            currentRatio = 1f;
        }

        void Update () {
            screenWidth = Screen.width;
            screenHeight = Screen.height;

            float currentHeight = height / factor;
            float ratioh = screenHeight / currentHeight;
            float currentWidth =  width / factor * ratioh;

            // At 1920x1080 with the defaults, currentHeight is 650, ratioh is about 1.66,
            // currentWidth is about 1770 and ratiow is about 1.09. Since ratiow is below ratioh,
            // currentRatio becomes 1.09 and is then capped to 1.
            float ratiow = screenWidth / currentWidth;

            if(ratiow < ratioh * currentRatio){
                currentRatio = ratiow;
            } else if(ratiow < ratioh) {
                currentRatio = ratiow;
            } else { 
                currentRatio = 1f;
            }

            if(currentRatio > 1f)
                currentRatio = 1f;

            child.transform.localScale = new Vector3(currentRatio, currentRatio, currentRatio);
        }
}
