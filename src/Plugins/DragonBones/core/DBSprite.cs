/*
 * Builds a DragonBones armature in Awake from the skeleton JSON, the atlas JSON and the texture.
 * It attaches the armature's display object under this transform and registers the armature with
 * WorldClock so it advances; OnDestroy removes it again. PlayAnimation switches clips by name, and
 * UpdateItemSlots shows or hides named slots. IsPlaying and TimeScale forward to the armature, so
 * they work only after Awake.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Com.Viperstudio.Utils;
using DragonBones.Animation;
using DragonBones.Display;
using DragonBones.Objects;
using DragonBones.Textures;
using DragonBones.Factorys;

public class DBSprite : MonoBehaviour
{
    public string sortingLayer;
    public string skeletonName;
    public string armatureName;
    public TextAsset skeleton;
    public TextAsset atlas;
    public Texture texture;
    public Vector3 offset;
    public float scale = 1f;

    public string Animation { get; private set; }
    public bool IsPlaying 
    {
        get { return armature.Animation.IsPlaying; }
    }
    public float TimeScale 
    {
        get { return armature.Animation.TimeScale; }
        set { armature.Animation.TimeScale = value; }
    }

    private Armature armature;
    
    private void Awake ()
    {
        TextReader textReader = new StringReader(skeleton.text);
        Dictionary<string, object> skeletonDictionary = Json.Deserialize(textReader) as Dictionary<string, object>;
        SkeletonData skeletonData = ObjectDataParser.ParseSkeletonData(skeletonDictionary);

        textReader = new StringReader(atlas.text);
        Dictionary<string, object> atlasDictionary = Json.Deserialize(textReader) as Dictionary<string, object>;
        AtlasData atlasData = AtlasDataParser.ParseAtlasData(atlasDictionary);
        TextureAtlas unityDragonBonesAtlasData = new TextureAtlas(texture, atlasData);

        UnityFactory factory = new UnityFactory();
        factory.AddSkeletonData(skeletonData, skeletonData.Name);
        factory.AddTextureAtlas(unityDragonBonesAtlasData);

        armature = factory.BuildArmature(armatureName, null, skeletonName);
        armature.AdvanceTime(0.0f);

        GameObject dragonBonesObject = (armature.Display as UnityArmatureDisplay).Display;
        dragonBonesObject.name = "DragonBonesObject";
        dragonBonesObject.transform.parent = this.transform;
        dragonBonesObject.transform.localPosition = offset;
		dragonBonesObject.transform.localScale = new Vector3(scale, scale, scale);
		// Takes the parent's layer when there is one; without a parent, the object keeps the layer
		// it was built with.
		if(this.transform.parent != null)
		{
			dragonBonesObject.layer = this.transform.parent.gameObject.layer;
		}

        armature.SetDisplayRenderingLayer(sortingLayer);
        
        WorldClock.Clock.Add(armature);
    }

    private void OnDestroy ()
    {
        WorldClock.Clock.Remove(armature);
    }
    
    public void PlayAnimation (string animationName, bool isLooping = false)
    {
        // Asking again for the animation already playing does nothing, so calling this every frame
        // does not restart it.
        if (Animation != animationName)
        {
            try
            {
                // On failure, Animation keeps its old name, so the same call is tried again next
                // time.
                armature.Animation.GotoAndPlay(animationName, 0.0f, -1, isLooping ? 0 : 1);
                Animation = animationName;
            }
            catch
            {
                Debug.LogError("DBSprite.PlayAnimation : can't play animation " + animationName);
            }
        }
    }
    
    public void UpdateItemSlots (Dictionary<string, bool> itemSlots)
    {
        foreach (KeyValuePair<string, bool> pair in itemSlots)
        {
            // Names with no slot are skipped, and slots missing from the dictionary keep their
            // current visibility.
            DragonBones.Slot slot = armature.GetSlot(pair.Key);
            if (slot != null)
            {
                slot.AutoVisibility = false;
                slot.Visible = pair.Value;
            }
        }
    }
}
