/*
 * Positions a scrolling scene element every frame and recycles or releases it once it scrolls off
 * the left of the main camera. Start measures the element's width, from its own renderer or else
 * from its children. Each Update rebuilds ParallaxDelta from the camera rect and the parallax
 * factors, places the element at BasePosition plus that delta, and checks whether its right edge
 * has left the camera. A repeating element is moved in behind nextElement. Any other
 * non-persistent element is destroyed, or deactivated with OnElementReleased raised.
 */
using UnityEngine;

public class ElementController : MonoBehaviour {

	public const string METHOD_RELEASE = "OnRelease";
	public const string METHOD_COLLISION_START = "OnCollisionStart";
	public const string METHOD_COLLISION_END = "OnCollisionEnd";
		
	public event ElementReleasedEventHandler OnElementReleased;
	
	public ElementController nextElement;
	
	public Vector3 BasePosition
	{
		private set;
		get;
	}
	
	public float fixedOffset = 0.0f;
	public float randomOffset = 0.0f;
	private float width;
	public Vector2 parallax;
	public bool enableRepeat;
	public bool followCamera;
	public bool isPersistent;
	public bool destroyOnLeave;
	public int poolSize = 10;
	/// <summary>
	/// Update raises this to 2 and then stops, so the off-screen check is skipped on the first two
	/// Update calls.
	/// </summary>
	private int initialized;
	
	//Cache
	private Transform Transform
	{
		set;
		get;
	}
	
	public Vector2 ParallaxDelta
	{
		private set;
		get;
	}

	// prefabName
	// This will corresponds to the name of the prefab which is in the resource folder.
	// This "hack" has been added in order to make a difference between the "Element" prefab
	// and the "Resource" one.
	private string prefabName = null;
	public string PrefabName
	{
		set { prefabName = value; }
		get { return prefabName; }
	}

	// File's id
	private int _id;
	public int Id
	{
		get { return _id; }
		set { _id = value; }
	}

	#region MonoBehaviour methods

	void Awake()
	{
		Transform = transform;
	}
	
	void Start()
	{
		BasePosition = new Vector3(transform.position.x, transform.position.y);
		if(followCamera)
		{
			Rect rect = CameraUtils.GetCameraRect(Camera.main);
			BasePosition = new Vector3(rect.min.x, 0, 0);
		}
		
		Renderer renderer = GetComponent<Renderer>();
		if(renderer != null)
		{
			width = renderer.bounds.size.x;
		}
		else
		{
			// This local shadows the field, and the first child seeds all four bounds. Children
			// without a renderer count as single points, and with no children the width is 0.
			bool initialized = false;
			float maxY = 0, maxX = 0, minY = 0, minX = 0;
			foreach (Transform child in Transform) {
				if (child.renderer != null)
				{
					Bounds bounds = child.renderer.bounds;
			      	if (bounds.min.x < minX || !initialized) minX = bounds.min.x;
			      	if (bounds.min.y < minY || !initialized) minY = bounds.min.y;
			      	if (bounds.max.x > maxX || !initialized) maxX = bounds.max.x;
			      	if (bounds.max.y > maxY || !initialized) maxY = bounds.max.y;
				}
				else
				{
			      	if (child.position.x < minX || !initialized) minX = child.position.x;
			      	if (child.position.x > maxX || !initialized) maxX = child.position.x;
			      	if (child.position.y < minY || !initialized) minY = child.position.y;
			      	if (child.position.y > maxY || !initialized) maxY = child.position.y;
				}
		      	initialized = true;
			}
			width = maxX - minX;
		}
	}
	
	public void ChangeParallax(Vector2 newParallax)
	{
		//First we get our position in world space
		Vector3 position = Transform.position;
		//then, in screen space
		Rect camRect = CameraUtils.GetCameraRect(Camera.main);
		Vector2 offset = new Vector2((camRect.center.x) * newParallax.x, (camRect.yMin * newParallax.y));
		Vector3 newPosition = new Vector3(BasePosition.x + offset.x, BasePosition.y + camRect.yMin * newParallax.y, transform.position.z);
		Vector3 parallaxDelta = position - newPosition;
		// Shifting BasePosition by this delta keeps the element where it is under the new factor.
		// For example, at x 10 with base 4, camera center 20 and new parallax 0.5, newPosition is
		// 14, the delta is -4, the base becomes 0, and Update gives 0 + 20 * 0.5 = 10.
		BasePosition += parallaxDelta;

		parallax = newParallax;
	}
	
	public void UpdateBasePosition(Vector2 basePosition)
	{
		if(Transform != null)
		{
			BasePosition = basePosition;
			Rect camRect = CameraUtils.GetCameraRect(Camera.main);
			// This uses the ParallaxDelta stored by the last Update. The else branch covers the
			// case where Awake has not yet cached Transform.
			Transform.position = new Vector3(BasePosition.x + ParallaxDelta.x, BasePosition.y + camRect.yMin * parallax.y, transform.position.z);
		}
		else
		{
			transform.position = basePosition;
		}
	}
	
	private void Update()
	{
		Rect camRect = CameraUtils.GetCameraRect(Camera.main);
		ParallaxDelta = new Vector2(((camRect.center.x) * parallax.x), (camRect.yMin * parallax.y));
		Transform.position = new Vector3(BasePosition.x + ParallaxDelta.x, BasePosition.y + camRect.yMin * parallax.y, transform.position.z);
		
		float x = GetRightBound();
		if(x < camRect.xMin && initialized == 2)
		{
			if(enableRepeat)
			{
				//So we activate/appear
				if(Transform.collider2D) Transform.collider2D.enabled = true;
				if(Transform.renderer) Transform.renderer.enabled = true;
				
				float lastPosition = 0.0f;
				if(nextElement != null)
					lastPosition = nextElement.GetRightBound();
				else
					lastPosition = camRect.xMax;
				// ParallaxDelta.x is subtracted because the next Update adds it back, so the left
				// edge lands at lastPosition + fixedOffset + a random share of randomOffset. With
				// lastPosition 30, fixedOffset 2 and randomOffset 0, it lands at 32.
				BasePosition = new Vector3(lastPosition + UnityEngine.Random.value * randomOffset + fixedOffset - ParallaxDelta.x, BasePosition.y);
			}
			else if (!isPersistent)
			{
				Release();
			}
		}
		if(initialized < 2)
			initialized++;
	}
	
	private float GetRightBound()
	{
		return Transform.position.x + width;
	}
	
	#endregion MonoBehaviour methods

	#region Methods
	
	/// <summary> Releases the element </summary>
	public void Release()
	{
		// Only the deactivate branch raises OnElementReleased. A destroyed element fires no event.
		if(destroyOnLeave)
		{
			Destroy(gameObject);
		}
		else
		{
			// Disable the GameObject.
			gameObject.SetActive(false);

			// Extra cleaning.
			OnRelease();
		}
	}

	// Assume that Release() has been called
	// in order to "release" the GameObject
	private void OnRelease()
	{
		if(OnElementReleased != null)
			OnElementReleased(this);
	}

	#endregion Methods
}
