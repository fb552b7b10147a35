/*
 * On start, plays the configured animation on this object's DBSprite, optionally looping.
 */
using UnityEngine;

public class DBAutoPlay : MonoBehaviour
{
    public string animationName;
    public bool isLooping;

    private void Start ()
    {
        DBSprite dbSprite = GetComponent<DBSprite>();
        dbSprite.PlayAnimation(animationName, isLooping);
    }
}
