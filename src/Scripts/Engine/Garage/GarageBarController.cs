/*
 * Draws a comparison bar from fill amounts, each value divided by Max: a base layer at the current
 * value, a highlight up to the larger of the two values, a layer up to the smaller one, and a
 * cursor just past the smaller one.
 */
using UnityEngine;

public class GarageBarController : MonoBehaviour {
    public UISprite cursorSprite;
    public UISprite positiveSprite;
    public UISprite negativeSprite;         
    public UISprite currentSprite;

    public float Max { get; set; }

    public void Fill(float currentValue, float comparedValue){
        if(cursorSprite == null || positiveSprite == null || currentSprite == null)
            return;

        //build layer
        negativeSprite.fillAmount = currentValue / this.Max;

        //increase/decrease layer
        if(currentValue > comparedValue){
            positiveSprite.fillAmount = currentValue / this.Max;
            currentSprite.fillAmount = comparedValue / this.Max;
            // The cursor sits 0.025 of the bar past the smaller value; with Max 10 and a compared
            // value of 4, it fills to 0.425.
            cursorSprite.fillAmount = (comparedValue / this.Max) + 0.025f;
        } else {
            positiveSprite.fillAmount = comparedValue / this.Max;
            currentSprite.fillAmount = currentValue / this.Max;
            cursorSprite.fillAmount = (currentValue / this.Max) + 0.025f;
        }
    }
}
