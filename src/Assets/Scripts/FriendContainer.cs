/*
 * Drives one selectable friend row: Awake finds the name label, check sprite and avatar texture
 * among its children, gives the avatar a 50x50 white placeholder and starts checked. Setting
 * FriendData shows the name, and LoadAvatarCoroutine then downloads its picture into that
 * placeholder. Clicking flips the check.
 */
using UnityEngine;
using System.Collections;

public class FriendContainer : MonoBehaviour
{
    private const string LABEL_NAME = "NameLabel";
    private const string SPRITE_CHECK = "CheckSprite";
    private const string TEXTURE_AVATAR = "AvatarTexture";

    private UILabel nameLabel = null;
    private UISprite checkSprite = null;
    private UITexture avatarSprite = null;

    private FriendData friendData;
    private bool isChecked;

    /// <summary>
    /// The setter writes the label at once, so it needs Awake to have found the label first.
    /// </summary>
    public FriendData FriendData { get { return friendData;  } set { friendData = value; UpdateFriendData(); } }
    public bool IsChecked
    {
        get { return isChecked; }
        set 
        {
            isChecked = value;
            if (checkSprite != null)
            {
                // Before Awake the sprite is null, so only the flag changes.
                checkSprite.enabled = isChecked;
            }
        }
    }

    private void Awake()
    {
        nameLabel = transform.FindChild(LABEL_NAME).GetComponent<UILabel>();
        checkSprite = transform.FindChild(SPRITE_CHECK).GetComponent<UISprite>();
        avatarSprite = transform.FindChild(TEXTURE_AVATAR).GetComponent<UITexture>();
        Texture2D newTexture = new Texture2D(50, 50, TextureFormat.RGB24, false);
        Color[] colors = newTexture.GetPixels();

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = Color.white;
        }

        newTexture.SetPixels(colors);
        newTexture.Apply();
        avatarSprite.mainTexture = newTexture;

        IsChecked = true;
    }

    private void UpdateFriendData()
    {
        nameLabel.text = friendData.Name;
    }

    public IEnumerator LoadAvatarCoroutine()
    {
        if (avatarSprite.mainTexture != null)
        {
            WWW loader = new WWW(friendData.Picture);
            yield return loader;
            // Loads into the texture created in Awake rather than a new one, so OnDestroy releases
            // it.
            loader.LoadImageIntoTexture(avatarSprite.mainTexture as Texture2D);
        }
    }

    private void OnDestroy()
    {
        // A texture created at runtime is not freed with its component, so it is destroyed here.
        Destroy(avatarSprite.mainTexture);
    }

    private void OnClick()
    {
        IsChecked = !IsChecked;
    }
}
